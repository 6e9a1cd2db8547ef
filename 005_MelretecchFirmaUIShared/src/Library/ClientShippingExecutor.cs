/*
 * Copies the planned delivery counts typed on the shipping page into the company's products per
 * subsidiary, and sends the company to the server only when at least one count changed.
 */
using Melretec.ch.Firma.UI.Shared.Pages;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class ClientShippingExecutor : BasePageExecutor
{
    public ClientShippingExecutor(ShippingPage page) : base(page)
    {
        Page = page;
    }

    public ShippingPage Page { get; set; }
    public bool ModifiedInput { get; set; }
    public void ExecuteShippingInput()
    {
        ExtractShippingDataFromUserInput();
        if (ModifiedInput)
        {
            SendCompanyDataToServer();
        }
    }

    public void ExtractShippingDataFromUserInput()
    {
        ModifiedInput = false;
        string region = string.Empty;
        foreach (var subsidiaryInput in Page.SubsidiaryReport)
        {
            // The shipping page sets RegionName only on the first product row of each subsidiary,
            // so rows with an empty name reuse the last named region.
            if (subsidiaryInput.RegionName != string.Empty)
            {
                region = subsidiaryInput.RegionName;
            }
            var subsidiary = MyCompanyData.GetSubsidiaryByRegionName(region);
            Melretec.ch.Firma.Game.Companies.ProductInSubsidiary productInSubsidiary = subsidiary.GetProductInSubsidiaryByProductName(subsidiaryInput.ProductName);
            uint plannedDelivery = productInSubsidiary.PlannedDelivery;
            // A parse failure throws before this row is written; rows handled earlier keep their
            // new values in the local company data.
            productInSubsidiary.PlannedDelivery = GetUintValueFromString(subsidiaryInput.PlannedDelivery);
            ModifiedInput |= plannedDelivery != productInSubsidiary.PlannedDelivery;
        }
    }
}
