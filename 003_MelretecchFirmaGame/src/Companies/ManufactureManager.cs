/*
 * Owns the company's list of manufacture items, one per product, and builds it from a product
 * catalogue, saved XML or gRPC messages. Construction and ReadData both clear the list before
 * refilling it, so its contents come from a single source. Other company code reaches the items
 * through ManufactureItems, the indexer or a lookup by product name. PrepareForUI passes on to
 * every item.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Melretec.ch.Firma.Game.Worlds;

using Google.Protobuf.Collections;
using Melretec.ch.Firma.gRPCContract.Proto;
using System.Linq;
using Melretec.ch.Firma.Game.Exceptions;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ManufactureManager
  {
    private const string XML_MANUFACTURE_NODE_NAME = "Manufacture";

    #region Construction --------------------------------------------------------
    /// <summary>
    /// Starts with one item per product the manager knows, each with no planned or finished units.
    /// </summary>
    public ManufactureManager(ProductTypeManager productsManager)
    {
      ProductsManager = productsManager;
      FillManufactureItemListWithProducts();
    }

/// <summary>
/// Rebuilds items from the messages; each product name must resolve through productsManager.
/// </summary>
public ManufactureManager(RepeatedField<GrpcManufactureItem> grpcManufactureItems, ProductTypeManager productsManager)
    {
      ProductsManager = productsManager;
      FillManufactureItemListWithGrpcItems(grpcManufactureItems);
    }
    #endregion Construction -----------------------------------------------------

    #region Properties ----------------------------------------------------------
    public List<ManufactureItem> ManufactureItems { get; } = [];

    /// <summary>
    /// Used to resolve product names when items are read from XML or gRPC.
    /// </summary>
    private ProductTypeManager ProductsManager { get; set; }

    public int Count { get => ManufactureItems.Count; }

    public ManufactureItem this[int index]
    {
      get
      {
        if (index < 0 || index >= ManufactureItems.Count)
        {
          throw new IndexOutOfRangeException($"Index {index} is out of range for manufacture items collection.");
        }

        return ManufactureItems[index];
      }
    }

    #endregion Properties -------------------------------------------------------

    #region public methods ------------------------------------------------------
    /// <summary>
    /// Replaces the current items. When no Manufacture element exists, the items are made from
    /// ProductTypeManager.CreateDefaultProducts rather than from ProductsManager.
    /// </summary>
    public void ReadData(XmlNode rootNode)
    {
      ManufactureItems.Clear();
      XmlNode? manufactureItemNodes = rootNode.SelectSingleNode(XML_MANUFACTURE_NODE_NAME);
      if (manufactureItemNodes == null)
      {
        CreateDefaultManufactureItems();
        return;
      }

      foreach (XmlNode currItemNode in manufactureItemNodes)
      {
        ManufactureItem item = ManufactureItem.ReadData(currItemNode, ProductsManager);
        ManufactureItems.Add(item);
      }
    }
    public void WriteData(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(XML_MANUFACTURE_NODE_NAME);

      foreach (ManufactureItem currentItem in ManufactureItems)
      {
        currentItem.WriteData(xmlWriter);
      }

      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Matches the name exactly and returns the first match. If none is found it throws
    /// GameDataNotFound rather than returning null.
    /// </summary>
    public ManufactureItem GetManufactureItemByProductName(string productName)
    {
      return ManufactureItems.FirstOrDefault(mi => mi.Product.Name == productName) ?? throw new GameDataNotFound("Manufacture item for product '" + productName + "' not found.");
    }

    /// <summary>
    /// Clears grpcList first, so the message holds exactly the current items.
    /// </summary>
    public void CopyToGrpcList(RepeatedField<GrpcManufactureItem> grpcList)
    {
      grpcList.Clear();
      foreach (ManufactureItem currentItem in ManufactureItems)
      {
        GrpcManufactureItem grpcItem = currentItem.ToGrpcManufactureItem();
        grpcList.Add(grpcItem);
      }
    }

    /// <summary>
    /// Call it after the counters change so that each item's text matches its PlannedProduction.
    /// </summary>
    public void PrepareForUI()
    {
      foreach(ManufactureItem currentItem in ManufactureItems)
      {
        currentItem.PrepareForUI();
      }
    }
    #endregion public methods ---------------------------------------------------

    #region Private methods -----------------------------------------------------
    private void CreateDefaultManufactureItems()
    {
      List<ProductType> defaultProducts = ProductTypeManager.CreateDefaultProducts();
      FillManufactureItemListWithProducts(defaultProducts);
    }
    private void FillManufactureItemListWithProducts()
    {
      FillManufactureItemListWithProducts(ProductsManager.Products);
    }

    private void FillManufactureItemListWithProducts(List<ProductType> products)
    {
      ManufactureItems.Clear();
      foreach (ProductType currentProduct in products)
      {
        ManufactureItems.Add(new ManufactureItem(currentProduct));
      }
    }

    private void FillManufactureItemListWithGrpcItems(RepeatedField<GrpcManufactureItem> grpcItemsList)
    {
      ManufactureItems.Clear();
      foreach (GrpcManufactureItem currentItem in grpcItemsList)
      {
        ManufactureItems.Add(new ManufactureItem(currentItem, ProductsManager));
      }
    }
    #endregion Private methods --------------------------------------------------
  }
}
