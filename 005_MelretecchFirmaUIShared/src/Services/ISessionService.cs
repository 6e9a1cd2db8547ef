using Melretec.ch.Firma.ClientLibrary.Proxies;

namespace Melretec.ch.Firma.UI.Shared.Services {
    /// <summary>
    /// SessionService interface defines methods for managing user sessions.
    /// </summary>
    public interface ISessionService {
        string GetSessionId();
        /// <summary>
        /// Receives the proxy of a completed logon; ConnectionControl calls it after storing the
        /// proxy in the UI data.
        /// </summary>
        void SetLogon( GameProxy proxy );
        bool SessionExists();
        void DisconnectSession();
        void StopWatchdog();
    }
}
