using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.GameServer;
using Microsoft.AspNetCore.Builder;

namespace Melretec.ch.Firma.Tests;

/// <summary>
/// The game server as the README starts it, on a free loopback port with its own data directory.
/// </summary>
public class RunningGameServer : IDisposable
{
    public RunningGameServer(TempDirectory directory)
    {
        Directory = directory;
        App = GameServerHost.Create(["--urls", "http://127.0.0.1:0", "--DataDirectory", directory.Path]);
        App.StartAsync().GetAwaiter().GetResult();
        Address = App.Urls.First();
    }

    public TempDirectory Directory { get; }
    public WebApplication App { get; }
    public string Address { get; }

    public TokenProxy LogonAsAdmin()
    {
        TokenProxy proxy = new(Address);
        proxy.Logon("admin", "admin");
        return proxy;
    }

    /// <summary>
    /// Stops the server, which writes its data, and keeps the directory.
    /// </summary>
    public void Stop()
    {
        App.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)App).Dispose();
    }

    public void Dispose()
    {
        Stop();
        Directory.Dispose();
    }
}

public sealed class GameServerFixture() : RunningGameServer(new TempDirectory());

/// <summary>
/// Shows the access token, so a test can send it past the client's own checks.
/// </summary>
public class TokenProxy(string serverAddress) : GameProxy(serverAddress)
{
    public ulong Token => AccessToken;
}
