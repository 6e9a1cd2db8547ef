/*
 * Blazor page at /production that fills editable text fields with the active company's latest
 * production orders (firing, hiring, raw material, engines) and sends them to the server.
 * Initialize is called from OnInitialized, OnAfterRender and ConnectionStatusChanged, but it does
 * its work only once: when the connection is ok, the active company is valid and Initialized is
 * still false. It then sets Initialized. Execute passes the whole page to a
 * ClientProductionExecutor and turns any exception into an error message on the page.
 */
using Melretec.ch.Firma.ClientLibrary;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Library;
using Microsoft.AspNetCore.Components;

namespace Melretec.ch.Firma.UI.Shared.Pages
{
    [Route("/production")]
	public partial class ProductionPage : ConnectedPageWithApply
    {
        private ManufactureManager? _manufactureItemsManager = null;
        /// <summary>
        /// Falls back to a placeholder text when there is no valid active company.
        /// </summary>
        public String CompanyName { get { if (World.ActiveCompanyIsValid) { return World.ActiveCompany.Name; } else return "(keine aktive Firma)"; } }
            
        public ManufactureManager ManufactureItemsManager
        {
            get
            {
                // Reading this before Initialize has assigned it throws.
                if (_manufactureItemsManager is null)
                    throw new NullReferenceException("Manufacture manager not set in " + GetType().Name + ".");
                return _manufactureItemsManager;
            }
            set
            {
                _manufactureItemsManager = value;
            }
        }

        private ManufactureAnalyzer? _manufactureAnalyzer = null;
        public ManufactureAnalyzer Analyzer
        {
            get 
            {
                // Created from MyCompanyData on the first read; later reads return that same
                // instance.
                if (_manufactureAnalyzer is null) _manufactureAnalyzer = new ManufactureAnalyzer(MyCompanyData);
                return _manufactureAnalyzer;
            }
        }
        public string FireToday { get; set; } = string.Empty;
        public string HireToday { get; set; } = string.Empty;
        public string OrderRawMaterialToday { get; set; } = string.Empty;
        public string OrderEnginesToday { get; set; } = string.Empty;

        protected override void OnInitialized()
        {
            Initialize();
            base.OnInitialized();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Retrying after each render lets the page initialize once the connection and active
            // company become available; the Initialized guard stops it repeating.
            Initialize();
            base.OnAfterRender(firstRender);
        }
        public void Execute()
        {
            try
            {
                // NotifyAboutSentToServer is reached only if execution succeeds. Any exception is
                // caught and shown through ErrorText and Error instead of propagating.
                ClientProductionExecutor executor = new(this);
                executor.ExecuteProductionControl();
                NotifyAboutSentToServer();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception " + ex.GetType().Name + ": " + ex.Message);
                ErrorText = ex.Message;
                Error = true;
            }
        }


        protected override void ConnectionStatusChanged(bool connected)
        {
            Initialize();
            base.ConnectionStatusChanged(connected);
        }
        public void Initialize()
        {
            if (ConnectionIsOk && World.ActiveCompanyIsValid && !Initialized)
            {
                ManufactureItemsManager = World.ActiveCompany.Data.ManufactureItemsManager;
                FireToday = StringForNewestValue(MyCompanyData.ProductionEmployees.FirePipeline);
                HireToday = StringForNewestValue(MyCompanyData.ProductionEmployees.HirePipeline);
                OrderRawMaterialToday = StringForNewestValue(MyCompanyData.RawMaterialPipeline);
                OrderEnginesToday = StringForNewestValue(MyCompanyData.EnginePipeline);
                ManufactureItemsManager.PrepareForUI();
                Initialized = true;
                RefreshDisplay();
            }
        }
        private static string StringForNewestValue(BaseLibrary.PipelineUint pipeline)
        {
            uint result = pipeline.NewestValue;
            // Zero becomes an empty string, so the field shows blank rather than "0". For example,
            // 0 gives "" and 25 gives "25".
            if (result == 0)
                return string.Empty;
            else
                return result.ToString();
        }
    }
}
