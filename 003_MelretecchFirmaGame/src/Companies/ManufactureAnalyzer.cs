/*
 * Reports resource use of the most recent manufacturing run, summed over all of the company's
 * manufacture items. Each figure comes from an item's ManufacturedLastTime and its product's
 * per-unit needs.
 */
using System;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ManufactureAnalyzer
  {
    public ManufactureAnalyzer(CompanyData companyData)
    {
      Data = companyData;
    }

    public CompanyData Data { get; }

    /// <summary>
    /// Each item's product is cast to uint before summing, so fractions are dropped per item, e.g.
    /// 2.5 units at 3 hours gives 7, not 7.5.
    /// </summary>
    public uint CalculateManHoursOfLastManufacture()
    {
      UInt32 manHours = 0;
      foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        manHours += (uint)(currentItem.ManufacturedLastTime * currentItem.Product.ManHoursPerUnit);
      }
      return manHours;
    }
    /// <summary>
    /// Multiplies units, engine hours per unit and PriceOfEnergy, and returns the total as text
    /// with two decimals, not as a number.
    /// </summary>
    public string CalculateEneryCostsOfLastManufacture()
    {
      decimal totalCost = 0.0m;
      foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        totalCost += (decimal)currentItem.ManufacturedLastTime * (decimal)currentItem.Product.EngineHoursPerUnit * Data.World.Data.PriceOfEnergy;
      }
      return $"{totalCost:N2}";
    }

    public uint CalculateEngineHoursOfLastManufacture()
    {
      UInt32 engineHours = 0;
      foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        engineHours += (uint)(currentItem.ManufacturedLastTime * currentItem.Product.EngineHoursPerUnit);
      }
      return engineHours;
    }

    /// <summary>
    /// Same truncating sum as the hour methods, using raw material per unit.
    /// </summary>
    public uint CalculateRawMaterialsOfLastManufacture()
    {
      UInt32 rawMaterialsUsed = 0;
      foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        rawMaterialsUsed += (uint)(currentItem.ManufacturedLastTime * currentItem.Product.RawMaterialPerUnit);
      }
      return rawMaterialsUsed;
    }
  }
}
