/*
 * Keeps the list of a company's manufacturing engines, built empty, from gRPC data or from XML,
 * and copies it back to gRPC or XML. Engines delivered by the company's pipeline are added as new
 * default engines through AddSeveralEngines.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;
using Google.Protobuf.Collections;

namespace Melretec.ch.Firma.Game.Companies;

public class EngineManager
{
    public List<ManufacturingEngine> Engines { get; set; } = new();
    /// <summary>
    /// Reading and writing use the same element name, so changing it would stop existing saves from
    /// loading their engines.
    /// </summary>
    private const string XML_ENGINES_NODE_NAME = "ManufaturingEngines";
    public EngineManager()
    {
    }

    public EngineManager(RepeatedField<GrpcManufacturingEngine> engines) {
        foreach (GrpcManufacturingEngine engine in engines) {
            AddEngine(new ManufacturingEngine(engine));
        }
    }

    public uint Count => (uint)Engines.Count;

    public ManufacturingEngine this[int index]
    {
        get
        {
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException($"Index {index} is out of range for Companies collection.");
            return Engines[index];
        }
    }

    /// <summary>
    /// This appends to the given list without clearing it first.
    /// </summary>
    public void CopyToGrpcList(RepeatedField<GrpcManufacturingEngine> grpcList) {
        foreach (ManufacturingEngine engine in Engines) {
            grpcList.Add(engine.ToGrpc());
        }
    }

    /// <summary>
    /// Passing zero adds nothing.
    /// </summary>
    public void AddSeveralEngines(uint numberOfEngines) {
        for (uint i = 0; i < numberOfEngines; i++) {
            AddEngine(new ManufacturingEngine());
        }
    }

    public void AddEngine(ManufacturingEngine engine) {
        Engines.Add(engine);
    }

    /// <summary>
    /// The list is cleared first, so a missing element leaves the company with no engines. Each
    /// child node becomes one engine.
    /// </summary>
    public void ReadData(XmlNode rootNode)
    {
        Engines.Clear();
        XmlNode? myRootNode = rootNode.SelectSingleNode(XML_ENGINES_NODE_NAME);
        if (myRootNode == null)
            return;

        foreach (XmlNode xmlNode in myRootNode) {
            ManufacturingEngine item = new();
            item.ReadData(xmlNode);
            Engines.Add(item);
        }
    }

    public void WriteData(XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement(XML_ENGINES_NODE_NAME);
        foreach (ManufacturingEngine engine in Engines) {
            engine.WriteData(xmlWriter);
        }
        xmlWriter.WriteEndElement();
    }
}
