/*
 * Keeps the player accounts in memory and stores them as one XML file in the manager's directory.
 * Every member takes lock(this), and the server's user-list handler locks the same instance, so
 * the list never changes while it is being enumerated. The lock is reentrant, which lets
 * CreateDefaultData, ReadData and RemoveGamer call the other locked methods. ReadData replaces the
 * list from the file, and WriteData writes it back through GamerManagerConfigurationFile, which
 * only touches the disk in WriteToFile.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;
using System.Xml;

namespace Melretec.ch.Firma.Game.Worlds
{
    /// <summary>
    /// The accounts of the players. Access to Gamers is guarded by lock(this).
    /// </summary>
    public class GamerManager : PersistentData
    {
        /// <summary>
        /// XML element names of one gamer entry; ReadData and WriteData must use the same ones, or
        /// a saved file can no longer be read.
        /// </summary>
        private const string XML_GAMER_NODE_NAME = "Gamer";
        private const string XML_KEY_ID = "Id";
        private const string XML_KEY_PASSWORD = "Password";
        private const string XML_KEY_NAME = "Name";
        private const string XML_KEY_EMAIL = "Email";
        private const string XML_KEY_ACCESS_RIGHT = "AccessRight";
        /// <summary>
        /// Id and plain password of the account that CreateDefaultData creates; the password is
        /// stored only as the hash key of the two.
        /// </summary>
        public const string DEFAULT_ADMIN_ACCOUNT = "admin";
        public const string DEFAULT_ADMIN_PASSWORD = "admin";

        public GamerManager(string directory, ILogger logger) : base(directory, logger)
        {
        }

        /// <summary>
        /// Callers that enumerate this list directly must lock this manager, as the user-list
        /// handler does.
        /// </summary>
        public List<Gamer> Gamers { get; } = [];

        public bool Exists(string userId)
        {
            lock (this)
            {
                // Ids are compared with ==, so the match is ordinal and case-sensitive.
                return Gamers.Any(g => g.Id == userId);
            }
        }

        public void AddUser(User user)
        {
            lock (this)
            {
                // A duplicate id is refused with InvalidOperationException, which the server's
                // interceptor turns into AlreadyExists.
                if (Gamers.Any(g => g.Id == user.Id))
                {
                    throw new InvalidOperationException($"Gamer '{user.Id}' already exists.");
                }
                Gamers.Add(new Gamer(user));
            }
        }

        public Gamer GetGamer(string userId)
        {
            lock (this)
            {
                // An unknown id throws GameDataNotFound instead of returning null.
                return Gamers.FirstOrDefault(g => g.Id == userId) ?? throw new GameDataNotFound($"Gamer '{userId}' not found.");
            }
        }

        public void RemoveGamer(string userId)
        {
            lock (this)
            {
                // For an unknown id, GetGamer throws before anything is removed, so the list stays
                // unchanged.
                Gamers.Remove(GetGamer(userId));
            }
        }

        public void ClearGamers()
        {
            lock (this)
            {
                Gamers.Clear();
            }
        }

        #region Persistent Data
        public override bool RepositoryFileExists => GamerManagerConfigurationFile.GamersFileExists(DirectoryPath);

        /// <summary>
        /// One administrator account, whose password is kept as its hash key.
        /// </summary>
        public override void CreateDefaultData()
        {
            lock (this)
            {
                // All existing accounts are dropped, leaving only the administrator.
                ClearGamers();
                AddUser(new User
                {
                    Id = DEFAULT_ADMIN_ACCOUNT,
                    Password = User.CreatePasswordHashKey(DEFAULT_ADMIN_ACCOUNT, DEFAULT_ADMIN_PASSWORD),
                    Name = "Administrator",
                    AccessRight = AccessRight.Admin
                });
            }
        }

        public override void ReadData()
        {
            lock (this)
            {
                // The list is emptied before parsing, so an exception partway through (a missing
                // element, an access right Enum.Parse does not know, or a duplicate id) leaves
                // only the gamers read before it.
                Gamers.Clear();
                using GamerManagerConfigurationFile file = new(DirectoryPath);
                file.ReadFromFile();
                // Every child of the root is read as a gamer, whatever its element name; the
                // Password element already holds the hash key and is taken as it is.
                foreach (XmlNode node in file.RootNode)
                {
                    AddUser(new User
                    {
                        Id = node.GetSingleStringValue(XML_KEY_ID),
                        Password = node.GetSingleStringValue(XML_KEY_PASSWORD),
                        Name = node.GetSingleStringValue(XML_KEY_NAME),
                        Email = node.GetSingleStringValue(XML_KEY_EMAIL),
                        AccessRight = Enum.Parse<AccessRight>(node.GetSingleStringValue(XML_KEY_ACCESS_RIGHT))
                    });
                }
                Logger.WriteLog(ILogger.LoggingLevel.Debug, $"Read {Gamers.Count} gamers from repository.");
            }
        }

        public override void WriteData()
        {
            lock (this)
            {
                using GamerManagerConfigurationFile file = new(DirectoryPath);
                // The writer was opened by the file's constructor and buffers until WriteToFile.
                XmlWriter writer = file.XmlWriter;
                writer.WriteStartDocument();
                writer.WriteStartElement(GamerManagerConfigurationFile.XML_ROOT_NODE_NAME);
                foreach (Gamer gamer in Gamers)
                {
                    writer.WriteStartElement(XML_GAMER_NODE_NAME);
                    writer.WriteElementString(XML_KEY_ID, gamer.User.Id);
                    writer.WriteElementString(XML_KEY_PASSWORD, gamer.User.Password);
                    writer.WriteElementString(XML_KEY_NAME, gamer.User.Name);
                    writer.WriteElementString(XML_KEY_EMAIL, gamer.User.Email);
                    // The access right is stored by its enum name, the form Enum.Parse in ReadData
                    // expects.
                    writer.WriteElementString(XML_KEY_ACCESS_RIGHT, gamer.User.AccessRight.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
                file.WriteToFile();
            }
        }
        #endregion
    }
}
