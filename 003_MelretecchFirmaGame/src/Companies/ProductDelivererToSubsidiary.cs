/*
 * Moves finished products from the factory towards the company's subsidiaries once per day.
 * OneDayPassed first lets each subsidiary deliver what it has prepared and books the shipping
 * cost. It then hands finished products to subsidiaries that still have planned deliveries. Units
 * handed out today are first reached by ExecuteDelivery on the next call.
 */
using System;

using Melretec.ch.Firma.Game.Worlds;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ProductDelivererToSubsidiary
  {
    public ProductDelivererToSubsidiary(CompanyData companyData, DateTime date)
    {
      Data = companyData; Date = date;
    }

    public CompanyData  Data        { get; set; }
    public DateTime     Date        { get; set; }
    public WorldData    WorldData   => Data.World.Data;

    public void OneDayPassed()
    {
      ExecuteDelivery();

      foreach (ManufactureItem currentManufactureItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        PrepareManufacturedItemForTransportation(currentManufactureItem);
      }
    }

    /// <summary>
    /// Sums the shipping costs each subsidiary reports and books them as one TRANSPORTATION_COSTS
    /// entry; a zero total adds no entry.
    /// </summary>
    private void ExecuteDelivery()
    {
      double totalShippingCosts = 0;
      foreach (CompanySubsidiary currSubsidiary in Data.Subsidiaries)
      {
        totalShippingCosts += currSubsidiary.ExecuteDelivery();
      }
      // Shipping costs times base cost times inflation; it is booked without a negative sign.
      decimal transportationCosts = (decimal)totalShippingCosts * WorldData.BaseTransportationCosts * (decimal)WorldData.Inflation;
      Data.Finance.AddTransaction(Date, FinanceTransaction.TransactionType.TRANSPORTATION_COSTS, transportationCosts);
    }

    /// <summary>
    /// Gives one unit to each willing subsidiary per pass, so finished units are spread across
    /// subsidiaries in turn. The loop ends when the units run out or a full pass places none, e.g.
    /// when no subsidiary has PlannedDelivery left.
    /// </summary>
    private void PrepareManufacturedItemForTransportation(ManufactureItem manufacturedItem)
    {
      while (manufacturedItem.FinishedProducts > 0)
      {
        bool itemFoundForTransportation = false;
        foreach (CompanySubsidiary currSubsidiary in Data.Subsidiaries)
        {
          ProductInSubsidiary productInSubsidiary = currSubsidiary.GetProductInSubsidiaryByProductName(manufacturedItem.Name);
          if (manufacturedItem.FinishedProducts > 0 && 
              productInSubsidiary.PlannedDelivery > 0 && 
              currSubsidiary.PrepareOneManufactureItemForTransport(manufacturedItem.Name))
          {            
            manufacturedItem.FinishedProducts--;
            itemFoundForTransportation = true;
          }
        }

        if (!itemFoundForTransportation)
        {
          return;
        }
      }
    }
  }
}
