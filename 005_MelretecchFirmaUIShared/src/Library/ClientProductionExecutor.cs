/*
 * Reads the production page's hire, fire, raw material, engine and per-item manufacturing entries
 * as unsigned numbers. Each is compared with the value already held in the company's pipelines or
 * the page's manufacture items, and changed values are recorded there. The company is sent to the
 * server if any value changed. ExtractDataFromUserInput must run before the comparisons, which
 * ExecuteProductionControl ensures.
 */
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.UI.Shared.Pages;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class ClientProductionExecutor : BasePageExecutor
{
    public ClientProductionExecutor(ProductionPage productionPage) : base(productionPage)
    {
        Page = productionPage;
        // One slot per manufacture item, in the same order as Page.ManufactureItemsManager; the
        // size is fixed here at construction.
        ManufacturingOrders = new uint[productionPage.ManufactureItemsManager.Count];
    }

    public ProductionPage Page { get; set; }

    public ClientWorld World { get { return Page.World; } }
    public uint FireToday { get; private set; }
    public uint HireToday { get; private set; }
    public uint OrderRawMaterialToday { get; private set; }
    public uint OrderEnginesToday { get; private set; }
    public uint[] ManufacturingOrders { get; private set; }

    public void ExecuteProductionControl()
    {
        ExtractDataFromUserInput();
        // The non-short-circuit | runs every check so each one stores its value; with || a changed
        // hire count would skip storing the fire, material, engine and manufacturing values.
        if (
            DecideWhetherValueChanged(HireToday, MyCompanyData.ProductionEmployees.HirePipeline) |
            DecideWhetherValueChanged(FireToday, MyCompanyData.ProductionEmployees.FirePipeline) |
            DecideWhetherValueChanged(OrderRawMaterialToday, MyCompanyData.RawMaterialPipeline) |
            DecideWhetherValueChanged(OrderEnginesToday, MyCompanyData.EnginePipeline) |
            DecideWhetherManufactureValueChanged()
            )
        {
            SendCompanyDataToServer();
        }
    }

    public void ExtractDataFromUserInput()
    {
        HireToday = GetUintValueFromString(Page.HireToday);
        FireToday = GetUintValueFromString(Page.FireToday);
        OrderRawMaterialToday = GetUintValueFromString(Page.OrderRawMaterialToday);
        OrderEnginesToday = GetUintValueFromString(Page.OrderEnginesToday);
        ExtractDataFromManufacturingOrders();
    }

    private void ExtractDataFromManufacturingOrders()
    {
        for (int i = 0; i < Page.ManufactureItemsManager.Count; i++)
        {
            ManufacturingOrders[i] = GetUintValueFromString(Page.ManufactureItemsManager[i].PlannedProductionString);
        }
    }

    // Either manufacture or not, return true if manufacture is likely to be modified
    public bool DecideWhetherManufactureValueChanged()
    {
        bool valueChanged = false;
        for (int i = 0; i < Page.ManufactureItemsManager.Count; i++)
        {
            // Copies each differing planned amount back to its item and keeps going, so all items
            // are updated in one pass.
            if (ManufacturingOrders[i] != Page.ManufactureItemsManager[i].PlannedProduction)
            {
                Page.ManufactureItemsManager[i].PlannedProduction = ManufacturingOrders[i];
                valueChanged = true;
            }
        }
        return valueChanged;
    }
}
