/*
 * Runs the game server end to end over gRPC. GameServerFixture starts one server that all tests in
 * the class share, and the tests reach it through the client library's proxies or through the raw
 * generated clients. The raw clients show what the server itself answers, independent of any check
 * the proxy makes first. Because the server is shared, each test uses its own account names so
 * that accounts added by one test cannot clash with another's. The restart test runs its own
 * servers on a fresh directory.
 */
using Grpc.Core;
using Grpc.Net.Client;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Loggers;
using Melretec.ch.Firma.ClientLibrary.Proxies;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.GameServer;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Tests;

public class GameServerTests(GameServerFixture server) : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// Builds a fresh, empty client-side world on every access, with the Client storage kind and
    /// the fixture's logger.
    /// </summary>
    private World ClientWorld => new(string.Empty, server.Directory.Logger) { Storage = World.WorldStorage.Client };

    /// <summary>
    /// All test users share one password, so logons can be written inline.
    /// </summary>
    private static User NewUser(string id) => new() { Id = id, Password = "geheim", Name = "Spieler " + id, Email = id + "@firma.ch", AccessRight = AccessRight.User };

    [Fact]
    public void PingAnswersTheServerVersion()
    {
        // Ping needs no logon.
        PingReply reply = new Proxy(server.Address).Ping("Test");
        Assert.Equal(new VersionLibrary(typeof(GameServerHost)).GetVersionString(), reply.ServerVersion);
    }

    [Fact]
    public void LogonGivesTokenAndRightWrongPasswordIsRefusedLogoutEndsToken()
    {
        TokenProxy admin = server.LogonAsAdmin();
        Assert.True(admin.ActiveLogon);
        Assert.True(admin.IsAdmin);

        // A wrong password is answered with Unauthenticated, and an unknown account is refused as
        // well.
        RpcException refused = Assert.Throws<RpcException>(() => new GameProxy(server.Address).Logon("admin", "falsch"));
        Assert.Equal(StatusCode.Unauthenticated, refused.StatusCode);
        Assert.Throws<RpcException>(() => new GameProxy(server.Address).Logon("niemand", "admin"));

        ulong token = admin.Token;
        admin.Logout();
        // A raw client sends the old token directly, so the Unauthenticated answer shows that the
        // server itself ended the token at logout.
        var client = new GameControl.GameControlClient(GrpcChannel.ForAddress(server.Address));
        Assert.Equal(StatusCode.Unauthenticated, Assert.Throws<RpcException>(() => client.GetWorldData(new AccessTokenInput { AccessToken = token })).StatusCode);
    }

    [Fact]
    public void AccountsAreAddedReadListedAndDeletedAndTraceIsWritten()
    {
        TokenProxy admin = server.LogonAsAdmin();
        admin.AddUser(NewUser("berta"));
        // Adding the same account id twice is answered with AlreadyExists.
        Assert.Equal(StatusCode.AlreadyExists, Assert.Throws<RpcException>(() => admin.AddUser(NewUser("berta"))).StatusCode);

        User read = admin.GetUser("berta");
        Assert.Equal("berta@firma.ch", read.Email);
        // GetUser returns the account with an empty password field.
        Assert.Equal(string.Empty, read.Password);
        Assert.Contains(admin.GetUserList(), u => u.Id == "berta");
        Assert.Equal(AccessRight.Admin, admin.GetMyUserData().AccessRight);

        GameProxy berta = new(server.Address);
        berta.Logon("berta", "geheim");
        Assert.Equal("Spieler berta", berta.GetMyUserData().Name);

        admin.DeleteUser("berta");
        Assert.DoesNotContain(admin.GetUserList(), u => u.Id == "berta");
        // Deleting an account also ends its running logon, so berta's next call fails.
        Assert.Throws<RpcException>(() => berta.GetMyUserData());
        // Deleting an account that no longer exists is answered with NotFound.
        Assert.Equal(StatusCode.NotFound, Assert.Throws<RpcException>(() => admin.DeleteUser("berta")).StatusCode);

        new Proxy(server.Address).WriteLog("Nachricht vom Client");
        // A client message lands in today's file under the log directory as an Info line prefixed
        // with "Client: ".
        string trace = Path.Combine(server.Directory.Path, Logger.DEFAULT_LOG_DIRECTORY, Logger.TodaysFileName);
        Assert.Contains(File.ReadAllLines(trace), line => line.EndsWith(";Info;Client: Nachricht vom Client"));
    }

    [Fact]
    public void GameDataAndCompaniesGoThroughTheWorldsManagers()
    {
        TokenProxy admin = server.LogonAsAdmin();
        World world = ClientWorld;
        var data = admin.GetWorldData(world);
        Assert.Equal(WorldData.DEFAULT_PRICE_FOR_RAW_MATERIAL, data.PriceOfRawMaterial);
        Assert.Equal(WorldData.DEFAULT_BASE_SALARY, data.BaseSalary);
        Assert.Equal(WorldData.DEFAULT_BASE_TRANSPORTATION_COSTS, data.BaseTransportationCosts);
        Assert.Equal(["Stuhl", "Tisch", "Schrank"], data.Products.Select(p => p.Name));
        // Zürich's distance table gives Bern as 125.
        Assert.Equal(125u, data.Regions.Single(r => r.Name == "Zürich").Data.RegionDistances["Bern"]);
        // The game time may differ from the world data's date by up to one day.
        Assert.Equal(data.Date, admin.GetGameTime(), TimeSpan.FromDays(1));
        Assert.Equal(4, admin.GetRegionsList(world).Count);
        // The client world gets the server's products and regions, so the Company constructor can
        // resolve Basel and Genf.
        world.Data.ProductsManager = new ProductTypeManager(data.Products);
        data.Regions.ForEach(world.RegionsManager.AddRegion);

        admin.AddUser(NewUser("carla"));
        Company company = new("Carla AG", "Basel", "carla", world);
        admin.AddCompany(company);
        // A company in a region the server does not know is answered with InvalidArgument.
        Assert.Equal(StatusCode.InvalidArgument, Assert.Throws<RpcException>(() => admin.AddCompany(new Company("Ohne Region", "Mars", "carla", world))).StatusCode);
        Assert.Contains(admin.GetCompaniesList(world), c => c.Id == company.Id);

        GameProxy carla = new(server.Address);
        carla.Logon("carla", "geheim");
        Company mine = Assert.Single(carla.GetMyCompanies(world));
        mine.AddNewSubsidiary("Genf");
        mine.Data.RawMaterialPipeline.NewestValue = 700;
        // A plain user writes her own company; the admin's read afterwards shows the pipeline
        // value, the new subsidiary and the balance on the server.
        carla.SetCompanyData(mine);

        Company onServer = admin.GetCompany(company.Id, world);
        Assert.Equal(700u, onServer.Data.RawMaterialPipeline.NewestValue);
        Assert.True(onServer.Data.HasSubsidiaryInRegion("Genf"));
        Assert.Equal(mine.Data.Finance.Balance, onServer.Data.Finance.Balance);

        admin.RemoveCompany(company.Id);
        // Removing the company also drops it from its owner's list.
        Assert.Empty(carla.GetMyCompanies(world));
        Assert.Equal(StatusCode.NotFound, Assert.Throws<RpcException>(() => admin.RemoveCompany(company.Id)).StatusCode);
    }

    [Fact]
    public void CallsThatNeedAdminRightsAreRefusedOnTheServerToo()
    {
        TokenProxy admin = server.LogonAsAdmin();
        admin.AddUser(NewUser("dora"));
        TokenProxy dora = new(server.Address);
        dora.Logon("dora", "geheim");
        Assert.False(dora.IsAdmin);
        // For a non-admin, TokenProxy throws UnauthorizedAccessException, so the raw clients below
        // are needed to reach the server at all.
        Assert.Throws<UnauthorizedAccessException>(() => dora.GetUserList());

        var channel = GrpcChannel.ForAddress(server.Address);
        var technical = new TechnicalControl.TechnicalControlClient(channel);
        var game = new GameControl.GameControlClient(channel);
        AccessTokenInput token = new() { AccessToken = dora.Token };
        // Every admin call made with dora's token is answered with PermissionDenied by the server.
        Assert.Equal(StatusCode.PermissionDenied, Assert.Throws<RpcException>(() => technical.GetUserList(token)).StatusCode);
        Assert.Equal(StatusCode.PermissionDenied, Assert.Throws<RpcException>(() => game.GetCompany(new GetCompanyInput { AccessToken = dora.Token })).StatusCode);
        Assert.Equal(StatusCode.PermissionDenied, Assert.Throws<RpcException>(() => game.RemoveCompany(new RemoveCompanyInput { AccessToken = dora.Token })).StatusCode);
        Assert.Equal(StatusCode.PermissionDenied, Assert.Throws<RpcException>(() => game.AddCompany(new AddCompanyInput { AccessToken = dora.Token })).StatusCode);
        // A call with no token at all is answered with Unauthenticated instead.
        Assert.Equal(StatusCode.Unauthenticated, Assert.Throws<RpcException>(() => game.GetCompaniesList(new AccessTokenInput())).StatusCode);
    }

    [Fact]
    public void ARestartOnTheSameDirectoryKeepsAccountsAndCompanies()
    {
        TempDirectory directory = new();
        RunningGameServer first = new(directory);
        // The first start writes the world configuration file into the directory.
        Assert.True(File.Exists(Path.Combine(directory.Path, WorldDataConfigurationFile.XML_FILE_NAME)));
        TokenProxy admin = first.LogonAsAdmin();
        admin.AddUser(NewUser("emil"));
        World world = ClientWorld;
        // The regions come from the server, so the company can be placed in Bern.
        admin.GetRegionsList(world).ForEach(world.RegionsManager.AddRegion);
        Company company = new("Emil GmbH", "Bern", "emil", world);
        admin.AddCompany(company);
        // The first server is stopped before the second opens the same directory, so the second
        // has to read back what the first saved.
        first.Stop();

        using RunningGameServer second = new(directory);
        GameProxy emil = new(second.Address);
        emil.Logon("emil", "geheim");
        Assert.Equal("Emil GmbH", Assert.Single(emil.GetMyCompanies(world)).Name);
    }
}
