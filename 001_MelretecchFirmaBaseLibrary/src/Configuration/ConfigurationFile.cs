/*
 * Wraps one XML configuration file in a directory. ReadFromFile parses the file on disk into
 * XmlDokument. Derived classes write new content through FileWriter into the in-memory FileContent
 * stream, and WriteToFile copies that stream to the file. RootNode and SelectBaseSettingsNode give
 * access to the parsed document. InitializeWriter swaps in a fresh stream and writer, so content
 * written before that call is not part of the next WriteToFile; Dispose closes both writer and
 * stream.
 */
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Melretec.ch.Firma.BaseLibrary.Configuration;

public abstract class ConfigurationFile : IDisposable
{
    protected MemoryStream FileContent { get; private set; } = new MemoryStream();
    public XmlDocument XmlDokument { get; private set; } = new XmlDocument();

    public ConfigurationFile(string directoryName, string fileName)
    {
        ConfigurationDirectory = directoryName;
        FileName = fileName;
        var xmlWriterSettings = new XmlWriterSettings
        {
            Indent = true,
            Encoding = Encoding.Default
        };
        // The writer writes into FileContent; WriteToFile flushes it before copying.
        FileWriter = XmlWriter.Create(FileContent, xmlWriterSettings);
    }
    public string ConfigurationDirectory { get; private set; }
    public string FileName { get; private set; }
    public XmlWriter FileWriter { get; private set; }
    public string FilePath { get { return Path.Combine(ConfigurationDirectory, FileName); } }
    public bool FileExists { get { return File.Exists(FilePath); } }
    public XmlNode RootNode
    {
        get
        {
            if (XmlDokument.DocumentElement == null) throw new InvalidXmlConfig("Config file has no root node.");
            return XmlDokument.DocumentElement;
        }
    }

    public void ReadFromFile()
    {
        // Throws FileNotFoundException before opening anything if FilePath is missing; on success
        // the parsed content replaces whatever XmlDokument held before.
        if (!FileExists) throw new FileNotFoundException($"File \"{FilePath}\" not found");
        using var reader = CreateXmlReader();
        XmlDokument.Load(reader);
    }
    /// <summary>
    /// FileMode.Create replaces any existing file, so after this call the file holds exactly the
    /// bytes in FileContent.
    /// </summary>
    public void WriteToFile()
    {
        using FileStream fileStream = new(FilePath, FileMode.Create, FileAccess.Write);
        FileWriter.Flush();
        FileContent.WriteTo(fileStream);
        fileStream.Close();
    }

    /// <summary>
    /// The path "/" + nodeName is absolute, so it matches only the document element and only when
    /// its name equals nodeName. Zero matches throw InvalidXmlConfig, and a document with no root
    /// throws NullReferenceException instead.
    /// </summary>
    public XmlNode? SelectBaseSettingsNode(string nodeName)
    {
        if (XmlDokument.DocumentElement != null)
        {
            var node = XmlDokument.DocumentElement.SelectNodes("/" + nodeName) ?? throw new InvalidXmlConfig($"Base Node \"{nodeName}\" not defined.");
            if (node.Count != 1) throw new InvalidXmlConfig($"Base Node \"{nodeName}\" not found.");
            if (node.Count == 1) return node[0] ?? throw new InvalidXmlConfig($"Base Node \"{nodeName}\" is not valid.");
        }

        throw new NullReferenceException("xmlDocument.DocumentElement is null");
    }

    public void CloseAll()
    {
        FileWriter.Close();
        FileContent.Close();
        FileWriter.Dispose();
        FileContent.Dispose();
    }

    public void Dispose()
    {
        CloseAll();
        GC.SuppressFinalize(this);
    }

    protected XmlWriter InitializeWriter()
    {
        // A new stream replaces FileContent, and FileWriter becomes the writer that feeds it.
        FileContent = new MemoryStream();
        var xmlWriterSettings = new XmlWriterSettings
        {
            Indent = true,
            Encoding = Encoding.Default
        };
        FileWriter = XmlWriter.Create(FileContent, xmlWriterSettings);
        return FileWriter;
    }
    private XmlReader CreateXmlReader()
    {
        // Codepage 1252, damit ISO8859 mit normalem ANSI funktioniert
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // The parser context hands the reader this codepage as its encoding; the provider
        // registered just above makes it available to Encoding.GetEncoding.
        var context = new XmlParserContext(null, null, null, XmlSpace.None)
        {
            Encoding = Encoding.GetEncoding(1252)
        };
        return XmlReader.Create(FilePath, null, context);
    }
}
