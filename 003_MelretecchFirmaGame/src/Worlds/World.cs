using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Companies;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// The game world. In server storage it keeps world data and regions in WorldData.xml, the
    /// accounts and the companies in their own files, and its timer lets the companies run their
    /// days.
    /// </summary>
    public class World : PersistentData, IWorld
    {
        /// <summary>
        /// Client comes first, so that a subclass's auto-property reads Client while the base
        /// constructor runs.
        /// </summary>
        public enum WorldStorage
        {
            Client,
            Server
        }

        public World(string directory, ILogger logger) : base(directory, logger)
        {
            Data = new WorldData(logger);
            Timer = new WorldTimer(logger, Data.TimerData);
            RegionsManager = new RegionManager(directory, this);
            GamersManager = new GamerManager(directory, logger);
            // Created last, since it reads Storage and Timer.
            CompaniesManager = new CompanyManager(directory, this);
        }

        public virtual WorldStorage Storage { get; set; } = WorldStorage.Server;
        public WorldTimer Timer { get; }
        public WorldData Data { get; }
        public RegionManager RegionsManager { get; }
        public GamerManager GamersManager { get; }
        public CompanyManager CompaniesManager { get; }

        /// <summary>
        /// Reads or creates world data and regions, then accounts and companies, and starts the
        /// timer.
        /// </summary>
        public override void Initialize()
        {
            Directory.CreateDirectory(DirectoryPath);
            base.Initialize();
            GamersManager.Initialize();
            CompaniesManager.Initialize();
            Timer.Initialize();
        }

        /// <summary>
        /// Stops the timer first, so no day passes while the data is written.
        /// </summary>
        public void Shutdown()
        {
            Timer.Shutdown();
            WriteData();
            GamersManager.WriteData();
            CompaniesManager.Shutdown();
        }

        #region Persistent Data
        public override bool RepositoryFileExists => WorldDataConfigurationFile.WorldFileExists(DirectoryPath);

        public override void CreateDefaultData()
        {
            Data.CreateDefaultData();
            RegionsManager.CreateDefaultRegions();
        }

        public override void ReadData()
        {
            lock (this)
            {
                using WorldDataConfigurationFile file = new(DirectoryPath);
                file.ReadFromFile();
                XmlNode rootNode = file.SelectBaseSettingsNode(WorldDataConfigurationFile.XML_ROOT_NODE_NAME)!;
                Data.ReadFromXml(rootNode);
                RegionsManager.ReadData(rootNode);
            }
        }

        public override void WriteData()
        {
            lock (this)
            {
                using WorldDataConfigurationFile file = new(DirectoryPath);
                XmlWriter writer = file.XmlWriter;
                writer.WriteStartDocument();
                writer.WriteStartElement(WorldDataConfigurationFile.XML_ROOT_NODE_NAME);
                Data.WriteToXml(writer);
                RegionsManager.WriteData(writer);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
                file.WriteToFile();
            }
        }
        #endregion
    }
}
