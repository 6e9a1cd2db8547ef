/*
 * Renders a Blazor form where a user enters a game server address, checks that it is reachable
 * with a ping, and logs on with a user name and password. Logon first pings the server through
 * CheckConnection, then creates a GameProxy, copies the entered data and proxy into the shared
 * UserInterfaceData, saves server address and user name to the settings, loads the client world
 * and registers the proxy with the session service. Errors are shown by setting Error and
 * ErrorText, which BuildRenderTree draws as a warning above the form. Subscribers to
 * OnConnectionStatusChanged learn the outcome after each logon attempt that got past the server
 * check.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Melretec.ch.Firma.UI.Shared.Controls {
    /// <summary>
    /// ConnectionControl handles the UI for connecting to a game server.
    /// </summary>
    public class ConnectionControl : ComponentBase {
        public delegate void ConnectionStatusChanged( bool connected );

        public string ErrorText { get; set; } = string.Empty;
        public bool Error { get; set; } = false;
        public string UserName { get; set; } = string.Empty;
        public string UserPassword { get; set; } = string.Empty;

        public string ConnectionStatus { get; set; } = "-";
        /// <summary>
        /// Reads the proxy state held in the shared UserInterfaceData, so it reflects a logon made
        /// by any component using the same instance, not just this one.
        /// </summary>
        public bool IsConnected {
            get {
                return UserInterfaceData.ProxyIsValid;
            }
        }
        public string ServerAddress {
            get {
                return _serverAddress;
            }
            // Only a real change clears the status, so a ping result stays shown until the address
            // is edited.
            set {
                if ( _serverAddress != value ) {
                    _serverAddress = value;
                    ConnectionStatus = "-";
                }
            }
        }
        public bool IsVisible { get; set; } = true;
        [Inject]
        public required IUserInterfaceData UserInterfaceData { get; set; }
        [Inject]
        public required IUserInterfaceSettings UserInterfaceSettings { get; set; }
        [Inject]
        public required ISessionService SessionService { get; set; }
        [Inject]
        public required ILogger Logger { get; set; }
        [Inject]
        public required ClientWorld World { get; set; }
        public bool WasInitialized { get; set; } = false;
        public bool ShouldFocusUserName { get; set; } = true;

        ElementReference userNameInputRef;

        /// <summary>
        /// Raised at the end of Logon with IsConnected. It is not raised when the server check
        /// fails, because that path returns from inside the try block.
        /// </summary>
        public ConnectionStatusChanged? OnConnectionStatusChanged { get; set; }

        /// <summary>
        /// Set by TryPing. The next OnSubmit clears it and returns without logging on, so one
        /// submit after a ping is swallowed.
        /// </summary>
        private bool _tryPingPressed = false;
        private string _serverAddress = string.Empty;

        public void OnSubmit() {
            Logger.WriteLog( ILogger.LoggingLevel.Debug, $"OnSubmit called (_tryPingPressed={_tryPingPressed})" );
            if ( _tryPingPressed ) {
                _tryPingPressed = false;
                return;
            }
            Logon();
        }

        /// <summary>
        /// Only server address and user name are restored from UserInterfaceData, so the password
        /// field always starts empty.
        /// </summary>
        protected override void OnInitialized() {
            base.OnInitialized();
            ConnectionStatus = "-";
            ServerAddress = UserInterfaceData.ServerAddress;
            UserName = UserInterfaceData.UserName;
        }

        protected override async Task OnAfterRenderAsync( bool firstRender ) {
            // The flag is cleared before awaiting so that a render during the await does not focus
            // again. This runs after rendering because the element reference captured in
            // BuildRenderTree is only usable once the input exists in the browser.
            if ( ShouldFocusUserName ) {
                ShouldFocusUserName = false;
                await userNameInputRef.FocusAsync();
            }
        }

        /// <summary>
        /// Lets callers reload the fields from UserInterfaceData outside the component's own
        /// lifecycle.
        /// </summary>
        public void Initialize() {
            OnInitialized();
        }

        public void TryPing() {
            Logger.WriteLog( ILogger.LoggingLevel.Debug, "TryPing called." );
            _tryPingPressed = true;
            ConnectionStatus = CheckConnection() ? "Verbunden" : "Nicht verbunden";
        }

        /// <summary>
        /// Order matters here. The UI data must hold the new proxy before UpdateSessionStatus reads
        /// it, and Error is reset before InitializeWorldData so that a world failure can still set
        /// it. A world failure is caught inside InitializeWorldData, so the session is still
        /// registered and the user stays logged on with the error shown. Any other exception,
        /// including a failed Logon call, goes to HandleLogonError.
        /// </summary>
        public void Logon() {
            try {
                if ( !CheckConnection() ) {
                    return;
                }

                var proxy = new GameProxy( ServerAddress );
                proxy.Logon( UserName, UserPassword );
                TakeOverLogonDataToUiData( proxy );
                StoreNewLogonSettingsValues();
                Error = false;
                InitializeWorldData( proxy );
                UpdateSessionStatus();
            } catch ( Exception ex ) {
                Console.WriteLine( $"Exception {ex.GetType().Name}: {ex.Message}" );
                HandleLogonError();
            }
            if ( OnConnectionStatusChanged != null ) {
                OnConnectionStatusChanged( IsConnected );
            }
        }

        /// <summary>
        /// Persists only the server address and user name. The password is kept in
        /// UserInterfaceData but is not written to the settings.
        /// </summary>
        private void StoreNewLogonSettingsValues() {
            UserInterfaceSettings.ServerAddress = ServerAddress;
            UserInterfaceSettings.UserName = UserName;
            UserInterfaceSettings.Save();
        }

        /// <summary>
        /// Setting the flag and re-rendering makes OnAfterRenderAsync move focus to the user name
        /// input.
        /// </summary>
        private void FocusUserNameInput() {
            ShouldFocusUserName = true;
            StateHasChanged();
        }

        private void UpdateSessionStatus() {
            SessionService.SetLogon( UserInterfaceData.Proxy );
        }

        /// <summary>
        /// The message is the same whatever failed. It logs out whatever proxy UserInterfaceData
        /// holds at that point: the new one if the exception came after TakeOverLogonDataToUiData,
        /// otherwise any earlier one.
        /// </summary>
        private void HandleLogonError() {
            ErrorText = "Anmeldeproblem. Bitte überprüfen Sie Benutzername und Passwort.";
            if ( UserInterfaceData.ProxyIsValid ) {
                UserInterfaceData.Proxy.Logout();
            }
            Error = true;
        }

        /// <summary>
        /// Returns true only when the address is non-blank and the ping throws nothing. For
        /// example, an address of three spaces sets the server address message and returns false
        /// without pinging, while an unreachable address sets the reachability message. Error is
        /// reset first so that a stale error from an earlier attempt does not make a good check
        /// fail.
        /// </summary>
        private bool CheckConnection() {
            Error = false;

            if ( string.IsNullOrWhiteSpace( ServerAddress ) ) {
                ErrorText = "Bitte geben Sie eine Serveradresse ein.";
                Error = true;
                RefreshDisplay();
                return false;
            }

            try {
                new Proxy( ServerAddress ).Ping( "Check connection from Firma web server" );

            } catch ( Exception ) {
                ErrorText = "Server nicht erreichbar. Bitte überprüfen Sie die Serveradresse.";
                Error = true;
                RefreshDisplay();
            }
            return !Error;
        }

        private void TakeOverLogonDataToUiData( GameProxy? proxy ) {
            UserInterfaceData.ServerAddress = ServerAddress;
            UserInterfaceData.UserName = UserName;
            UserInterfaceData.UserPassword = UserPassword;
            UserInterfaceData.Proxy = proxy;
        }

        private void InitializeWorldData( GameProxy? proxy ) {
            // Only a proxy whose logon is active gets a world. Otherwise the world is left
            // untouched and no error is set.
            if ( proxy.ActiveLogon ) {
                try {
                    World.InitializeClientWorld( proxy );
                } catch ( Exception e ) {
                    Logger.WriteLog( ILogger.LoggingLevel.Error, $"Error initializing world: {e.Message}" );
                    ErrorText = $"Fehler beim Initialisieren der Spielwelt. ({e.Message})";
                    Error = true;
                    RefreshDisplay();
                }
            }
        }

        /// <summary>
        /// Skips StateHasChanged when BaseData.Testing is set, so the logic can run without a
        /// renderer attached.
        /// </summary>
        private void RefreshDisplay() {
            if ( !BaseData.Testing ) {
                StateHasChanged();
            }
        }

        /// <summary>
        /// The sequence numbers are fixed constants so that the renderer can match elements between
        /// renders. The error paragraph uses 0 to 2 whether or not it is shown.
        /// </summary>
        protected override void BuildRenderTree( RenderTreeBuilder builder ) {
            if ( !IsVisible ) {
                return;
            }
            if ( Error ) {
                builder.OpenElement( 0, "p" );
                builder.AddAttribute( 1, "class", "alert alert-warning" );
                builder.AddContent( 2, ErrorText );
                builder.CloseElement();
            }
            builder.OpenElement( 3, "div" );
            builder.AddMarkupContent( 4, "<h3>Verbinde mit Spiel-Server</h3>\r\n        " );

            // Server address input
            builder.OpenElement( 5, "input" );
            builder.AddAttribute( 6, "placeholder", "Server Adresse" );
            builder.AddAttribute( 7, "value", BindConverter.FormatValue( ServerAddress ) );
            // CreateBinder writes the new text into ServerAddress on change, which runs the setter
            // and resets ConnectionStatus. SetUpdatesAttributeName tells the renderer that the
            // browser itself updates value.
            builder.AddAttribute( 8, "onchange", EventCallback.Factory.CreateBinder( this, value => ServerAddress = value, ServerAddress ) );
            builder.SetUpdatesAttributeName( "value" );
            builder.CloseElement();
            builder.AddMarkupContent( 9, "\r\n        " );

            // Ping button
            builder.OpenElement( 10, "button" );
            builder.AddAttribute( 11, "id", "tryPingButton" );
            builder.AddAttribute( 12, "class", "btn btn-primary" );
            builder.AddAttribute( 13, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, TryPing ) );
            builder.AddContent( 14, "Verbinden" );
            builder.CloseElement();
            builder.AddMarkupContent( 15, "\r\n        " );

            // Connection status
            builder.OpenElement( 16, "p" );
            builder.AddContent( 17, " Status: " );
            builder.AddContent( 18, ConnectionStatus );
            builder.CloseElement();
            builder.AddMarkupContent( 19, "\r\n        <p></p>\r\n        " );

            // Logon form
            builder.OpenElement( 20, "form" );
            // The button's click handler logs on and cancels the form's submit, so a click or Enter
            // in a field logs on once.
            builder.AddAttribute( 21, "onsubmit", EventCallback.Factory.Create<EventArgs>( this, OnSubmit ) );

            builder.OpenElement( 22, "input" );
            builder.AddAttribute( 23, "placeholder", "Benutzername" );
            // The attribute follows ShouldFocusUserName, so it is present on the first render and
            // dropped on the next one after OnAfterRenderAsync clears the flag.
            builder.AddAttribute( 24, "autofocus", ShouldFocusUserName );
            builder.AddAttribute( 25, "value", BindConverter.FormatValue( UserName ) );
            builder.AddAttribute( 26, "onchange", EventCallback.Factory.CreateBinder( this, value => UserName = value, UserName ) );
            builder.SetUpdatesAttributeName( "value" );
            // Stores the rendered input so that OnAfterRenderAsync can focus it.
            builder.AddElementReferenceCapture( 27, reference => userNameInputRef = reference );
            builder.CloseElement();
            builder.AddMarkupContent( 28, "\r\n            <p></p>\r\n            " );

            builder.OpenElement( 29, "input" );
            builder.AddAttribute( 30, "placeholder", "Passwort" );
            builder.AddAttribute( 31, "type", "password" );
            builder.AddAttribute( 32, "value", BindConverter.FormatValue( UserPassword ) );
            builder.AddAttribute( 33, "onchange", EventCallback.Factory.CreateBinder( this, value => UserPassword = value, UserPassword ) );
            builder.SetUpdatesAttributeName( "value" );
            builder.CloseElement();
            builder.AddMarkupContent( 34, "\r\n            <p></p>\r\n            " );

            builder.OpenElement( 35, "button" );
            builder.AddAttribute( 36, "class", "btn btn-primary" );
            builder.AddAttribute( 37, "type", "submit" );
            builder.AddAttribute( 38, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, Logon ) );
            builder.AddEventPreventDefaultAttribute( 41, "onclick", true );
            builder.AddContent( 39, "Anmelden" );
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent( 40, "\r\n    <p></p>" );
        }
    }
}
