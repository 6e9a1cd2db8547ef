/*
 * Keeps one product's stock, price, in-transit pipeline and planned delivery inside a subsidiary,
 * and converts this state to and from XML and a gRPC message. The product is held as an object but
 * stored only by its name, so both the gRPC constructor and ReadFromXml resolve it again through
 * the world's ProductsManager. The in-transit pipeline is stored as its string form and rebuilt
 * from that string by PipelineUint's string constructor. WriteToXml and ToGrpc both read
 * ProductTypeData.Name, so they need a product to be set.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using System.Xml;

namespace Melretec.ch.Firma.Game.Companies
{
    public class ProductInSubsidiary
    {
        public const string XML_ROOT_KEY = "ProductInSubsidiary";
        private const string XML_PRODUCT_NAME_KEY = "ProductName";
        private const string XML_ON_THE_WAY_KEY = "OnTheWay";
        private const string XML_PRICE_KEY = "Price";
        private const string XML_ON_STOCK_KEY = "OnStock";
        private const string XML_PLANNED_DELIVERY_KEY = "PlannedDelivery";
        #region Constructor
        public ProductInSubsidiary(ProductType product, uint durationInDays)
        {
            ProductTypeData = product;
            OnTheWay = new PipelineUint(durationInDays);
        }
        public ProductInSubsidiary(ProductType product, PipelineUint onTheWay)
        {
            ProductTypeData = product;
            OnTheWay = onTheWay;
        }
        public ProductInSubsidiary(gRPCContract.Proto.GrpcProductInSubsidiary grpcData, IWorld world)
        {
            // The gRPC message carries only the product name, so the shared product object is
            // looked up again here.
            ProductTypeData = world.Data.ProductsManager.GetProductByName(grpcData.ProductName);
            OnStock = grpcData.OnStock;
            Price = (decimal)grpcData.Price;
            OnTheWay = new PipelineUint(grpcData.OnTheWay);
            PlannedDelivery = grpcData.PlannedDelivery;
        }
        #endregion
        public ProductType ProductTypeData { get; set; }
        public uint OnStock { get; set; }
        public decimal Price { get; set; }
        public BaseLibrary.PipelineUint OnTheWay { get; set; }
        public uint PlannedDelivery { get; set; }

        public override string ToString()
        {
            return $"Product '{ProductTypeData.Name}' in subsidiary (on stock: {OnStock})";
        }
        public void WriteToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(XML_ROOT_KEY);
            xmlWriter.WriteElementString(XML_PRODUCT_NAME_KEY, ProductTypeData.Name);
            // The pipeline is written as its ToString text, and ReadFromXml hands that text back
            // to PipelineUint, so the two forms have to stay matched.
            xmlWriter.WriteElementString(XML_ON_THE_WAY_KEY, OnTheWay.ToString());
            // Price and the counts are written with plain ToString, so the text follows the
            // formatting culture at write time.
            xmlWriter.WriteElementString(XML_PRICE_KEY, Price.ToString());
            xmlWriter.WriteElementString(XML_ON_STOCK_KEY, OnStock.ToString());
            xmlWriter.WriteElementString(XML_PLANNED_DELIVERY_KEY, PlannedDelivery.ToString());
            xmlWriter.WriteEndElement();
        }
        public static ProductInSubsidiary ReadFromXml(XmlNode xmlProductNode, World world)
        {
            string productname = ConfigurationLibrary.GetSingleStringValue(xmlProductNode, XML_PRODUCT_NAME_KEY);
            ProductType product = world.Data.ProductsManager.GetProductByName(productname);
            // Product name and pipeline are read without a fallback, unlike PlannedDelivery below.
            PipelineUint onTheWay = new PipelineUint(ConfigurationLibrary.GetSingleStringValue(xmlProductNode, XML_ON_THE_WAY_KEY));
            // PlannedDelivery is optional in saved XML: if reading the element raises
            // InvalidXmlConfig, the value stays 0 and loading goes on.
            uint plannedDelivery = 0;
            try
            {
                plannedDelivery = ConfigurationLibrary.GetSingleUintValue(xmlProductNode, XML_PLANNED_DELIVERY_KEY);
            }
            catch(InvalidXmlConfig)
            {
                //ignore
            }
            // Price and OnStock are read inside the initializer, so a failure in either of them
            // stops the whole load.
            return new ProductInSubsidiary(product, onTheWay)
            {
                Price = ConfigurationLibrary.GetSingleDecimalValue(xmlProductNode, XML_PRICE_KEY),
                OnStock = ConfigurationLibrary.GetSingleUintValue(xmlProductNode, XML_ON_STOCK_KEY),
                PlannedDelivery = plannedDelivery
            };
        }
        /// <summary>
        /// Mirrors the gRPC constructor: the same five values, with the product sent by name and
        /// the pipeline as its string.
        /// </summary>
        public gRPCContract.Proto.GrpcProductInSubsidiary ToGrpc() => new gRPCContract.Proto.GrpcProductInSubsidiary()
        {
            OnStock = OnStock,
            Price = Price,
            OnTheWay= OnTheWay.ToString(),
            ProductName = ProductTypeData.Name,
            PlannedDelivery = PlannedDelivery
        };
    }
}
