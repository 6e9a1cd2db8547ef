namespace Melretec.ch.Firma.UI.Shared.Services {
    /// <summary>
    /// Interface for accessing user interface settings.
    /// </summary>
    public interface IUserInterfaceSettings {
        /// <summary>
        /// Server address of the game server.
        /// </summary>
        string ServerAddress { get; set; }
        /// <summary>
        /// Name of the user used for logging in.
        /// </summary>
        string UserName { get; set; }
        /// <summary>
        /// Flag to indicate if the user is automatically logged on when the client starts.
        /// </summary>
        bool AutomaticLogon { get; set; }
        /// <summary>
        /// Save the settings to persistent storage.
        /// </summary>
        void Save();
    }
}
