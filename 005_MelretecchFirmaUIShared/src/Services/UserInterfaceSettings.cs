/*
 * Stores the client's server address, user name, automatic logon flag and logging settings in one
 * XML file. Save writes the current values under lock(this). ReadData fills them from the file and
 * keeps the current value of any entry it cannot read. CreateDefaultData resets all of them.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using System.Xml;

namespace Melretec.ch.Firma.UI.Shared.Services;

/// <summary>
/// The settings of the user interface, kept in UserInterfaceSettings.xml in its directory.
/// </summary>
public class UserInterfaceSettings : PersistentData, IUserInterfaceSettings
{
    public const string XML_FILE_NAME = "UserInterfaceSettings.xml";
    private const string XML_ROOT_NODE_NAME = "UserInterfaceSettings";
    private const string XML_KEY_SERVER_ADDRESS = "ServerAddress";
    private const string XML_KEY_USER_NAME = "UserName";
    private const string XML_KEY_AUTOMATIC_LOGON = "AutomaticLogon";

    /// <summary>
    /// Only binds the file name; it adds nothing to ConfigurationFile.
    /// </summary>
    private sealed class SettingsFile(string directory) : ConfigurationFile(directory, XML_FILE_NAME);

    public UserInterfaceSettings(string directory, ILogger logger) : base(directory, logger)
    {
    }

    public string ServerAddress { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public bool AutomaticLogon { get; set; } = false;
    /// <summary>
    /// Replaced by CreateDefaultData and otherwise filled in place by ReadData.
    /// </summary>
    public LoggerSettings LoggerSettings { get; private set; } = new();

    public override bool RepositoryFileExists => File.Exists(Path.Combine(DirectoryPath, XML_FILE_NAME));

    public void Save()
    {
        lock (this)
        {
            WriteData();
        }
    }

    public override void CreateDefaultData()
    {
        ServerAddress = string.Empty;
        UserName = string.Empty;
        AutomaticLogon = false;
        LoggerSettings = new LoggerSettings();
    }

    /// <summary>
    /// A missing value keeps its default.
    /// </summary>
    public override void ReadData()
    {
        using SettingsFile file = new(DirectoryPath);
        file.ReadFromFile();
        XmlNode root = file.RootNode;
        // Each value has its own try, so one missing entry skips only that value; the getters
        // throw InvalidXmlConfig for an absent element.
        try { ServerAddress = root.GetSingleStringValue(XML_KEY_SERVER_ADDRESS); } catch (InvalidXmlConfig) { }
        try { UserName = root.GetSingleStringValue(XML_KEY_USER_NAME); } catch (InvalidXmlConfig) { }
        try { AutomaticLogon = root.GetSingleBoolValue(XML_KEY_AUTOMATIC_LOGON); } catch (InvalidXmlConfig) { }
        // An unknown logging level here leaves the previous level in place.
        LoggerSettings.ReadSettingsFromXml(root);
    }

    public override void WriteData()
    {
        // The directory is created first, so the first save into a new location can be written.
        Directory.CreateDirectory(DirectoryPath);
        using SettingsFile file = new(DirectoryPath);
        XmlWriter writer = file.FileWriter;
        writer.WriteStartDocument();
        writer.WriteStartElement(XML_ROOT_NODE_NAME);
        writer.WriteElementString(XML_KEY_SERVER_ADDRESS, ServerAddress);
        writer.WriteElementString(XML_KEY_USER_NAME, UserName);
        // bool.ToString() writes True or False, which GetSingleBoolValue reads back.
        writer.WriteElementString(XML_KEY_AUTOMATIC_LOGON, AutomaticLogon.ToString());
        LoggerSettings.WriteSettingsToXml(writer);
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
        file.WriteToFile();
    }
}
