/*
 * Applies the prices typed on the marketing page to the matching products in the company's
 * subsidiaries, and sends the company to the server only if at least one price differs from
 * before.
 */
using Melretec.ch.Firma.UI.Shared.Pages;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class ClientPriceSetExecutor : BasePageExecutor
{
    public ClientPriceSetExecutor(MarketingPage page) : base(page)
    {
        Page = page;
    }
    public MarketingPage Page { get; set; }
    public bool ModifiedInput { get; set; }
    public void ExecutePriceSetting()
    {
        ExtractPriceSettingFromUserInput();
        if (ModifiedInput)
        {
            SendCompanyDataToServer();
        }

    }

    public void ExtractPriceSettingFromUserInput()
    {
        ModifiedInput = false;
        string region = string.Empty;
        foreach(var subsidiaryInput in Page.SubsidiaryReport)
        {
            // Rows with an empty RegionName belong to the region of the last row that named one;
            // e.g. rows (R1, A) and (empty, B) look up both A and B in R1.
            if (subsidiaryInput.RegionName != string.Empty)
            {
                region = subsidiaryInput.RegionName;
            }
            var subsidiary = MyCompanyData.GetSubsidiaryByRegionName(region);
            Melretec.ch.Firma.Game.Companies.ProductInSubsidiary productInSubsidiary = subsidiary.GetProductInSubsidiaryByProductName(subsidiaryInput.ProductName);
            decimal price = productInSubsidiary.Price;
            productInSubsidiary.Price = GetdecimalValueFromString(subsidiaryInput.Price);
            // Every row's price is written, even when unchanged; the |= keeps ModifiedInput true
            // once any row differed.
            ModifiedInput |= price != productInSubsidiary.Price;
        }
    }
}
