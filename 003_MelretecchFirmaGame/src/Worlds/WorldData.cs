/*
 * Holds the world-wide economic settings together with the product type catalogue and the world
 * clock data. The settings are the prices for raw material and energy, base salary, hiring costs,
 * inflation, investment costs for subsidiaries and engines, and base transportation costs. The
 * constructor fills every setting with its default. ReadFromXml then replaces each one from the
 * world XML node, falling back to that setting's default whenever ConfigurationLibrary raises
 * InvalidXmlConfig. WriteToXml writes products, then the settings, then the timer data into the
 * same node that ReadFromXml reads them from by element name.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System.Linq;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// Represents the world in the Firma game, containing configuration data and state.
    /// </summary>
    public class WorldData
    {

        private const string XML_KEY_PRICE_FOR_RAW_MATERIAL = "PriceRawMaterial";
        private const string XML_KEY_PRICE_FOR_ENERGY = "PriceEnergy";
        private const string XML_KEY_BASE_SALARY = "BaseSalary";
        private const string XML_KEY_INFLATION = "Inflation";
        private const string XML_KEY_HIRING_COSTS = "HiringCosts";
        private const string XML_KEY_SUBSIDIARY_INVESTMENT_COSTS = "SubsidiaryInvestment";
        private const string XML_KEY_ENGINE_INVESTMENT_COSTS = "EngineInvestment";
        private const string XML_KEY_BASE_TRANSPORTATION_COSTS = "TransportCost";


        /// <summary>
        /// Multiplier of 1.0, used when no inflation element can be read.
        /// </summary>
        public const double DEFAULT_INFLATION = 1.0;

        /// <summary>
        /// Each default here serves both as the constructor's starting value and as the per-element
        /// fallback in ReadFromXml.
        /// </summary>
        public static readonly decimal DEFAULT_PRICE_FOR_RAW_MATERIAL = new(2);
        public static readonly decimal DEFAULT_PRICE_FOR_ENERGY = new(2);
        public static readonly decimal DEFAULT_BASE_SALARY = new(6000);
        public static readonly decimal DEFAULT_BASE_TRANSPORTATION_COSTS = new(150);
        public static readonly decimal DEFAULT_HIRING_COSTS = new(15000);
        public static readonly decimal DEFAULT_SUBSIDIARY_INVESTEMENT = new(2000000);
        public static readonly decimal DEFAULT_ENGINE_INVESTEMENT = new(120000);

        public ILogger Logger { get; }

        /// <summary>
        /// Created in the constructor and persisted as the Timer element nested inside the world
        /// XML.
        /// </summary>
        public WorldTimerData TimerData;

        /// <summary>
        /// Plain field rather than a property, and stored as a double while all the money values
        /// are decimals.
        /// </summary>
        public double Inflation;

        /// <summary>
        /// Price per raw material unit for production.
        /// </summary>
        public decimal PriceOfRawMaterial { get; set; }

        /// <summary>
        /// Price per Energy unit for production.
        /// </summary>
        public decimal PriceOfEnergy { get; set; }

        /// <summary>
        /// Price for hiring new employees.
        /// </summary>
        public decimal HiringCosts { get; set; }

        /// <summary>
        /// Base salary for employees.
        /// </summary>
        public decimal BaseSalary { get; set; }


        /// <summary>
        /// Base transportation costs for moving products or resources.
        /// </summary>
        public decimal BaseTransportationCosts { get; set; }

        /// <summary>
        /// Investment costs for a new subsidiary.
        /// </summary>
        public decimal SubsidiaryInvestment { get; set; }

        /// <summary>
        /// Investment costs for a new production engine.
        /// </summary>
        public decimal EngineInvestment { get; set; }

        /// <summary>
        /// Created with its parameterless constructor and filled later by either CreateDefaultData
        /// or ReadFromXml.
        /// </summary>
        public ProductTypeManager ProductsManager { get; set; }



        /// <summary>
        /// Every setting starts at its default, so a WorldData is usable before any XML is read.
        /// The clock starts at the current UTC time through WorldTimerData's constructor.
        /// </summary>
        public WorldData(ILogger logger)
        {
            // Initialize logger
            Logger = logger;
            // Initialize world time with default values (current time)
            TimerData = new WorldTimerData(logger);
            // Initialize inflation to default value
            Inflation = DEFAULT_INFLATION;
            // Initialize production costs
            PriceOfRawMaterial = DEFAULT_PRICE_FOR_RAW_MATERIAL;
            PriceOfEnergy = DEFAULT_PRICE_FOR_ENERGY;
            HiringCosts = DEFAULT_HIRING_COSTS;
            BaseSalary = DEFAULT_BASE_SALARY;
            BaseTransportationCosts = DEFAULT_BASE_TRANSPORTATION_COSTS;
            SubsidiaryInvestment = DEFAULT_SUBSIDIARY_INVESTEMENT;
            EngineInvestment = DEFAULT_ENGINE_INVESTEMENT;
            //Initialize standard products
            ProductsManager = new ProductTypeManager();

        }

        /// <summary>
        /// Resets raw material price, energy price and base salary to their defaults and replaces
        /// the product list with the default product set. Hiring costs, inflation, investment costs
        /// and transportation costs keep their current values.
        /// </summary>
        public void CreateDefaultData()
        {
            PriceOfRawMaterial = DEFAULT_PRICE_FOR_RAW_MATERIAL;
            PriceOfEnergy = DEFAULT_PRICE_FOR_ENERGY;
            BaseSalary = DEFAULT_BASE_SALARY;

            ProductsManager.Products = ProductTypeManager.CreateDefaultProducts();
        }

        /// <summary>
        /// Reads world data from an XML node and initializes the world state.
        /// </summary>
        /// <param name="xmlNode">XML node containing world configuration data.</param>
        public void ReadFromXml(XmlNode xmlNode)
        {
            // Products are read first from the same node. Exceptions from this call are not caught
            // here, unlike those for the individual settings below.
            ProductsManager.ReadData(xmlNode);

            // Each setting has its own try block, so one unreadable element resets only that
            // setting. For example, a file without TransportCost still loads every other value and
            // sets BaseTransportationCosts to 150.
            try
            {
                PriceOfRawMaterial = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_PRICE_FOR_RAW_MATERIAL);
            }
            catch (InvalidXmlConfig)
            {
                PriceOfRawMaterial = DEFAULT_PRICE_FOR_RAW_MATERIAL; // Default price if not specified
            }

            try
            {
                PriceOfEnergy = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_PRICE_FOR_ENERGY);
            }
            catch (InvalidXmlConfig)
            {
                PriceOfEnergy = DEFAULT_PRICE_FOR_ENERGY; // Default price if not specified
            }

            try
            {
                BaseSalary = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_BASE_SALARY);
            }
            catch (InvalidXmlConfig)
            {
                BaseSalary = DEFAULT_BASE_SALARY; // Default base salary if not specified
            }
            try
            {
                HiringCosts = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_HIRING_COSTS);
            }
            catch (InvalidXmlConfig)
            {
                HiringCosts = DEFAULT_HIRING_COSTS; // Default hiring costs if not specified
            }
            try
            {
                // Read as a double, unlike the decimal settings around it.
                Inflation = ConfigurationLibrary.GetSingleDoubleValue(xmlNode, XML_KEY_INFLATION);
            }
            catch (InvalidXmlConfig)
            {
                Inflation = DEFAULT_INFLATION; // Default inflation if not specified
            }
            try
            {
                SubsidiaryInvestment = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_SUBSIDIARY_INVESTMENT_COSTS);
            }
            catch (InvalidXmlConfig)
            {
                SubsidiaryInvestment = DEFAULT_SUBSIDIARY_INVESTEMENT; // Default subsidiary creation costs if not specified
            }
            try
            {
                EngineInvestment = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_ENGINE_INVESTMENT_COSTS);
            }
            catch (InvalidXmlConfig)
            {
                EngineInvestment = DEFAULT_ENGINE_INVESTEMENT; // Default engine creation costs if not specified
            }
            try
            {
                BaseTransportationCosts = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_KEY_BASE_TRANSPORTATION_COSTS);
            }
            catch (InvalidXmlConfig)
            {
                BaseTransportationCosts = DEFAULT_BASE_TRANSPORTATION_COSTS; // Default transportation costs if not specified
            }

            //Read timer data
            TimerData.ReadFromXml(xmlNode);
        }


        /// <summary>
        /// Writes the current world data to an XML file.
        /// </summary>
        /// <param name="xmlFileWriter">XML writer to write the world data to.</param>
        public void WriteToXml(XmlWriter xmlFileWriter)
        {
            // This write order (products, settings, timer element) is the layout ReadFromXml
            // expects inside the world node.
            Logger.WriteLog(ILogger.LoggingLevel.Debug, $"Writing {ProductsManager.Count} products to file.");
            ProductsManager.WriteData(xmlFileWriter);

            // Write production costs
            xmlFileWriter.WriteElementString(XML_KEY_PRICE_FOR_RAW_MATERIAL, PriceOfRawMaterial.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_PRICE_FOR_ENERGY, PriceOfEnergy.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_BASE_SALARY, BaseSalary.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_HIRING_COSTS, HiringCosts.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_INFLATION, Inflation.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_SUBSIDIARY_INVESTMENT_COSTS, SubsidiaryInvestment.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_ENGINE_INVESTMENT_COSTS, EngineInvestment.ToString());
            xmlFileWriter.WriteElementString(XML_KEY_BASE_TRANSPORTATION_COSTS, BaseTransportationCosts.ToString());

            //Write timer data
            TimerData.WriteToXml(xmlFileWriter);

        }
    }
}
