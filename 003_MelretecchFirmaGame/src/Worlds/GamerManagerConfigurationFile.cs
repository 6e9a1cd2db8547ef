/*
 * Binds the gamers XML file name and root element to ConfigurationFile and opens a writer at
 * construction, so every instance is ready for writing as well as reading.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    public class GamerManagerConfigurationFile : ConfigurationFile
    {
        public const string XML_FILE_NAME = "GamersData.xml";
        public const string XML_ROOT_NODE_NAME = "Gamers";
        public XmlWriter XmlWriter { get; private set; }

        public GamerManagerConfigurationFile(string directoryName) : base(directoryName, XML_FILE_NAME)
        {
            XmlWriter = InitializeWriter();
        }

        public static bool GamersFileExists(string path)
        {
            // Checks for the file without opening it.
            return File.Exists(Path.Combine(path, XML_FILE_NAME));
        }
    }
}
