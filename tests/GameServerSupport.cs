using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.GameServer;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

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
    /// A player account (password "pw") with a company in Zürich that has a subsidiary in Bern.
    /// </summary>
    public Company CreatePlayer(string account, string companyName)
    {
        TokenProxy admin = LogonAsAdmin();
        admin.AddUser(new User { Id = account, Password = "pw", Name = account, AccessRight = AccessRight.User });
        World world = new(string.Empty, Directory.Logger);
        admin.GetRegionsList(world).ForEach(world.RegionsManager.AddRegion);
        Company company = new(companyName, "Zürich", account, world);
        company.AddNewSubsidiary("Bern");
        admin.AddCompany(company);
        return company;
    }

    /// <summary>
    /// The company as the server's world holds it.
    /// </summary>
    public Company ServerCompany(ulong id) => App.Services.GetRequiredService<World>().CompaniesManager.GetCompany(id);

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
