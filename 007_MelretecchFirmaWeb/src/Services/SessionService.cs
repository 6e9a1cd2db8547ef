using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.UI.Shared.Services;

namespace Melretec.ch.Firma.Web.Services;

/// <summary>
/// One per browser session. Its watchdog logs the session's logon out on the game server when
/// the session ends, which is when the host disposes the session's services.
/// </summary>
public class SessionService(ILogger logger) : ISessionService, IDisposable
{
    private readonly string _sessionId = Guid.NewGuid().ToString("N");
    private GameProxy? _proxy;
    private bool _watchdogActive;

    public string GetSessionId() => _sessionId;

    public void SetLogon(GameProxy proxy)
    {
        _proxy = proxy;
        _watchdogActive = true;
        logger.WriteLog(ILogger.LoggingLevel.Info, $"Session {_sessionId}: '{proxy.UserId}' logged on.");
    }

    public bool SessionExists() => _proxy != null && _proxy.ActiveLogon;

    public void DisconnectSession()
    {
        StopWatchdog();
        if (_proxy != null && _proxy.ActiveLogon)
        {
            logger.WriteLog(ILogger.LoggingLevel.Info, $"Session {_sessionId}: '{_proxy.UserId}' logged out.");
            _proxy.Logout();
        }
    }

    public void StopWatchdog()
    {
        _watchdogActive = false;
    }

    public void Dispose()
    {
        if (!_watchdogActive)
            return;
        try
        {
            DisconnectSession();
        }
        catch (Exception e)
        {
            logger.WriteLog(ILogger.LoggingLevel.Warning, $"Session {_sessionId}: logout failed: {e.Message}");
        }
    }
}
