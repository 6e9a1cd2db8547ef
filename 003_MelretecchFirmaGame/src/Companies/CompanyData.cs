/*
 * Holds one company's game state and advances it by one game day at a time. OnDayPassed runs the
 * daily steps in a fixed order: the monthly finance merge, manufacturing, raw material purchase
 * and delivery, salaries and hiring, engine purchase and delivery, and subsidiary supply.
 * Purchases and hires wait in PipelineUint queues. Each day the value in the newest slot is
 * charged to Finance at current inflation, and the value returned by PushAndGetOldest is added to
 * stock or staff. WriteToXml and ReadFromXml save and restore the same fields under one
 * CompanyData element, using defaults when a single value cannot be read.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

using static Melretec.ch.Firma.BaseLibrary.Loggers.ILogger;
using GrpcDecimal = Melretec.ch.Firma.gRPCContract.Proto.GrpcDecimal;

namespace Melretec.ch.Firma.Game.Companies {
    /// <summary>
    ///   Implementation of the company class
    /// </summary>
    public class CompanyData {
        /// <summary>
        /// This is a public field, not a property. Region lookups by name search it, and
        /// ReadFromXml adds to it.
        /// </summary>
        public List<CompanySubsidiary> Subsidiaries;
        private const string XML_NODE_NAME = "CompanyData";
        private const string XML_KEY_RAW_MATERIAL = "RawMaterial";
        private const string XML_KEY_RAW_MATERIAL_PIPELINE = "RawMaterialPipeline";
        private const string XML_KEY_ENGINES_PIPELINE = "EnginesPipeline";
        /// <summary>
        /// This is the starting raw material stock for a new company, and also the value used when
        /// the saved amount cannot be read.
        /// </summary>
        public const uint DEFAULT_RAW_MATERIAL = 1000000;
        /// <summary>
        /// This is the length given to a new raw material pipeline, both here and when a saved
        /// pipeline cannot be read.
        /// </summary>
        public const uint RAW_MATERIAL_DELIVERY_DELAY_IN_DAYS = 8;
        /// <summary>
        /// The engine pipeline only advances on days other than Sunday, so this delay counts
        /// six-day weeks, while the raw material pipeline advances every day.
        /// </summary>
        public const uint ENGINES_DELIVERY_DELAY_IN_DAYS = 20;
        /// <summary>
        /// Both departments are paid on this day of the month, and every month has a 25th, so
        /// salaries are paid exactly once per month.
        /// </summary>
        public const uint SALARY_DAY = 25;

        /// <summary>
        /// world.Data must already be set, because the manufacture manager is built from its
        /// product manager. A new company starts with empty engine and subsidiary lists and default
        /// finances.
        /// </summary>
        public CompanyData(IWorld world) {
            World = world;
            RawMaterial = DEFAULT_RAW_MATERIAL;
            RawMaterialPipeline = new PipelineUint(RAW_MATERIAL_DELIVERY_DELAY_IN_DAYS);
            ProductionEmployees = new ProductionEmployees();
            SalesEmployees = new SalesEmployees();

            EnginesManager = new EngineManager();
            EnginePipeline = new PipelineUint(ENGINES_DELIVERY_DELAY_IN_DAYS);
            ManufactureItemsManager = new ManufactureManager(world.Data.ProductsManager);
            Subsidiaries = new List<CompanySubsidiary>();

            Finance = FinanceManager.CreateDefault();
        }

        /// <summary>
        /// This may be null when the world has no logger, so callers need a null check.
        /// </summary>
        public ILogger? Logger => World.Logger;
        public IWorld World { get; }
        /// <summary>
        /// This is a read-only view of the finance balance, so assigning a new FinanceManager, as
        /// ReadFromXml does, changes what it returns.
        /// </summary>
        public decimal CashAmount {
            get => Finance.Balance;
        }

        public uint RawMaterial { get; set; }
        public PipelineUint RawMaterialPipeline { get; set; }
        public ProductionEmployees ProductionEmployees { get; set; }
        public SalesEmployees SalesEmployees { get; set; }
        public EngineManager EnginesManager { get; set; }
        public PipelineUint EnginePipeline { get; set; }
        /// <summary>
        /// Product types and inflation come from the shared world data rather than being stored per
        /// company, so WriteToXml does not save them.
        /// </summary>
        public ProductTypeManager ProductsManager => World.Data.ProductsManager;
        public ManufactureManager ManufactureItemsManager { get; set; }
        public FinanceManager Finance { get; set; }

        public double Inflation => World.Data.Inflation;

        /// <summary>
        /// The merge runs first, so on the 1st the previous month is merged before any of today's
        /// transactions are added. Manufacturing runs before today's raw material delivery is added
        /// to stock.
        /// </summary>
        public void OnDayPassed(DateTime date) {
            ExecuteFinancialMerge(date);
            ExecuteManufacturing(date);
            ExecuteRawMaterialPurchasingAndDelivery(date);
            ExecutePersonalOperations(date);
            ExecuteEnginePurchasingAndDelivery(date);
            ExecuteSubsidiary(date);
        }

        /// <summary>
        /// Each helper writes its own child element inside the one CompanyData element, and
        /// subsidiaries are written last.
        /// </summary>
        public void WriteToXml(XmlWriter xmlWriter) {
            xmlWriter.WriteStartElement(XML_NODE_NAME);

            xmlWriter.WriteElementString(XML_KEY_RAW_MATERIAL, RawMaterial.ToString());
            xmlWriter.WriteElementString(XML_KEY_RAW_MATERIAL_PIPELINE, RawMaterialPipeline.ToString());
            ProductionEmployees.WriteData(xmlWriter);
            SalesEmployees.WriteData(xmlWriter);
            xmlWriter.WriteElementString(XML_KEY_ENGINES_PIPELINE, EnginePipeline.ToString());
            EnginesManager.WriteData(xmlWriter);
            ManufactureItemsManager.WriteData(xmlWriter);
            Finance.WriteData(xmlWriter);
            WriteSubsidiariesToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// This method expects the parent of the CompanyData element, not the element itself.
        /// </summary>
        public void ReadFromXml(XmlNode rootNode) {
            ProductionEmployees = new ProductionEmployees();
            SalesEmployees = new SalesEmployees();

            // Both departments have already been reset to defaults above. If the node is
            // missing, every other field keeps its current value.
            if (rootNode.SelectSingleNode(XML_NODE_NAME) is not { } myRootNode) {
                return;
            }

            try {
                // If the value cannot be read, InvalidXmlConfig is caught and the default stock is
                // used, so a partial save still loads.
                RawMaterial = myRootNode.GetSingleUintValue(XML_KEY_RAW_MATERIAL);
            }
            catch (InvalidXmlConfig) {
                RawMaterial = DEFAULT_RAW_MATERIAL;
            }

            try {
                string rawMaterialPipeline = myRootNode.GetSingleStringValue(XML_KEY_RAW_MATERIAL_PIPELINE);
                // The pipeline is rebuilt from the string that ToString produced in WriteToXml. On
                // failure, a fresh pipeline of the default length replaces it.
                RawMaterialPipeline = new PipelineUint(rawMaterialPipeline);
            }
            catch (InvalidXmlConfig) {
                RawMaterialPipeline = new PipelineUint(RAW_MATERIAL_DELIVERY_DELAY_IN_DAYS);
            }

            ProductionEmployees.ReadData(myRootNode);
            SalesEmployees.ReadData(myRootNode);

            try {
                string enginePipeline = myRootNode.GetSingleStringValue(XML_KEY_ENGINES_PIPELINE);
                EnginePipeline = new PipelineUint(enginePipeline);
            }
            catch (InvalidXmlConfig) {
                EnginePipeline = new PipelineUint(ENGINES_DELIVERY_DELAY_IN_DAYS);
            }

            EnginesManager.ReadData(myRootNode);
            ManufactureItemsManager.ReadData(myRootNode);
            // Finance is replaced by a new instance instead of being filled in place, unlike the
            // engine and manufacture managers.
            Finance = FinanceManager.ReadData(myRootNode);
            ReadSubsidiariesFromXml(myRootNode);
        }

        /// <summary>
        /// HasSubsidiaryInRegion matches region names exactly, while GetSubsidiaryByRegionName
        /// ignores case. So "Bern" and "bern" count as different here, but the lookup treats them
        /// as the same.
        /// </summary>
        public void CheckWhetherSubsidiaryAlreadyExists(string regionName) {
            if (HasSubsidiaryInRegion(regionName)) {
                throw new UnexpectedGameOperation("The company already has a subsidiary in '" + regionName + "'.");
            }
        }

        public void AddSubsidiaryInvestementCosts() {
            // The cost is the world's subsidiary investment scaled by inflation, for example
            // 200000 × 1.05 = 210000. It is booked as a negative investment cost at the current
            // game time, since no date is passed in.
            decimal amount = World.Data.SubsidiaryInvestment * (decimal)World.Data.Inflation;
            DateTime time = World.Data.TimerData.GetGameTime();
            Finance.AddTransaction(time, FinanceTransaction.TransactionType.INVESTMENT_COST, -amount);
        }

        public bool HasSubsidiaryInRegion(string regionName) {
            foreach (CompanySubsidiary subsidiary in Subsidiaries) {
                if (subsidiary.Location.Name == regionName) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This returns the first case-insensitive match and throws InconsistentGameData instead of
        /// returning null when there is none.
        /// </summary>
        public CompanySubsidiary GetSubsidiaryByRegionName(string regionName) {
            return Subsidiaries.FirstOrDefault(s => s.Location.Name.Equals(regionName,
                    StringComparison.CurrentCultureIgnoreCase)) ??
                throw new InconsistentGameData("No subsidiary found for region '" + regionName + "'.");
        }

        /// <summary>
        /// This step is skipped on Sundays. On other days a new deliverer is created for the date
        /// and runs one day.
        /// </summary>
        private void ExecuteSubsidiary(DateTime date) {
            if (date.DayOfWeek == DayOfWeek.Sunday) {
                return;
            }

            ProductDelivererToSubsidiary deliverer = new ProductDelivererToSubsidiary(this, date);
            deliverer.OneDayPassed();
        }

        #region Read / Write Subsidiaries

        /// <summary>
        /// Each child of the Subsidiaries node is added to the current list and nothing is removed
        /// first. A missing node leaves the list as it is.
        /// </summary>
        private void ReadSubsidiariesFromXml(XmlNode rootNode) {
            XmlNode? subsidiariesNode = rootNode.SelectSingleNode(CompanySubsidiary.XML_SUBSIDIARIES_ROOT_KEY);
            if (subsidiariesNode == null) return;

            foreach (XmlNode subsidiaryNode in subsidiariesNode) {
                Subsidiaries.Add(new CompanySubsidiary(World.RegionsManager, subsidiaryNode));
            }
        }

        private void WriteSubsidiariesToXml(XmlWriter xmlWriter) {
            xmlWriter.WriteStartElement(CompanySubsidiary.XML_SUBSIDIARIES_ROOT_KEY);
            foreach (CompanySubsidiary subsidiary in Subsidiaries) {
                subsidiary.WriteToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #endregion

        #region Execution Of Actions

        private void ExecuteEnginePurchasingAndDelivery(DateTime date) {
            if (date.DayOfWeek == DayOfWeek.Sunday) return;

            //get new delivery and convert it to engines
            uint newestEngines = EnginePipeline.NewestValue;
            // NewestValue was read before this push, so the order in the newest slot is paid for
            // today, while the engines returned by the push are added to the manager.
            uint oldestEngines = EnginePipeline.PushAndGetOldest();
            EnginesManager.AddSeveralEngines(oldestEngines);

            // For example, 2 engines ordered at inflation 1.1 and an engine investment of 50000
            // cost 110000. The amount is booked as negative, and a transaction is recorded even
            // when it is zero.
            decimal totalCost = newestEngines * (decimal)World.Data.Inflation *
                                World.Data.EngineInvestment;
            Finance.AddTransaction(date, FinanceTransaction.TransactionType.INVESTMENT_COST, -totalCost);
        }

        private void ExecuteFinancialMerge(DateTime date) {
            if (date.Day == 1)
                Finance.MergeTransactionsOfPreviousMonth(date);
        }

        /// <summary>
        /// Salaries are paid before today's hires and fires change the head counts, so on the 25th
        /// anyone joining or leaving that day is not counted.
        /// </summary>
        private void ExecutePersonalOperations(DateTime date) {
            PaySalary(date);
            HireAndFirePeople(date);
        }

        private void HireAndFirePeople(DateTime date) {
            // Hire and fire pipelines only advance on weekdays, so their delays count weekdays
            // only.
            if (date.DayOfWeek == DayOfWeek.Sunday || date.DayOfWeek == DayOfWeek.Saturday) {
                return;
            }

            decimal totalCost = 0;
            // Hiring costs are charged for the newest hire orders of both departments, for example
            // (3 + 2) × 5000 × 1.0 = 25000.
            totalCost += ProductionEmployees.HirePipeline.NewestValue * World.Data.HiringCosts *
                         (decimal)Inflation;
            totalCost += SalesEmployees.HirePipeline.NewestValue * World.Data.HiringCosts *
                         (decimal)Inflation;
            ProductionEmployees.Number += ProductionEmployees.HirePipeline.PushAndGetOldest();
            SalesEmployees.Number += SalesEmployees.HirePipeline.PushAndGetOldest();
            Finance.AddTransaction(date, FinanceTransaction.TransactionType.HIRING_COSTS, -totalCost);
            // Fires are taken off after hires have been added, at most down to no staff.
            ProductionEmployees.Number -= Math.Min(ProductionEmployees.Number, ProductionEmployees.FirePipeline.PushAndGetOldest());
            SalesEmployees.Number -= Math.Min(SalesEmployees.Number, SalesEmployees.FirePipeline.PushAndGetOldest());
        }

        private void PaySalary(DateTime date) {
            if (date.Day == SALARY_DAY) {
                PayManufacturingSalary(date);
                PaySalesSalary(date);
            }
        }

        private void PayManufacturingSalary(DateTime date) {
            // The salary is head count × salary factor × base salary × inflation, for example 10 ×
            // 1.2 × 3000 × 1.0 = 36000, booked as a negative manufacturing salary.
            decimal totalSalary = ProductionEmployees.Number * (decimal)ProductionEmployees.SalaryFactor *
                                  World.Data.BaseSalary * (decimal)Inflation;
            Finance.AddTransaction(date, FinanceTransaction.TransactionType.MANUFACTURING_SALARY, -totalSalary);
        }

        private void PaySalesSalary(DateTime date) {
            // This uses the same formula as the production salary, booked under the sales salary
            // type.
            decimal totalSalary = SalesEmployees.Number * (decimal)SalesEmployees.SalaryFactor *
                                  World.Data.BaseSalary * (decimal)Inflation;
            Finance.AddTransaction(date, FinanceTransaction.TransactionType.SALES_SALARY, -totalSalary);
        }

        private void ExecuteManufacturing(DateTime date) {
            // A new executor is created each day for this company and date.
            ManufactureExecutor manufacturing = new(this, date);
            manufacturing.ExecuteOneDay();
        }

        private void ExecuteRawMaterialPurchasingAndDelivery(DateTime date) {
            // This runs every day, weekends included. The newest order is paid at today's price
            // and inflation before the push, for example 500 × 2.0 × 1.1 = 1100, and the amount
            // the push returns is added to stock.
            decimal rawMaterialPrice = World.Data.PriceOfRawMaterial;
            uint latestRawMaterial = RawMaterialPipeline.NewestValue;

            uint oldestRawMaterial = RawMaterialPipeline.PushAndGetOldest();

            Finance.AddTransaction(date, FinanceTransaction.TransactionType.RAW_MATERIAL_PURCHASE,
                -(latestRawMaterial * rawMaterialPrice * (decimal)Inflation));
            RawMaterial += oldestRawMaterial;
        }

        #endregion
    }
}
