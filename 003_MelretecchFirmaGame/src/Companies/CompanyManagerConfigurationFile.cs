/*
 * Names the companies XML file and its root element, and prepares an XML writer as soon as an
 * instance is created, even one used only for reading. CompaniesFileExists checks for the file
 * without creating an instance.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary.Configuration;

namespace Melretec.ch.Firma.Game.Companies {
    public class CompanyManagerConfigurationFile : ConfigurationFile
    {
        public const string XML_FILE_NAME = "CompaniesData.xml";
        public const string XML_ROOT_NODE_NAME = "Companies";
        public XmlWriter XmlWriter { get; private set; }

        public CompanyManagerConfigurationFile(string directoryName) : base(directoryName, XML_FILE_NAME)
        {
            XmlWriter = InitializeWriter();
        }

        public static bool CompaniesFileExists(string path)
        {
            return File.Exists(Path.Combine(path, XML_FILE_NAME));
        }
    }
}
