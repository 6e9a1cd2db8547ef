/*
 * Holds the regions of the world with their distances to one another, and reads and writes them as
 * a "Regions" element inside an XML document owned by the caller. Each region is built from a
 * GrpcRegion together with the manager's directory and world. Unlike the product list, a document
 * without that element yields the default regions. Nothing here takes a lock.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// The regions of the world; they are kept in the world's XML under a "Regions" node.
    /// </summary>
    public class RegionManager
    {
        private const string XML_NODE_NAME = "Regions";
        private const string XML_REGION_NODE_NAME = "Region";
        private const string XML_KEY_NAME = "Name";
        private const string XML_DISTANCE_NODE_NAME = "Distance";
        private const string XML_KEY_TO = "To";
        private const string XML_KEY_KILOMETERS = "Kilometers";

        /// <summary>
        /// Default regions with their road distances in kilometers.
        /// </summary>
        private static readonly (string From, string To, uint Kilometers)[] DEFAULT_DISTANCES =
        [
            ("Zürich", "Bern", 125), ("Zürich", "Basel", 87), ("Zürich", "Genf", 278),
            ("Bern", "Basel", 100), ("Bern", "Genf", 160), ("Basel", "Genf", 250)
        ];

        public RegionManager(string directory, World world)
        {
            Directory = directory;
            World = world;
        }

        public List<Region> Regions { get; } = [];
        public string Directory { get; }
        public World World { get; }

        /// <summary>
        /// There is no duplicate check; Exists and GetRegionByName find the first region with a
        /// given name.
        /// </summary>
        public void AddRegion(Region region)
        {
            Regions.Add(region);
        }

        public void ClearRegions()
        {
            Regions.Clear();
        }

        public bool Exists(string regionName)
        {
            return Regions.Any(r => r.Name == regionName);
        }

        public Region GetRegionByName(string regionName)
        {
            return Regions.FirstOrDefault(r => r.Name == regionName) ?? throw new GameDataNotFound($"Region '{regionName}' not found.");
        }

        public void CreateDefaultRegions()
        {
            ClearRegions();
            // Region names are the distinct ends of all pairs in first-seen order: Zürich, Bern,
            // Basel, Genf.
            foreach (string name in DEFAULT_DISTANCES.Select(d => d.From).Concat(DEFAULT_DISTANCES.Select(d => d.To)).Distinct())
            {
                GrpcRegion grpcRegion = new() { Name = name };
                // Each pair is listed only once, so both directions are added here; Bern, for
                // example, gets Zürich 125, Basel 100 and Genf 160.
                foreach (var (from, to, kilometers) in DEFAULT_DISTANCES)
                {
                    if (from == name) grpcRegion.RegionDistances[to] = kilometers;
                    if (to == name) grpcRegion.RegionDistances[from] = kilometers;
                }
                AddRegion(new Region(grpcRegion, Directory, World));
            }
        }

        /// <summary>
        /// Without a regions node the default regions are created.
        /// </summary>
        public void ReadData(XmlNode rootNode)
        {
            if (rootNode.SelectSingleNode(XML_NODE_NAME) is not { } regionsNode)
            {
                CreateDefaultRegions();
                return;
            }
            // Regions are cleared before reading, so an exception partway through leaves only the
            // regions read so far.
            ClearRegions();
            foreach (XmlNode regionNode in regionsNode)
            {
                GrpcRegion grpcRegion = new() { Name = regionNode.GetSingleStringValue(XML_KEY_NAME) };
                // Only child elements named Distance count; a repeated To overwrites the earlier
                // kilometers.
                foreach (XmlNode distanceNode in regionNode.SelectNodes(XML_DISTANCE_NODE_NAME)!)
                {
                    grpcRegion.RegionDistances[distanceNode.GetSingleStringValue(XML_KEY_TO)] = distanceNode.GetSingleUintValue(XML_KEY_KILOMETERS);
                }
                AddRegion(new Region(grpcRegion, Directory, World));
            }
        }

        /// <summary>
        /// Writes only the regions element; the caller must already have started the document and
        /// must close it. Each distance from the region's Data map gets its own Distance element,
        /// the layout ReadData reads back.
        /// </summary>
        public void WriteData(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(XML_NODE_NAME);
            foreach (Region region in Regions)
            {
                xmlWriter.WriteStartElement(XML_REGION_NODE_NAME);
                xmlWriter.WriteElementString(XML_KEY_NAME, region.Name);
                foreach (var distance in region.Data.RegionDistances)
                {
                    xmlWriter.WriteStartElement(XML_DISTANCE_NODE_NAME);
                    xmlWriter.WriteElementString(XML_KEY_TO, distance.Key);
                    xmlWriter.WriteElementString(XML_KEY_KILOMETERS, distance.Value.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }
    }
}
