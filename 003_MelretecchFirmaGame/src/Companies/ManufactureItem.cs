/*
 * Holds the production state of one product: units still planned, units finished, the fraction of
 * a started unit and the output of the last run. ManufactureExecutor changes these counters, and
 * ProductDelivererToSubsidiary takes from FinishedProducts. The XML and gRPC methods save and
 * restore all of them, looking the product up by name in a ProductTypeManager.
 */
using System;
using System.Xml;

using Melretec.ch.Firma.Game.Worlds;

using Google.Protobuf.Collections;
using Melretec.ch.Firma.gRPCContract.Proto;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ManufactureItem
  {
    /// <summary>
    /// Used both as the wrapping element name and as the child element that holds the product name.
    /// </summary>
    private const string XML_KEY_NODE_NAME = "ManufactureItem";

    #region String properties ---------------------------------------------------
    /// <summary>
    /// Text form of PlannedProduction for the UI; only PrepareForUI refreshes it.
    /// </summary>
    public string PlannedProductionString { get; set; } = string.Empty;
    #endregion String properties ------------------------------------------------

    #region Construction --------------------------------------------------------
    public ManufactureItem(ProductType product)
    {
      Product = product;
    }
    /// <summary>
    /// The product is resolved by name through productsManager; all counters are taken from the
    /// message.
    /// </summary>
    public ManufactureItem(GrpcManufactureItem grpcManufactureItem, ProductTypeManager productsManager)
    {
      Product = productsManager.GetProductByName(grpcManufactureItem.ProductName);
      PlannedProduction  = grpcManufactureItem.PlannedProduction;
      FinishedProducts   = grpcManufactureItem.FinishedProducts;
      PartiallyFinishedProducts = grpcManufactureItem.PartiallyFinished;
      ManufacturedLastTime = grpcManufactureItem.ManufacturedLastTime;
    }
    #endregion Construction -----------------------------------------------------

    #region Properties ----------------------------------------------------------
    public ProductType  Product               { get; }
    /// <summary>
    /// ManufactureExecutor decreases it as whole units are made, and production of this item stops
    /// at 0.
    /// </summary>
    public uint         PlannedProduction     { get; set; } = 0;
    public uint         FinishedProducts      { get; set; } = 0;
    public string       Name                  { get => Product.Name; }

    /// <summary>
    /// Fraction of one unit already produced; UpdateOrderedProduction stores only the part below
    /// one whole unit.
    /// </summary>
    public double PartiallyFinishedProducts { get; set; } = 0;
    /// <summary>
    /// Units, possibly fractional, made in the last working day's run; ManufactureAnalyzer reads
    /// it.
    /// </summary>
    public double ManufacturedLastTime { get; set; } = 0;
    #endregion Properties -------------------------------------------------------

    #region public methods ------------------------------------------------------
    /// <summary>
    /// Zero becomes an empty string, so an unplanned item shows an empty field instead of 0.
    /// </summary>
    public void PrepareForUI()
    {
      PlannedProductionString = PlannedProduction == 0 ? string.Empty : PlannedProduction.ToString();
    }
    #endregion public methods ---------------------------------------------------

    #region XML private constants -----------------------------------------------
    private const string XML_KEY_PLANNED_PRODUCTION = "PlannedProduction";
    private const string XML_KEY_FINISHED_PRODUCTS  = "FinishedProducts";
    private const string XML_KEY_PARTIALLY_FINISHED_PRODUCTS = "PartiallyFinishedProducts";
    private const string XML_KEY_MANUFACTURED_LAST_TIME = "ManufacturedLastTime";
    #endregion XML private constants --------------------------------------------

    #region XML methods ---------------------------------------------------------
    /// <summary>
    /// Reads the product name from the ManufactureItem child and the counters from their own
    /// elements. ManufacturedLastTime is optional: if reading it throws InvalidXmlConfig, it starts
    /// at 0, so data without that element still loads.
    /// </summary>
    public static ManufactureItem ReadData(XmlNode rootNode, ProductTypeManager productsManager)
    {
      string productName = ConfigurationLibrary.GetSingleStringValue(rootNode, XML_KEY_NODE_NAME);
      ManufactureItem newItem = new(productsManager.GetProductByName(productName))
      {
        PlannedProduction = ConfigurationLibrary.GetSingleUintValue(rootNode, XML_KEY_PLANNED_PRODUCTION),
        FinishedProducts = ConfigurationLibrary.GetSingleUintValue(rootNode, XML_KEY_FINISHED_PRODUCTS),
        PartiallyFinishedProducts = ConfigurationLibrary.GetSingleDoubleValue(rootNode, XML_KEY_PARTIALLY_FINISHED_PRODUCTS)
      };

      try
      {
        newItem.ManufacturedLastTime = ConfigurationLibrary.GetSingleDoubleValue(rootNode, XML_KEY_MANUFACTURED_LAST_TIME);
      }
      catch (InvalidXmlConfig)
      {
        newItem.ManufacturedLastTime = 0;
      }

      return newItem;
    }

    /// <summary>
    /// Writes the element layout ReadData expects, with numbers in their default ToString form.
    /// </summary>
    public void WriteData(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(XML_KEY_NODE_NAME);
      xmlWriter.WriteElementString(XML_KEY_NODE_NAME,                Product.Name);
      xmlWriter.WriteElementString(XML_KEY_PLANNED_PRODUCTION,       PlannedProduction.ToString());
      xmlWriter.WriteElementString(XML_KEY_FINISHED_PRODUCTS,        FinishedProducts.ToString());
      xmlWriter.WriteElementString(XML_KEY_PARTIALLY_FINISHED_PRODUCTS, PartiallyFinishedProducts.ToString());
      xmlWriter.WriteElementString(XML_KEY_MANUFACTURED_LAST_TIME, ManufacturedLastTime.ToString());
      xmlWriter.WriteEndElement();
    }


    /// <summary>
    /// Carries the same fields as WriteData. The product travels by name and is looked up again on
    /// the receiving side by the gRPC constructor.
    /// </summary>
    public GrpcManufactureItem ToGrpcManufactureItem()
    {
      return new GrpcManufactureItem
      {
        ProductName = Product.Name,
        PlannedProduction = PlannedProduction,
        FinishedProducts  = FinishedProducts,
        PartiallyFinished = PartiallyFinishedProducts,
        ManufacturedLastTime = ManufacturedLastTime
      };
    }
    #endregion XML methods ------------------------------------------------------
  }
}
