/*
 * Models a player company: its identity (id, name, home region, owner) plus a CompanyData holding
 * stock, pipelines, engines, employees, manufactured items, finances and subsidiaries. A company
 * is either created new with a generated id, rebuilt from a GrpcCompany message, or filled from
 * XML by ReadFromXml on an instance that already exists; ToGrpc and WriteToXml produce the
 * matching outputs. Daily simulation is passed on to CompanyData. A new subsidiary is checked
 * against the world's regions, given products priced by its distance from the home region, stored,
 * and then charged as an investment.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;
using System;
using System.Collections.Generic;

namespace Melretec.ch.Firma.Game.Companies
{
    public class Company
    {

        private const string XML_ROOT_KEY = "Company";
        private const string XML_ID_KEY = "Id";
        private const string XML_NAME_ID_KEY = "Name";
        private const string XML_REGION_ID_KEY = "Region";
        private const string XML_OWNER_ACCOUNT_KEY = "Owner";
        /// <summary>
        /// Used by GetDistanceToRegion when the home region's distance table has no entry for the
        /// target region.
        /// </summary>
        private const uint DEFAULT_DISTANCE = 10; // Default distance in kilometers for subsidiaries


        /// <summary>
        /// Creates a brand-new company with a freshly generated id and a new CompanyData bound to
        /// the given world.
        /// </summary>
        public Company(string name, string region, string owner, IWorld world)
        {
            Id = BaseData.GenerateId();
            Name = name;
            RegionName = region;
            OwnerName = owner;
            Data = new CompanyData(world);
        }

        /// <summary>
        /// Rebuilds a company from its gRPC form. The pipelines are rebuilt from the strings that
        /// ToGrpc writes with ToString. Manufactured items are resolved against the world's product
        /// types, so world.Data.ProductsManager must already hold them.
        /// </summary>
        public Company(GrpcCompany grpcCompany, IWorld world)
        {
            Id = grpcCompany.Id;
            Name = grpcCompany.Name;
            RegionName = grpcCompany.RegionName;
            OwnerName = grpcCompany.OwnerName;

            Data = new CompanyData(world)
            {
                RawMaterial = grpcCompany.RawMaterial,
                RawMaterialPipeline = new(grpcCompany.RawMaterialPipeline),
                EnginePipeline = new (grpcCompany.ManufacturingEnginePipeline),
                EnginesManager = new EngineManager(grpcCompany.ManufacturingEngines),
                ProductionEmployees = new()
                {
                    Number = grpcCompany.ProductionEmployees.Number,
                    SalaryFactor = grpcCompany.ProductionEmployees.SalaryFactor,
                    HirePipeline = new (grpcCompany.ProductionEmployees.HirePipeline),
                    FirePipeline = new (grpcCompany.ProductionEmployees.FirePipeline)
                },
                ManufactureItemsManager = new ManufactureManager(grpcCompany.ManufactureItems,world.Data.ProductsManager),
                Finance = FinanceManager.FromGrpcTransactionList(grpcCompany.FinanceTransactions),
            };

            // Subsidiaries are appended only after the object initializer has finished, because
            // Data.Subsidiaries belongs to the CompanyData instance created there.
            foreach (var subsidiary in grpcCompany.Subsidiaries)
            {
                Data.Subsidiaries.Add(new CompanySubsidiary(world,subsidiary));
            }
        }

        public ulong Id { get; private set; }
        public ILogger Logger
        {
            get
            {
                // Comes from CompanyData, so it is available only once Data has been set.
                return Data.Logger;
            }
        }
        public string Name { get; private set; }
        public string RegionName { get; private set; }

        public string OwnerName { get; private set; }

        public CompanyData Data { get; set; }

        public override string ToString()
        {
            return $"{Name} (Owner: {OwnerName} / Region: {RegionName})";
        }

        public void OnDayPassed(DateTime date)
        {
            Data.OnDayPassed(date);
        }


        /// <summary>
        /// Builds the gRPC message in two steps. Scalar fields and pipeline strings are set in the
        /// initializer. The repeated fields (engines, manufactured items, finance transactions,
        /// subsidiaries) are then filled by appending into the message's own lists.
        /// </summary>
        public GrpcCompany ToGrpc()
        {
            var grpcCompany = new GrpcCompany
            {
                Id = Id,
                Name = Name,
                RegionName = RegionName,
                OwnerName = OwnerName,
                RawMaterial = Data.RawMaterial,
                RawMaterialPipeline = Data.RawMaterialPipeline.ToString(),
                ManufacturingEnginePipeline = Data.EnginePipeline.ToString(),
                ProductionEmployees = new GrpcEmployees
                {
                    SalaryFactor = Data.ProductionEmployees.SalaryFactor,
                    Number = Data.ProductionEmployees.Number,
                    FirePipeline = Data.ProductionEmployees.FirePipeline.ToString(),
                    HirePipeline = Data.ProductionEmployees.HirePipeline.ToString()
                }
            };

            Data.EnginesManager.CopyToGrpcList(grpcCompany.ManufacturingEngines);

            Data.ManufactureItemsManager.CopyToGrpcList(grpcCompany.ManufactureItems);

            Data.Finance.CopyToGrpcList(grpcCompany.FinanceTransactions);

            foreach (var subsidiary in Data.Subsidiaries)
            {
                grpcCompany.Subsidiaries.Add(subsidiary.ToGrpc());
            }

            return grpcCompany;
        }

        /// <summary>
        /// Writes one Company element with the data fields nested after the identity fields, which
        /// is why ReadFromXml hands the same node to Data.ReadFromXml.
        /// </summary>
        public void WriteToXml(System.Xml.XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(XML_ROOT_KEY);
            xmlWriter.WriteElementString(XML_ID_KEY, Id.ToString());
            xmlWriter.WriteElementString(XML_NAME_ID_KEY, Name);
            xmlWriter.WriteElementString(XML_REGION_ID_KEY, RegionName);
            xmlWriter.WriteElementString(XML_OWNER_ACCOUNT_KEY, OwnerName);

            // Write Data
            Data.WriteToXml(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Expects the Company element written by WriteToXml. Data is not created here but filled
        /// in place, so the company must have been constructed first.
        /// </summary>
        public void ReadFromXml(System.Xml.XmlNode xmlNode)
        {
            Id = ConfigurationLibrary.GetSingleUlongValue(xmlNode, XML_ID_KEY);
            Name = ConfigurationLibrary.GetSingleStringValue(xmlNode, XML_NAME_ID_KEY);
            RegionName = ConfigurationLibrary.GetSingleStringValue(xmlNode, XML_REGION_ID_KEY);
            OwnerName = ConfigurationLibrary.GetSingleStringValue(xmlNode, XML_OWNER_ACCOUNT_KEY);

            // Read Data
            Data.ReadFromXml(xmlNode);
        }

        /// <summary>
        /// Throws InconsistentGameData on the first failed check, in this order: empty name, empty
        /// region, empty owner, unknown region, then an owner that is neither the given userId nor
        /// a known gamer. An owner equal to userId passes even if GamersManager does not know it.
        /// </summary>
        public void VerifyCompanyData(World world, string userId)
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new InconsistentGameData("Company name cannot be empty.");
            }
            if (string.IsNullOrEmpty(RegionName))
            {
                throw new InconsistentGameData("Company region cannot be empty.");
            }
            if (string.IsNullOrEmpty(OwnerName))
            {
                throw new InconsistentGameData("Company owner cannot be empty.");
            }
            if (!world.RegionsManager.Exists(RegionName))
            {
                throw new InconsistentGameData($"Firma Region '{RegionName}' existiert nicht.");
            }

            if ((OwnerName != userId) && (!world.GamersManager.Exists(OwnerName)))
            {
                throw new InconsistentGameData($"Company owner '{OwnerName}' does not exist.");
            }
        }

        /// <summary>
        /// Adds a new subsidiary of the company in the given region and books its investment costs.
        /// </summary>
        /// <param name="regionName">Name of the region for the new subsidiary.</param>
        public CompanySubsidiary AddNewSubsidiary(string regionName)
        {
            // Lets CompanyData reject the region before the world's regions are consulted.
            Data.CheckWhetherSubsidiaryAlreadyExists(regionName);
                
            RegionManager regionManager = Data.World.RegionsManager;

            if (!regionManager.Exists(regionName))
            {
                throw new UnexpectedGameOperation($"Region '{regionName}' does not exist.");
            }

            if (CheckWhetherASubsidiaryExistsForRegion(regionName))
            {
                throw new UnexpectedGameOperation($"Company already has a subsidiary in '{regionName}'.");
            }

            // Reached only when the region exists and no current subsidiary's location has this
            // name; the subsidiary is bound to the world's region object.
            CompanySubsidiary subsidiary = new CompanySubsidiary(regionManager.GetRegionByName(regionName));

            // Distance is measured from the company's home region to the target. For example, a
            // target missing from the home region's table gives 10 km, which AddProducts then
            // receives.
            uint transportationDistance = GetDistanceToRegion(regionName);
            subsidiary.AddProducts(transportationDistance);

            Data.Subsidiaries.Add(subsidiary);

            // Investment costs are booked through CompanyData only after the subsidiary has been
            // added to the list.
            Data.AddSubsidiaryInvestementCosts();

            return subsidiary;
        }

        public void SetId(ulong id)
        {
            // Outside tests the id stays as generated or loaded, and any attempt to change it
            // throws InvalidOperationException.
            if (!BaseData.Testing)
            {
                throw new InvalidOperationException("Company ID can onlybe modified in test environment.");
            }
            Id = id;
        }


        /// <summary>
        /// Linear scan comparing each subsidiary's location name with the requested name using
        /// ordinary string equality.
        /// </summary>
        private bool CheckWhetherASubsidiaryExistsForRegion(string regionName)
        {
            foreach (var subsidiary in Data.Subsidiaries)
            {
                if (subsidiary.Location.Name == regionName)
                {
                    return true;
                }
            }
            return false;
        }



        private uint GetDistanceToRegion(string regionName)
        {
            // Looks up the distance table of the company's own home region, not that of the target
            // region.
            var regionDistances = Data.World.RegionsManager.GetRegionByName(RegionName).Data.RegionDistances;

            // A lookup miss is turned into DEFAULT_DISTANCE instead of letting the
            // KeyNotFoundException escape.
            try
            {
                return regionDistances[regionName];
            }
            catch (KeyNotFoundException)
            {
                // Default distance if the region is not found
                return DEFAULT_DISTANCE;
            }
        }
    }
}
