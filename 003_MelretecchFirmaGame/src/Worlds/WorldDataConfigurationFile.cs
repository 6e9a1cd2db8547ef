/*
 * Represents the WorldData.xml file in a given directory, opening an XML writer for it at
 * construction. It also offers a static check for whether that file already exists in a directory.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    public class WorldDataConfigurationFile : ConfigurationFile
    {

        public const string XML_FILE_NAME = "WorldData.xml";
        public const string XML_ROOT_NODE_NAME = "World";

        public XmlWriter XmlWriter { get; private set; }

        public WorldDataConfigurationFile(string directoryName) : base(directoryName, XML_FILE_NAME)
        {
            XmlWriter = InitializeWriter();
        }

        /// <summary>
        /// Combines the path with the fixed file name and checks only that the file exists.
        /// </summary>
        public static bool WorldFileExists(string path)
        {
            return System.IO.File.Exists(System.IO.Path.Combine(path, XML_FILE_NAME));
        }
    }
}
