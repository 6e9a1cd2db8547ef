/*
 * Records when a manufacturing engine was acquired and derives its efficiency from that age. The
 * date is saved to XML and sent over gRPC.
 */
using System;
using System.Xml;

using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ManufacturingEngine
  {
    #region private constants ---------------------------------------------------
    private const string XML_ENGINE_NODE = "Engine";
    private const string XML_KEY_DATE = "AcquisitionDate";
    /// <summary>
    /// Age above which GetEfficiency returns 0.
    /// </summary>
    private const uint MAX_AGE_IN_MONTH = 60; // 5 years
    /// <summary>
    /// Age below which GetEfficiency returns full efficiency.
    /// </summary>
    private const uint PERFECT_MONTHS = 24; // 2 years
    #endregion private constants ------------------------------------------------

    #region Construction --------------------------------------------------------
    /// <summary>
    /// A new engine is dated at the current time in UTC.
    /// </summary>
    public ManufacturingEngine()
    {
      AcquisitionDate = DateTime.Now.ToUniversalTime();
    }

    public ManufacturingEngine(GrpcManufacturingEngine engine)
    {
      AcquisitionDate = engine.BuyDate.ToDateTime();
    }
    #endregion Construction -----------------------------------------------------

    #region Public properties ---------------------------------------------------
    public DateTime  AcquisitionDate { get; private set; }
    #endregion Public properties ------------------------------------------------

    #region Public methods ------------------------------------------------------
    /// <summary>
    /// Age is whole days divided by 30, rounded down. Below 24 months efficiency is 1.0, above 60
    /// it is 0.0, and in between it falls linearly over the 36 months from 24 to 60. Example: 42
    /// months give (36 - 18) / 36 = 0.5, and exactly 60 months give 0.0.
    /// </summary>
    public double  GetEfficiency(DateTime today)
    {
      UInt32 months = (uint)(today - AcquisitionDate).TotalDays / 30;
      if (months < PERFECT_MONTHS)
      {
        return 1.0;
      }

      if (months > MAX_AGE_IN_MONTH)
      {
        return 0.0;
      }

      double totalMonthsAfterPerfect = 36;
      return (totalMonthsAfterPerfect - (months - PERFECT_MONTHS)) / totalMonthsAfterPerfect;
    }

    /// <summary>
    /// Reads only the AcquisitionDate element, the one WriteData writes inside Engine.
    /// </summary>
    public void ReadData(XmlNode rootNode)
    {
      AcquisitionDate = ConfigurationLibrary.GetSingleUtcDateTimeValue(rootNode, XML_KEY_DATE);
    }
    public void WriteData(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(XML_ENGINE_NODE);
      xmlWriter.WriteElementString(XML_KEY_DATE, AcquisitionDate.ToIso());
      xmlWriter.WriteEndElement();
    }

    public GrpcManufacturingEngine ToGrpc()
    {
      return new GrpcManufacturingEngine
      {
        BuyDate = new GrpcDateTime(AcquisitionDate)
      };
    }
    #endregion Public methods ---------------------------------------------------
  }
}
