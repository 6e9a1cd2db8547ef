/*
 * Models a company's branch in one region, holding its marketing costs and one ProductInSubsidiary
 * entry per product type, each with planned, in-transit and stocked quantities. Instances are
 * built from a region alone, from gRPC data or from XML, and can be written back to XML or gRPC.
 * Goods move in two steps. PrepareOneManufactureItemForTransport moves one planned unit into the
 * newest in-transit slot. ExecuteDelivery then charges shipping on everything in transit and adds
 * what the pipeline releases to stock.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;
using Melretec.ch.Firma.BaseLibrary.Configuration;

namespace Melretec.ch.Firma.Game.Companies {
    public class CompanySubsidiary {
        public const string XML_SUBSIDIARIES_ROOT_KEY = "Subsidiaries";
        private const string XML_SUBSIDIARY_ROOT_KEY = "Subsidiary";
        private const string XML_MARKETING_COST_KEY = "MarketingCosts";
        private const string XML_REGION_NAME = "RegionName";
        public List<ProductInSubsidiary> Products { get; set; } = new();

        /// <summary>
        /// The subsidiary has no products and zero marketing costs until AddProducts is called.
        /// </summary>
        public CompanySubsidiary(Region region) {
            Location = region;
        }

        public CompanySubsidiary(IWorld world, GrpcSubsidiary grpcData) {
            Location = world.RegionsManager.GetRegionByName(grpcData.RegionName);
            MarketingCosts = (decimal)grpcData.MarketingCosts;
            foreach (GrpcProductInSubsidiary grpcProduct in grpcData.ProductsInSubsidiary) {
                Products.Add(new ProductInSubsidiary(grpcProduct, world));
            }
        }

        /// <summary>
        /// This accepts either the Subsidiary element itself or a node containing one. Location
        /// must be set before products are read, because they are read with Location.World.
        /// </summary>
        public CompanySubsidiary(RegionManager regionManager, XmlNode xmlRootNode) {
            XmlNode myRootNode = xmlRootNode;
            if (myRootNode.Name != XML_SUBSIDIARY_ROOT_KEY) {
                myRootNode = xmlRootNode.SelectSingleNode(XML_SUBSIDIARY_ROOT_KEY) ??
                             throw new InvalidXmlConfig("Root for subsidiary not found.");
            }

            MarketingCosts = myRootNode.GetSingleDecimalValue(XML_MARKETING_COST_KEY);
            string regionName = myRootNode.GetSingleStringValue(XML_REGION_NAME);
            Location = regionManager.GetRegionByName(regionName);
            ReadProductsFromXml(myRootNode);
        }

        public Region Location { get; private set; }
        public decimal MarketingCosts { get; set; }

        public void WriteToXml(XmlWriter xmlWriter) {
            xmlWriter.WriteStartElement(XML_SUBSIDIARY_ROOT_KEY);
            xmlWriter.WriteElementString(XML_REGION_NAME, Location.Name);
            xmlWriter.WriteElementString(XML_MARKETING_COST_KEY, MarketingCosts.ToString());
            foreach (ProductInSubsidiary product in Products) {
                product.WriteToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// This replaces the product list rather than adding to it.
        /// </summary>
        public void ReadProductsFromXml(XmlNode xmlSubsidiaryNode) {
            Products.Clear();

            foreach (XmlNode productNode in xmlSubsidiaryNode.SelectNodes(ProductInSubsidiary.XML_ROOT_KEY) ??
                         throw new InvalidXmlConfig("Root for products in subsidiary not found.")) {
                Products.Add(ProductInSubsidiary.ReadFromXml(productNode, Location.World));
            }
        }

        public GrpcSubsidiary ToGrpc() {
            GrpcSubsidiary result = new() { RegionName = Location.Name, MarketingCosts = MarketingCosts };
            foreach (ProductInSubsidiary product in Products) {
                result.ProductsInSubsidiary.Add(product.ToGrpc());
            }

            return result;
        }

        /// <summary>
        /// This clears the existing products, including their stock, and creates one entry per
        /// current product type, all with the same distance.
        /// </summary>
        public void AddProducts(uint distance) {
            Products.Clear();
            foreach (ProductType productType in Location.World.Data.ProductsManager.Products) {
                Products.Add(new ProductInSubsidiary(productType, distance));
            }
        }

        public bool PrepareOneManufactureItemForTransport(string manufactureItemName) {
            ProductInSubsidiary product = GetProductInSubsidiaryByProductName(manufactureItemName);
            // When nothing is planned, this returns false and changes nothing. Otherwise one unit
            // moves from the plan into the newest transit slot.
            if (product.PlannedDelivery < 1)
                return false;
            product.OnTheWay.NewestValue++;
            product.PlannedDelivery--;
            return true;
        }

        public double ExecuteDelivery() {
            double shippingCosts = 0;
            // Shipping is charged on all units still in transit, not only on those arriving, so 12
            // units at factor 0.5 add 6.0. The push then moves the released units into stock.
            foreach (ProductInSubsidiary product in Products) {
                // calculate shipping costs for each product type
                shippingCosts += product.OnTheWay.GetSum() * product.ProductTypeData.TransportCostFactor;

                // deliver the products
                uint count = product.OnTheWay.PushAndGetOldest();
                product.OnStock += count;
            }

            return shippingCosts;
        }

        /// <summary>
        /// The name must match exactly, including case, and InconsistentGameData is thrown when no
        /// product matches.
        /// </summary>
        public ProductInSubsidiary GetProductInSubsidiaryByProductName(string productName) {
            foreach (ProductInSubsidiary product in Products) {
                if (product.ProductTypeData.Name == productName) {
                    return product;
                }
            }

            throw new InconsistentGameData("No product with name '" + productName + "' found in subsidiary.");
        }
    }
}
