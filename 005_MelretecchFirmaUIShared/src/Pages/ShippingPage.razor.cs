/*
 * Page at /shipping where the active company sets planned deliveries per subsidiary and product,
 * and sees how many finished products each manufacture item has ready. SubsidiaryReport holds the
 * editable rows as strings. It is built once, when the connection is up and an active company
 * exists, from OnInitialized, OnAfterRender or a connection change, whichever comes first. Edits
 * are bound back into the rows. The execute button hands the page to a ClientShippingExecutor,
 * which parses the rows, writes them into the company data and sends the company to the server if
 * anything changed.
 */
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Melretec.ch.Firma.BaseLibrary;

namespace Melretec.ch.Firma.UI.Shared.Pages;

[Route("/shipping")]
public class ShippingPage : ConnectedPageWithApply
{
    /// <summary>
    /// Rows are ordered by subsidiary and then product; only the first row of a subsidiary carries
    /// its region name, which the shipping executor relies on.
    /// </summary>
    public List<SubsidiaryLine> SubsidiaryReport { get; set; } = new();

    protected override void OnInitialized()
    {
        Initialize();
        base.OnInitialized();
    }

    /// <summary>
    /// Initialize is repeated here so that a connection or company that becomes available after the
    /// first render still produces rows; the Initialized flag turns later calls into no-ops.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        Initialize();
        base.OnAfterRender(firstRender);
    }

    protected override void ConnectionStatusChanged(bool connected)
    {
        Initialize();
        base.ConnectionStatusChanged(connected);
    }

    private void Execute()
    {
        try
        {
            ClientShippingExecutor shippingExecutor = new(this);
            shippingExecutor.ExecuteShippingInput();
            // Called after every run, also when no value changed and nothing was sent.
            NotifyAboutSentToServer();
        }
        catch (Exception x)
        {
            Console.WriteLine($"Exception {x.GetType().Name}: {x.Message}");
            ErrorText = x.Message;
            Error = true;
        }
    }

    public void Initialize()
    {
        if (ConnectionIsOk && World.ActiveCompanyIsValid && !Initialized)
        {
            // Set before the report is built so later Initialize calls skip rebuilding and keep
            // the user's unsent edits in the rows.
            Initialized = true;
            InitializeSubsidiaryReport();
            RefreshDisplay();
        }
    }

    private void InitializeSubsidiaryReport()
    {
        SubsidiaryReport.Clear();
        foreach (Melretec.ch.Firma.Game.Companies.CompanySubsidiary subsidiary in MyCompanyData.Subsidiaries)
        {
            foreach (Melretec.ch.Firma.Game.Companies.ProductInSubsidiary productInSubsidiary in subsidiary.Products)
            {
                SubsidiaryLine subsidiaryLine = new();
                // Compares product names with the subsidiary's first product, so only that row
                // shows the region; e.g. products A and B in R1 give rows (R1, A) and (empty, B).
                // A subsidiary without products adds no rows, so Products[0] is never read for it.
                if (productInSubsidiary.ProductTypeData.Name == subsidiary.Products[0].ProductTypeData.Name)
                {
                    subsidiaryLine.RegionName = subsidiary.Location.Name;
                }
                subsidiaryLine.ProductName = productInSubsidiary.ProductTypeData.Name;
                subsidiaryLine.PlannedDelivery = productInSubsidiary.PlannedDelivery.ToString();
                // n2 formats with two decimals and group separators in the current culture.
                subsidiaryLine.Price = $"{productInSubsidiary.Price:n2}";
                SubsidiaryReport.Add(subsidiaryLine);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Versand")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.AddMarkupContent(4, "<h1>Versand</h1>");
        if (Error)
        {
            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "alert alert-warning");
            builder.AddContent(7, ErrorText);
            builder.CloseElement();
        }
        if (!ConnectionIsOk)
        {
            builder.OpenComponent<ConnectionControl>(8);
            builder.AddComponentReferenceCapture(9, value => ConnectionControl = (ConnectionControl)value);
            builder.CloseComponent();
            return;
        }
        builder.OpenElement(10, "div");
        builder.OpenComponent<PageHeaderControl>(11);
        builder.AddComponentReferenceCapture(12, value => PageHeaderControl = (PageHeaderControl)value);
        builder.CloseComponent();
        // Without an active company only the header and an empty paragraph are rendered.
        if (World.ActiveCompanyIsValid)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "style", "border: 2px solid #007bff; border-radius: 8px; padding: 16px; margin-bottom: 16px;");
            builder.AddMarkupContent(15, "\r\n                Lieferungen in alle Regionen festlegen\r\n                ");
            builder.OpenElement(16, "table");
            builder.AddAttribute(17, "class", "table");
            builder.AddMarkupContent(18, "<thead><tr><th>Region</th>\r\n                            <th>Produkt</th>\r\n                            <th>Anzahl</th></tr></thead>\r\n                    ");
            builder.OpenElement(19, "tbody");
            foreach (SubsidiaryLine subsidiaryLine in SubsidiaryReport)
            {
                builder.OpenElement(20, "tr");
                builder.OpenElement(21, "td");
                builder.AddContent(22, subsidiaryLine.RegionName);
                builder.CloseElement();
                builder.AddMarkupContent(23, "\r\n                                ");
                builder.OpenElement(24, "td");
                builder.AddContent(25, subsidiaryLine.ProductName);
                builder.CloseElement();
                builder.AddMarkupContent(26, "\r\n                                ");
                builder.OpenElement(27, "td");
                builder.OpenElement(28, "input");
                builder.AddAttribute(29, "width", "20");
                builder.AddAttribute(30, "placeholder", "Liefern");
                builder.AddAttribute(31, "value", BindConverter.FormatValue(subsidiaryLine.PlannedDelivery));
                // CreateBinder writes the typed text back into this row's PlannedDelivery on
                // change, and the row is captured per iteration; SetUpdatesAttributeName tells the
                // renderer that the browser updates value itself.
                builder.AddAttribute(32, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => subsidiaryLine.PlannedDelivery = value!, subsidiaryLine.PlannedDelivery));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "style", "border: 2px solid #007bff; border-radius: 8px; padding: 16px; margin-bottom: 16px;");
            builder.AddMarkupContent(35, "\r\n                Lokal versandbereit:\r\n                ");
            builder.OpenElement(36, "table");
            builder.AddAttribute(37, "class", "table");
            builder.OpenElement(38, "tbody");
            // Counts are read live from the company data on each render, not from
            // SubsidiaryReport.
            foreach (Melretec.ch.Firma.Game.Companies.ManufactureItem manufactureItem in MyCompanyData.ManufactureItemsManager.ManufactureItems)
            {
                builder.OpenElement(39, "tr");
                builder.OpenElement(40, "td");
                builder.AddContent(41, manufactureItem.Name);
                builder.AddContent(42, " :");
                builder.CloseElement();
                builder.AddMarkupContent(43, "\r\n                                ");
                builder.OpenElement(44, "td");
                builder.OpenElement(45, "b");
                builder.AddContent(46, manufactureItem.FinishedProducts.ToString());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // While StatusText has text, the button is replaced by that message, so Execute can't
            // run again until StatusText is cleared.
            if (!string.IsNullOrEmpty(StatusText))
            {
                builder.OpenElement(47, "p");
                builder.AddAttribute(48, "class", "alert alert-info");
                builder.AddContent(49, StatusText);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(50, "button");
                builder.AddAttribute(51, "class", "btn btn-primary");
                builder.AddAttribute(52, "type", "submit");
                builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Execute));
                builder.AddMarkupContent(54, " Ausführen ");
                builder.CloseElement();
            }
        }
        builder.AddMarkupContent(55, "<p></p>");
        builder.CloseElement();
    }
}
