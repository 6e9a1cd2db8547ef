using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;

namespace Melretec.ch.Firma.UI.Shared.Pages;

/// <summary>
/// Base of the pages that need a logon on the game server. Without one they show the
/// ConnectionControl, which tells the page of a logon through OnConnectionStatusChanged.
/// </summary>
public class ConnectedPage : ComponentBase
{
    private ConnectionControl? _connectionControl;

    [Inject]
    public required ClientWorld World { get; set; }
    [Inject]
    public required IUserInterfaceData UiData { get; set; }
    [Inject]
    public required IUserInterfaceSettings UserInterfaceSettings { get; set; }
    [Inject]
    public required ILogger Logger { get; set; }

    public GameProxy Proxy => UiData.Proxy;
    public bool Error { get; set; } = false;
    public string ErrorText { get; set; } = string.Empty;
    public bool Initialized { get; set; } = false;
    public bool ConnectionIsOk => UiData.ProxyIsValid;
    public string UserName => UiData.UserName;
    public bool IsAdmin => ConnectionIsOk && Proxy.IsAdmin;
    public PageHeaderControl? PageHeaderControl { get; set; }

    /// <summary>
    /// Set by the reference capture when the control is rendered; the page then hears of each
    /// logon attempt.
    /// </summary>
    public ConnectionControl? ConnectionControl
    {
        get => _connectionControl;
        set
        {
            _connectionControl = value;
            if (value != null)
                value.OnConnectionStatusChanged = ConnectionStatusChanged;
        }
    }

    protected virtual void ConnectionStatusChanged(bool connected)
    {
        RefreshDisplay();
    }

    /// <summary>
    /// Skipped while testing, when the page is not attached to a renderer.
    /// </summary>
    protected void RefreshDisplay()
    {
        if (!BaseData.Testing)
            StateHasChanged();
    }
}
