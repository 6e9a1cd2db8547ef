/*
 * Holds whether logging is on and its minimum level, read from and written to a "LoggingSystem"
 * element with "Enabled" and "Level" children. When reading, a missing element or key or an
 * unknown level name stops the read and is reported on the console, leaving any value not yet read
 * unchanged.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using System;
using System.Xml;

namespace Melretec.ch.Firma.BaseLibrary.Loggers;

public class LoggerSettings
{
    private const string XML_NODE_NAME = "LoggingSystem";
    private const string XML_KEY_ENABLED = "Enabled";
    private const string XML_KEY_LOGGING_LEVEL = "Level";
    public bool LoggingIsEnabled { get; set; } = true;
    public ILogger.LoggingLevel LoggingLevel { get; set; } = ILogger.LoggingLevel.Info;
    public void ReadSettingsFromXml(XmlNode rootNode)
    {
        // Enabled is assigned before the level is parsed, so an unknown level still leaves a newly
        // read Enabled value in place; malformed Enabled text throws FormatException, which is not
        // caught here.
        try
        {
            XmlNode myLoggerNode = rootNode.SelectSingleNode(XML_NODE_NAME) ?? throw new InvalidXmlConfig($"LoggerSettings-Read: Node \"{XML_NODE_NAME}\" not found.");
            LoggingIsEnabled = ConfigurationLibrary.GetSingleBoolValue(myLoggerNode, XML_KEY_ENABLED);
            ReadLoggingLevel(myLoggerNode);
        }
        catch (InvalidXmlConfig e)
        {
            Console.WriteLine("LoggerSettings-Read: Cannot read settings. Exception=\"" + e.Message + "\"");
        }
    }

    /// <summary>
    /// Writes the enum name and "True" or "False", the forms ConvertStringToInfoLevel and
    /// Convert.ToBoolean accept, so the output reads back unchanged.
    /// </summary>
    public void WriteSettingsToXml(XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement(XML_NODE_NAME);
        xmlWriter.WriteElementString(XML_KEY_LOGGING_LEVEL, LoggingLevel.ToString());
        xmlWriter.WriteElementString(XML_KEY_ENABLED, LoggingIsEnabled.ToString());
        xmlWriter.WriteEndElement();
    }

    private void ReadLoggingLevel(XmlNode xmlNode)
    {
        string strLevelName = ConfigurationLibrary.GetSingleStringValue(xmlNode, XML_KEY_LOGGING_LEVEL);
        LoggingLevel = ConvertStringToInfoLevel(strLevelName);
    }

    /// <summary>
    /// Matching is case-sensitive, so "debug" is rejected.
    /// </summary>
    private static ILogger.LoggingLevel ConvertStringToInfoLevel(string levelName)
    {
        switch (levelName)
        {
            case "Debug": return ILogger.LoggingLevel.Debug;
            case "Info": return ILogger.LoggingLevel.Info;
            case "Warning": return ILogger.LoggingLevel.Warning;
            case "Error": return ILogger.LoggingLevel.Error;
            case "Critical": return ILogger.LoggingLevel.Critical;
        }
        throw new InvalidXmlConfig("LoggerSettings-Read: Unknown logging level \"" + levelName + "\".");
    }
}
