using Melretec.ch.Firma.ClientLibrary.Proxies;

namespace Melretec.ch.Firma.UI.Shared.Services {
    /// <summary>
    /// Interface to access the UI data components (proxy and user data).
    /// </summary>
    public interface IUserInterfaceData {
        /// <summary>
        /// Flag to check if the data interface is initialized.
        /// </summary>
        bool IsInitialized { get; }
        /// <summary>
        /// Kind of user interface.
        /// </summary>
        string KindOfUI { get; }
        /// <summary>
        /// Version of the platform.
        /// </summary>
        string PlatformVersion { get; }
        /// <summary>
        /// Flag to indicate if the user interface runs on a server.
        /// </summary>
        bool RunningOnServer { get; }
        /// <summary>
        /// Server address of the game server.
        /// </summary>
        string ServerAddress { get; set; }
        /// <summary>
        /// Name of the user.
        /// </summary>
        string UserName { get; set; }
        /// <summary>
        /// Password of the user.
        /// </summary>
        string UserPassword { get; set; }
        /// <summary>
        /// Proxy object to access the game engine.
        /// </summary>
        GameProxy Proxy { get; set; }
        /// <summary>
        /// Flag to check if the proxy is valid and connected to the game server.
        /// </summary>
        bool ProxyIsValid { get; }
        /// <summary>
        /// Flag to indicate if the user is automatically logged on when the client starts.
        /// </summary>
        bool AutomaticLogon { get; set; }
        /// <summary>
        /// Directory where the UI data is stored.
        /// </summary>
        string DataDirectory { get; set; }
        /// <summary>
        /// Initialize the data interface with the provided settings.
        /// </summary>
        /// <param name="settings"></param>
        void Initialize( IUserInterfaceSettings? settings );
    }
}
