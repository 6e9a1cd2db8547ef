/*
 * Keeps the list of companies in the game and loads and saves it as one XML file in the manager's
 * directory. Every public member locks on the manager itself. Because C# locks are re-entrant,
 * Shutdown and SetCompanyData can call other locked members on the same thread. With server
 * storage, the manager subscribes to the world timer and advances every company once per game day
 * while holding the lock. ReadData clears the list and builds one Company per child of the file's
 * root node, and WriteData writes each company under a Companies root element.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Companies {
    /// <summary>
    ///   Manager for all companies in the game.<br />
    ///   Stores the companies and the amount for each company.
    /// </summary>
    public class CompanyManager : PersistentData
    {
        /// <summary>
        ///   List of all companies registered in the game.
        /// </summary>
        public List<Company> Companies { get; private set; } = new();
        /// <summary>
        /// This uses the concrete World type, because the constructor reads its Storage and Timer.
        /// </summary>
        public World World { get; }
        public ProductTypeManager ProductsManager => World.Data.ProductsManager;
        /// <summary>
        /// The count is read under the same lock as AddCompany and RemoveCompany, so it reflects
        /// the list at that moment.
        /// </summary>
        public int Count {
            get {
                lock (this) { return Companies.Count; }
            }
        }

        /// <summary>
        /// Reads the list under the lock.
        /// </summary>
        public Company this[int index] {
            get {
                lock (this) {
                    // Negative or too-large indexes throw IndexOutOfRangeException here, instead
                    // of the ArgumentOutOfRangeException that List would raise.
                    if (index < 0 || index >= Companies.Count) {
                        throw new IndexOutOfRangeException(
                            $"Index {index} is out of range for Companies collection.");
                    }
                    return Companies[index];
                }
            }
        }

        /// <summary>
        /// Only a server-side world subscribes to day events; on other storage kinds this manager
        /// never advances companies.
        /// </summary>
        public CompanyManager(string directory, World world) : base(directory, world.Logger)
        {
            World = world;
            if (World.Storage == World.WorldStorage.Server)
            {
                Console.WriteLine($"CompanyManager: Subscribing to OnDayPassed event.");
                World.Timer.OnDayPassed += OnDayPassed;
            }
        }

        #region Management for Companies
        /// <summary>
        /// The lock is held for the whole loop, so no company can be added, removed or saved while
        /// a day is processed. Companies run their daily steps in list order.
        /// </summary>
        private void OnDayPassed(DateTime date)
        {
            Logger.WriteLog(ILogger.LoggingLevel.Debug, $"New day in Company Manager: {date.ToShortDateString()}");
            lock (this)
            {
                foreach (Company company in Companies)
                {
                    company.OnDayPassed(date);
                }
            }
        }
        /// <summary>
        /// Add a company.
        /// </summary>
        /// <param name="company">The company instance</param>
        public void AddCompany(Company company)
        {
            // The duplicate check and the add happen under one lock, so two callers cannot both
            // add the same Id.
            lock (this)
            {
                // check if company already exists
                if (Companies.Any(c => c.Id == company.Id))
                {
                    throw new InvalidOperationException($"Company with id '{company.Id}' already exists.");
                }

                // add company to manager
                Companies.Add(company);
                Logger.WriteLog(ILogger.LoggingLevel.Info, $"Company '{company.Name}' (ID={company.Id}) added.");
            }
        }

        /// <summary>
        /// The stored instance stays in the list and only its Data is replaced. An unknown Id
        /// throws GameDataNotFound from GetCompany.
        /// </summary>
        public void SetCompanyData(Company company)
        {
            lock (this)
            {
                Company existingCompany = GetCompany(company.Id);
                existingCompany.Data = company.Data; // Update company data
            }
        }
        #endregion

        #region Persistent Data

        /// <summary>
        /// This is true only when the companies XML file exists in DirectoryPath.
        /// </summary>
        public override bool RepositoryFileExists
        {
            get
            {
                lock (this) {
                    return CompanyManagerConfigurationFile.CompaniesFileExists(DirectoryPath);
                }
            }
        }

        /// <summary>
        /// Nothing is created here, so without a file the manager starts with an empty list.
        /// </summary>
        public override void CreateDefaultData()
        {
        }

        /// <summary>
        /// Returns a copy, so callers can use it outside the lock.
        /// </summary>
        public List<Company> GetCompanyList()
        {
            lock (this) {
                return Companies.ToList();
            }
        }

        /// <summary>
        /// Read all data from the repository.
        /// </summary>
        public override void ReadData()
        {
            // Cleared first. If reading fails, the error reaches the caller.
            lock (this) {
                Companies.Clear();
                // The file object is disposed when reading ends, even if an exception is thrown.
                using (CompanyManagerConfigurationFile settingsFile = new(DirectoryPath)) {
                    ReadCompaniesData(settingsFile);
                    Logger.WriteLog(ILogger.LoggingLevel.Debug, $"Read {Companies.Count} companies from repository.");
                }
            }
        }

        /// <summary>
        ///   Write all modified data to the repository.
        /// </summary>
        public override void WriteData()
        {
            // Errors are logged with their message and then rethrown, so a failed save reaches the
            // caller.
            lock (this) {
                try {
                    Logger.WriteLog(ILogger.LoggingLevel.Debug, $"Saving {Companies.Count} companies to repository...");
                    using CompanyManagerConfigurationFile settingsFile = new(DirectoryPath);
                    WriteCompanyDataToXml(settingsFile);
                }
                catch (Exception e) {
                    Logger.WriteLog(ILogger.LoggingLevel.Error,
                        "Write world data: Error occurred. Exception=\"" + e.Message + "\"");
                    throw;
                }
            }
        }
        #endregion

        #region Server-Shutdown

        /// <summary>
        /// The save in WriteData re-enters the lock already held by this thread.
        /// </summary>
        public void Shutdown()
        {
            lock (this)
            {
                Logger.WriteLog(ILogger.LoggingLevel.Debug, "Shutting down company manager...");
                WriteData();
            }
        }

        public void ClearCompanies()
        {
            lock (this)
            {
                Companies.Clear();
            } // Clears all companies from the manager
        }
        #endregion

        #region Management for Companies

        /// <summary>
        ///   Get all companies of a user.
        ///   @user UserId
        /// </summary>
        public List<Company> GetCompaniesOfUser(string userId)
        {
            // OwnerName is compared with userId ignoring case under the current culture. The
            // result is a new list, empty when nothing matches.
            lock (this)
            {
                return Companies.Where(c =>
                        c.OwnerName.Equals(userId, StringComparison.CurrentCultureIgnoreCase))
                    .ToList();
            }
        }

        /// <summary>
        ///   Test if a company exists.
        /// </summary>
        public bool Exists(ulong companyId)
        {
            lock (this)
            {
                return Companies.Any(c => c.Id == companyId);
            }
        }

        /// <summary>
        ///   Remove a company.
        /// </summary>
        public void RemoveCompany(ulong companyId)
        {
            lock (this)
            {
                // An unknown Id throws GameDataNotFound instead of being ignored.
                Company
                    company = Companies.FirstOrDefault(c => c.Id == companyId) ??
                              throw new GameDataNotFound($"Company with ID={companyId} does not exist.");
                Companies.Remove(company);
                Logger.WriteLog(ILogger.LoggingLevel.Info, $"Company '{company.Name}' (ID={company.Id}) removed.");
            }
        }

        public Company GetCompany(ulong companyId)
        {
            lock (this)
            {
                Company? company = Companies.FirstOrDefault(c => c.Id == companyId);
                return company ?? throw new GameDataNotFound($"Company with id={companyId} not found.");
            }
        }

        #endregion

        #region XML

        /// <summary>
        /// Exceptions are logged and rethrown, so a damaged file is not taken for a complete list.
        /// </summary>
        private void ReadCompaniesData(CompanyManagerConfigurationFile fileReader)
        {
            // reading settings from file
            try
            {
                fileReader.ReadFromFile();
                foreach (XmlNode node in fileReader.RootNode)
                {
                    // Each child node of the root becomes one company, created with empty strings
                    // and then filled by its own ReadFromXml.
                    Company company = new(string.Empty, string.Empty, string.Empty, World);
                    company.ReadFromXml(node);
                    Companies.Add(company);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(ILogger.LoggingLevel.Error,
                    "Read world data: Cannot read settings. Exception=\"" + e.Message + "\"");
                throw;
            }
        }

        /// <summary>
        /// Close flushes the XmlWriter before WriteToFile is called, so the whole document has been
        /// written by then.
        /// </summary>
        private void WriteCompanyDataToXml(CompanyManagerConfigurationFile fileWriter) {
            XmlWriter writer = fileWriter.XmlWriter;
            writer.WriteStartDocument();
            writer.WriteStartElement(CompanyManagerConfigurationFile.XML_ROOT_NODE_NAME);

            foreach (Company company in Companies) {
                company.WriteToXml(writer);
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            fileWriter.WriteToFile();
        }

        #endregion
    }
}
