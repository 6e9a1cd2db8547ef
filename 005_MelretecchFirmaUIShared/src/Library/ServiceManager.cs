using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.UI.Shared.Services;

namespace Melretec.ch.Firma.UI.Shared.Library {
    /// <summary>
    /// Base class for all service manager implementations.
    /// Provides access to settings and logging.
    /// </summary>
    public abstract class ServiceManager {
        /// <summary>
        /// Manager for settings.
        /// </summary>
        UserInterfaceSettings _uiSettings;
        /// <summary>
        /// Logger for logging.
        /// </summary>
        public ILogger _logger;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rootDirectory"></param>
        protected ServiceManager( string? rootDirectory ) {
            // The null-forgiving operator only silences the compiler; a null root directory is
            // stored as is and fails later when Initialize combines it into the trace path.
            BaseDataDirectory = rootDirectory!;
        }

        /// <summary>
        /// Base data directory for this service.
        /// </summary>
        public string BaseDataDirectory {
            get; set;
        }

        /// <summary>
        ///  Settings for the service.
        ///  Is not set when platform service is instantiated.
        ///  Is set in the specialized class while BaseLibDiPlatfformservice is created
        /// </summary>
        public UserInterfaceSettings UiSettings {
            // Throws instead of returning null so that a subclass that forgot to assign the
            // settings fails with its own type name in the message.
            get {
                if ( _uiSettings == null ) {
                    throw new System.NullReferenceException( $"UiSettings is not set in '{GetType().Name}'." );
                }
                return _uiSettings;
            }
            set {
                _uiSettings = value;
            }
        }
        /// <summary>
        /// Logger for the service. Will be set in Initialize
        /// </summary>
        public ILogger Logger {
            // Every access before Initialize has run throws, including the logging done by
            // InstantiateSettings and SetLoggerSettings.
            get {
                if ( _logger == null ) {
                    throw new System.NullReferenceException( $"Logger not set in '{GetType().Name}'." );
                }
                return _logger;
            }
            set {
                _logger = value;
            }
        }

        /// <summary>
        /// Initialize the service and its data. Is called when BaseLibDiPlatformService is created.
        /// </summary>
        public virtual void Initialize() {
            // Create a logger
            Logger = new Logger( System.IO.Path.Combine( BaseDataDirectory, BaseLibrary.Loggers.Logger.DEFAULT_LOG_DIRECTORY ) );
            // Starts at Info with logging enabled; InstantiateSettings later overwrites level and
            // enable flag from the stored settings.
            Logger.Initialize( ILogger.LoggingLevel.Info, true );
        }

        /// <summary>
        /// Instantiate a new settings instance
        /// </summary>
        /// <param name="gameServerAddress"></param>
        /// <returns></returns>
        protected UserInterfaceSettings InstantiateSettings( string gameServerAddress ) {
            // Create a new settings instance and initialize it
            UserInterfaceSettings uiSettings = new( BaseDataDirectory, Logger );
            // Settings must be initialized before their logger values and server address are read,
            // otherwise the defaults would be copied.
            uiSettings.Initialize();
            // Transfer logger settings
            SetLoggerSettings( uiSettings );
            // Set server address if it is not set yet
            if ( uiSettings.ServerAddress == string.Empty ) {
                uiSettings.ServerAddress = gameServerAddress;
            }
            return uiSettings;
        }

        /// <summary>
        /// Set logger settings to base library component LOGIC
        /// </summary>
        /// <param name="uiSettings"></param>
        private void SetLoggerSettings( UserInterfaceSettings uiSettings ) {
            // Copies the values onto the existing logger rather than creating a new one, so every
            // holder of the logger sees the new level.
            Logger.Settings.LoggingLevel = uiSettings.LoggerSettings.LoggingLevel;
            Logger.Settings.LoggingIsEnabled = uiSettings.LoggerSettings.LoggingIsEnabled;
            Logger.WriteLog( ILogger.LoggingLevel.Info, $"Logger settings set to level {uiSettings.LoggerSettings.LoggingLevel}." );
        }
    }
}
