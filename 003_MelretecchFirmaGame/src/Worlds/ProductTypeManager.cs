/*
 * Holds the product types of the world and reads and writes them as a "Products" element inside an
 * XML document owned by the caller. A new manager starts with three default products. ReadData
 * replaces the products only when the document has that element and every entry parses, and
 * WriteData emits the same layout ReadData expects. Lookups go by exact name and throw
 * GameDataNotFound when nothing matches.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// The products of the world; they are kept in the world's XML under a "Products" node.
    /// </summary>
    public class ProductTypeManager
    {
        private const string XML_NODE_NAME = "Products";
        private const string XML_PRODUCT_NODE_NAME = "Product";
        private const string XML_KEY_NAME = "Name";
        private const string XML_KEY_MAN_HOURS = "ManHoursPerUnit";
        private const string XML_KEY_ENGINE_HOURS = "EngineHoursPerUnit";
        private const string XML_KEY_RAW_MATERIAL = "RawMaterialPerUnit";
        private const string XML_KEY_TRANSPORT_COST_FACTOR = "TransportCostFactor";

        public ProductTypeManager()
        {
            Products = CreateDefaultProducts();
        }

        /// <summary>
        /// The given list is kept, not copied, so later changes made by the caller show up here.
        /// </summary>
        public ProductTypeManager(List<ProductType> products)
        {
            Products = products;
        }

        public List<ProductType> Products { get; set; }
        public int Count => Products.Count;

        public static List<ProductType> CreateDefaultProducts()
        {
            // Arguments are name, man hours, engine hours, raw material and transport cost factor;
            // for example, the second product takes 4.0 man hours, 2.0 engine hours and 12.0 raw
            // material per unit, with a factor of 0.03. Every call builds new instances.
            return
            [
                CreateProduct("Stuhl", 2.0, 1.0, 5.0, 0.01),
                CreateProduct("Tisch", 4.0, 2.0, 12.0, 0.03),
                CreateProduct("Schrank", 8.0, 3.0, 25.0, 0.05)
            ];
        }

        public ProductType GetProductByName(string productName)
        {
            // The first product whose name equals productName is returned; the match is ordinal
            // and case-sensitive.
            return Products.FirstOrDefault(p => p.Name == productName) ?? throw new GameDataNotFound($"Product '{productName}' not found.");
        }

        /// <summary>
        /// Without a products node the current products stay.
        /// </summary>
        public void ReadData(XmlNode rootNode)
        {
            if (rootNode.SelectSingleNode(XML_NODE_NAME) is not { } productsNode)
            {
                return;
            }
            List<ProductType> products = [];
            // Every child of the products element is read as a product, whatever its element name.
            foreach (XmlNode productNode in productsNode)
            {
                products.Add(CreateProduct(productNode.GetSingleStringValue(XML_KEY_NAME),
                    productNode.GetSingleDoubleValue(XML_KEY_MAN_HOURS),
                    productNode.GetSingleDoubleValue(XML_KEY_ENGINE_HOURS),
                    productNode.GetSingleDoubleValue(XML_KEY_RAW_MATERIAL),
                    productNode.GetSingleDoubleValue(XML_KEY_TRANSPORT_COST_FACTOR)));
            }
            // The list is swapped in only after every entry has been read, so an exception from a
            // missing or bad value leaves the current products in place.
            Products = products;
        }

        /// <summary>
        /// Writes only the products element; the caller must already have started the document and
        /// must close it.
        /// </summary>
        public void WriteData(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(XML_NODE_NAME);
            foreach (ProductType product in Products)
            {
                xmlWriter.WriteStartElement(XML_PRODUCT_NODE_NAME);
                xmlWriter.WriteElementString(XML_KEY_NAME, product.Name);
                xmlWriter.WriteElementString(XML_KEY_MAN_HOURS, product.ManHoursPerUnit.ToString());
                xmlWriter.WriteElementString(XML_KEY_ENGINE_HOURS, product.EngineHoursPerUnit.ToString());
                xmlWriter.WriteElementString(XML_KEY_RAW_MATERIAL, product.RawMaterialPerUnit.ToString());
                xmlWriter.WriteElementString(XML_KEY_TRANSPORT_COST_FACTOR, product.TransportCostFactor.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        private static ProductType CreateProduct(string name, double manHours, double engineHours, double rawMaterial, double transportCostFactor)
        {
            return new ProductType(new GrpcProductType
            {
                Name = name,
                ManHoursPerUnit = manHours,
                EngineHoursPerUnit = engineHours,
                RawMaterialPerUnit = rawMaterial,
                TransportCostFactor = transportCostFactor
            });
        }
    }
}
