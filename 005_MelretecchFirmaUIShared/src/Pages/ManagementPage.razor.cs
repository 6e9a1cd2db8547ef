/*
 * Management page for the active company: it lists every region with a button to found a
 * subsidiary where the company has none, and shows the company's finance report lines. Initialize
 * builds the FinanceReport and the region list once, guarded by the inherited Initialized flag. It
 * is retried on initialization, after every render and on connection changes, so it runs as soon
 * as the connection is up and a company is valid. AddSubsidiary changes the company, sends it
 * through the proxy, then clears the flag so Initialize rebuilds both lists. Failures surface
 * through Error and ErrorText, which the render shows above the content.
 */
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.Game.Companies;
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
    [Route("/management")]
    public class ManagementPage : ConnectedPage
    {
        /// <summary>
        /// Both properties read through World on each access, so they follow whichever company is
        /// active at that moment.
        /// </summary>
        public CompanyData ActiveCompanyData => MyCompany.Data;
        public Game.Companies.Company MyCompany => World.ActiveCompany;
        public FinanceReport? _financeReport;
        /// <summary>
        /// The getter throws instead of returning null. BuildRenderTree reads it only under the
        /// same connection and company checks that Initialize uses before setting it.
        /// </summary>
        public FinanceReport FinanceReport
        {
            get
            {
                if (_financeReport == null)
                {
                    throw new NullReferenceException($"FinanceReport not set in {this.GetType().Name}.");
                }

                return _financeReport;
            }
            set => _financeReport = value;
        }
        protected override void OnInitialized()
        {
            Initialize();
            base.OnInitialized();
        }
        protected override void OnAfterRender(bool firstRender)
        {
            // Calling Initialize after every render lets the page pick up a connection or company
            // that became valid after OnInitialized; the Initialized guard makes repeated calls
            // return without work.
            Initialize();
            base.OnAfterRender(firstRender);
        }
        protected override void ConnectionStatusChanged(bool connected)
        {
            Initialize();
            base.ConnectionStatusChanged(connected);
        }
        public void AddSubsidiary(string regionName)
        {
            try
            {
                // The company is sent only if AddNewSubsidiary returns normally. If SetCompanyData
                // throws, the flag reset and rebuild are skipped and the error text is shown
                // instead.
                MyCompany.AddNewSubsidiary(regionName);
                Proxy.SetCompanyData(MyCompany);
                // Resetting the flag is what makes the next Initialize rebuild. If the connection
                // dropped meanwhile, Initialize does nothing and the old lists stay until a later
                // call.
                Initialized = false;
                Initialize();
            }
            catch (Exception ex)
            {
                Error = true;
                ErrorText = $"Fehler beim Gründen einer Filiale: {ex.Message}";
            }
        }
        public void Initialize()
        {
            // The flag is set only after both lists are built, so an exception while building
            // leaves it false and the next call tries again.
            if (ConnectionIsOk && World.ActiveCompanyIsValid && !Initialized)
            {

                    FinanceReport = new FinanceReport(ActiveCompanyData.Finance);
                    UpdateRegionsForSubsidiaryList();
                Initialized = true;
                RefreshDisplay();
            }
        }

        private void UpdateRegionsForSubsidiaryList()
        {
            // The list is cleared and rebuilt from World's regions. For example, regions A and B
            // with a subsidiary only in A give entries (A, true) and (B, false).
            RegionsWithSubsidiary.Clear();
            foreach (var region in World.RegionsManager.Regions)
            {
                RegionsWithSubsidiary.Add(new RegionsWithSubsidiaryStatus(region.Name, ActiveCompanyData.HasSubsidiaryInRegion(region.Name)));
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Firma - Management")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.AddMarkupContent(4, "<h1>Management</h1>");
            if (Error)
            {
                builder.OpenElement(5, "p");
                builder.AddAttribute(6, "class", "alert alert-warning");
                builder.AddContent(7, ErrorText);
                builder.CloseElement();
            }
            // Without a connection only the connection control is rendered, and the method returns
            // before touching World or FinanceReport.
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
                builder.AddMarkupContent(15, "\r\n                Filialen gründen:\r\n                ");
                builder.OpenElement(16, "table");
                builder.AddAttribute(17, "class", "table");
                builder.AddMarkupContent(18, "<thead><tr><th>Region</th>\r\n                            <th>Filiale</th></tr></thead>\r\n                    ");
                builder.OpenElement(19, "tbody");
                foreach (var regionSubsidiary in RegionsWithSubsidiary)
                {
                    builder.OpenElement(20, "tr");
                    builder.OpenElement(21, "td");
                    builder.AddContent(22, regionSubsidiary.RegionName);
                    builder.CloseElement();
                    builder.AddMarkupContent(23, "\r\n                                ");
                    builder.OpenElement(24, "td");
                    // Regions with a subsidiary get a plain label. Other regions get a button
                    // whose handler captures this iteration's entry, so each button founds a
                    // subsidiary in its own region.
                    if (regionSubsidiary.HasSubsidiary)
                    {
                        builder.AddMarkupContent(25, "<b>Existiert</b>");
                    }
                    else
                    {
                        builder.OpenElement(26, "button");
                        builder.AddAttribute(27, "class", "btn btn-danger");
                        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddSubsidiary(regionSubsidiary.RegionName)));
                        builder.AddMarkupContent(29, "\r\n                                            Gründen\r\n                                        ");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(30, "\r\n            ");
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "style", "border: 2px solid #007bff; border-radius: 8px; padding: 16px; margin-bottom: 16px;");
                builder.OpenElement(33, "table");
                builder.AddAttribute(34, "class", "table");
                builder.AddMarkupContent(35, "<thead><tr><th>Datum</th>\r\n                            <th>Text</th>\r\n                            <th>Betrag</th></tr></thead>\r\n                    ");
                builder.OpenElement(36, "tbody");
                // Each finance line becomes one row of date, category and amount, using their
                // default text conversion.
                foreach (var reportLine in FinanceReport.Lines)
                {
                    builder.OpenElement(37, "tr");
                    builder.OpenElement(38, "td");
                    builder.AddContent(39, reportLine.Date);
                    builder.CloseElement();
                    builder.AddMarkupContent(40, "\r\n                                ");
                    builder.OpenElement(41, "td");
                    builder.AddContent(42, reportLine.Category);
                    builder.CloseElement();
                    builder.AddMarkupContent(43, "\r\n                                ");
                    builder.OpenElement(44, "td");
                    builder.AddContent(45, reportLine.Amount);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Filled only by UpdateRegionsForSubsidiaryList, so the subsidiary table body is empty
        /// until Initialize has run successfully.
        /// </summary>
        public List<RegionsWithSubsidiaryStatus> RegionsWithSubsidiary {  get; set; } = new List<RegionsWithSubsidiaryStatus>();
    }
}
