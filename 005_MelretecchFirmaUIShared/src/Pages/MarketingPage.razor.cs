/*
 * Marketing page where the player sets a price for each product of each subsidiary and views stock
 * figures per subsidiary. Initialize builds SubsidiaryReport, one editable row per product, from
 * the active company's data once, guarded by the inherited Initialized flag. It is retried on
 * initialization, after each render and on connection changes. Price inputs write back into those
 * rows, and the Ausführen button runs Execute, which hands the page to ClientPriceSetExecutor and
 * then reports the sending. Once StatusText is non-empty it replaces the button; errors go to
 * Error and ErrorText.
 */
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.gRPCContract.Proto;
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace Melretec.ch.Firma.UI.Shared.Pages
{
    [Route("/marketing")]
    public class MarketingPage : ConnectedPageWithApply
    {
        protected override void OnInitialized()
        {
            Initialize();
            base.OnInitialized();
        }
        protected override void OnAfterRender(bool firstRender)
        {
            // Retried after every render so the report appears as soon as the connection and
            // company become valid.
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
                // The executor receives the page instance itself. NotifyAboutSentToServer runs
                // only if ExecutePriceSetting returns without an exception.
                var exec = new ClientPriceSetExecutor(this);
                exec.ExecutePriceSetting();
                NotifyAboutSentToServer();
            }
            catch (Exception ex)
            {
                // A failure goes to the console and to ErrorText, and Error makes the render show
                // it. StatusText is not touched here, so the button stays available for another
                // try.
                Console.WriteLine($"Exception {ex.GetType().Name}: {ex.Message}");
                ErrorText = ex.Message;
                Error = true;
            }
        }
        public void Initialize()
        {
            if (ConnectionIsOk && World.ActiveCompanyIsValid && !Initialized)
            {
                // The flag is set before the report is built, so an exception in
                // InitializeSubsidiaryReport still leaves the page marked initialized and later
                // calls do not retry.
                Initialized = true;
                InitializeSubsidiaryReport();
                RefreshDisplay();
            }
        }

        private void InitializeSubsidiaryReport()
        {
            // Clearing first means a rebuild never duplicates rows. Rows follow the order of
            // subsidiaries and then of their products.
            SubsidiaryReport.Clear();
            foreach(var subsidiary in MyCompanyData.Subsidiaries)
            {
                foreach (var product in subsidiary.Products)
                {
                    var line = new SubsidiaryLine();
                    // The region name is written only on rows whose product name matches the
                    // subsidiary's first product, so it normally appears once per subsidiary. For
                    // example, products Bread and Milk in region North give a North row for Bread
                    // and a Milk row whose RegionName keeps the SubsidiaryLine default. A later
                    // product with the first product's name would repeat the region.
                    if (product.ProductTypeData.Name == subsidiary.Products[0].ProductTypeData.Name)
                    {
                        line.RegionName = subsidiary.Location.Name;
                    }

                    line.ProductName = product.ProductTypeData.Name;
                    line.PlannedDelivery = product.PlannedDelivery.ToString();
                    // Price is kept as text with two decimals and group separators in the current
                    // culture; for example, 1234.5 becomes "1,234.50" under an English culture.
                    line.Price = $"{product.Price:n2}";
                    SubsidiaryReport.Add(line);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Marketing")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.AddMarkupContent(4, "<h1>Marketing</h1>");
            if (Error)
            {
                builder.OpenElement(5, "p");
                builder.AddAttribute(6, "class", "alert alert-warning");
                builder.AddContent(7, ErrorText);
                builder.CloseElement();
            }
            // Without a connection only the connection control is rendered, and nothing reads the
            // company data.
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
            if (World.ActiveCompanyIsValid)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "style", "border: 2px solid #007bff; border-radius: 8px; padding: 16px; margin-bottom: 16px;");
                builder.AddMarkupContent(15, "\r\n               Preise festlegen\r\n                ");
                builder.OpenElement(16, "table");
                builder.AddAttribute(17, "class", "table");
                builder.AddMarkupContent(18, "<thead><tr><th>Region</th>\r\n                            <th>Produkt</th>\r\n                            <th>Preis</th></tr></thead>\r\n                    ");
                builder.OpenElement(19, "tbody");
                foreach (var subsidiaryLine in SubsidiaryReport)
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
                    builder.AddAttribute(29, "placeholder", "Preis");
                    builder.AddAttribute(30, "value", BindConverter.FormatValue(subsidiaryLine.Price));
                    // This value/onchange pair is a two-way string binding: a change event writes
                    // the typed text straight into this row's Price, with no parsing or validation
                    // here.
                    builder.AddAttribute(31, "onchange", EventCallback.Factory.CreateBinder(this, value => subsidiaryLine.Price = value, subsidiaryLine.Price));
                    builder.SetUpdatesAttributeName("value");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "style", "border: 2px solid #007bff; border-radius: 8px; padding: 16px; margin-bottom: 16px;");
                builder.AddMarkupContent(34, "\r\n                Marketingbericht\r\n");
                // The stock section is read from MyCompanyData at each render and does not depend
                // on SubsidiaryReport.
                foreach (var subsidiary in MyCompanyData.Subsidiaries)
                {
                    builder.OpenElement(35, "p");
                    builder.OpenElement(36, "b");
                    builder.AddContent(37, subsidiary.Location.Name);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(38, "\r\n                    ");
                    builder.OpenElement(39, "table");
                    builder.AddAttribute(40, "class", "table");
                    builder.OpenElement(41, "tbody");
                    // Each product yields two rows: its name with the sum of OnTheWay, then a row
                    // with an empty first cell showing OnStock.
                    foreach (var product in subsidiary.Products)
                    {
                        builder.OpenElement(42, "tr");
                        builder.OpenElement(43, "td");
                        builder.AddContent(44, product.ProductTypeData.Name);
                        builder.CloseElement();
                        builder.AddMarkupContent(45, "\r\n                                    ");
                        builder.AddMarkupContent(46, "<td>Unterwegs:</td>\r\n                                    ");
                        builder.OpenElement(47, "td");
                        builder.OpenElement(48, "b");
                        builder.AddContent(49, product.OnTheWay.GetSum());
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(50, "\r\n                                ");
                        builder.OpenElement(51, "tr");
                        builder.AddMarkupContent(52, "<td></td>\r\n                                    ");
                        builder.AddMarkupContent(53, "<td>An Lager:</td>\r\n                                    ");
                        builder.OpenElement(54, "td");
                        builder.OpenElement(55, "b");
                        builder.AddContent(56, product.OnStock.ToString());
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                // While StatusText is non-empty the Ausführen button is not rendered, so prices
                // cannot be sent again from this view.
                if (!string.IsNullOrEmpty(StatusText))
                {
                    builder.OpenElement(57, "p");
                    builder.AddAttribute(58, "class", "alert alert-info");
                    builder.AddContent(59, StatusText);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(60, "button");
                    builder.AddAttribute(61, "class", "btn btn-primary");
                    builder.AddAttribute(62, "type", "submit");
                    builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Execute));
                    builder.AddMarkupContent(64, " Ausführen ");
                    builder.CloseElement();
                }
            }
            // This paragraph and the closing tag sit outside the company check, so the outer div
            // is closed whether or not a company is valid.
            builder.AddMarkupContent(65, "<p></p>");
            builder.CloseElement();
        }

        /// <summary>
        /// Holds one SubsidiaryLine per product of every subsidiary; InitializeSubsidiaryReport
        /// fills it and the price inputs edit its rows in place.
        /// </summary>
        public List<SubsidiaryLine> SubsidiaryReport { get; set; } = new List<SubsidiaryLine>();
    }
}
