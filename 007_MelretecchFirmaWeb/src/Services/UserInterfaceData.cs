/*
 * Holds one browser session's connection state: server address, account, password, auto-logon
 * flag, data directory and the game proxy. Initialize copies address, account and auto-logon from
 * the shared settings, but not the password. ProxyIsValid tests for a logged-on proxy without the
 * exception that reading Proxy throws when none is set.
 */
using System.Runtime.InteropServices;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.UI.Shared.Services;

namespace Melretec.ch.Firma.Web.Services;

/// <summary>
/// What one browser session knows of its connection: address, account and the proxy of its logon.
/// </summary>
public class UserInterfaceData : IUserInterfaceData
{
    private GameProxy? _proxy;

    public bool IsInitialized { get; private set; }
    public string KindOfUI => "Web (Blazor Server)";
    public string PlatformVersion => $"{RuntimeInformation.FrameworkDescription} / {RuntimeInformation.OSDescription}";
    public bool RunningOnServer => true;
    public string ServerAddress { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string UserPassword { get; set; } = string.Empty;
    public bool AutomaticLogon { get; set; }
    public string DataDirectory { get; set; } = string.Empty;

    public GameProxy Proxy
    {
        // Throws until a proxy has been assigned, naming the concrete type in the message.
        get => _proxy ?? throw new NullReferenceException($"Proxy not set in '{GetType().Name}'.");
        set => _proxy = value;
    }

    /// <summary>
    /// Only a proxy with an active logon counts.
    /// </summary>
    public bool ProxyIsValid => _proxy != null && _proxy.ActiveLogon;

    public void Initialize(IUserInterfaceSettings? settings)
    {
        // With null settings the empty defaults stay, yet the data still counts as initialized.
        if (settings != null)
        {
            ServerAddress = settings.ServerAddress;
            UserName = settings.UserName;
            AutomaticLogon = settings.AutomaticLogon;
        }
        IsInitialized = true;
    }
}
