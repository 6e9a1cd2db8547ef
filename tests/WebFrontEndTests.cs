/*
 * Drives the shared pages through bUnit against the real game server from GameServerFixture, the
 * way a browser session of the web front end would use them. Results are checked in the server's
 * own World and companies rather than in what the client sent. The server is shared by all tests
 * in the class, so each test creates a player with its own name through the fixture. FirmaUi
 * supplies the session's services, among them ClientWorld, IUserInterfaceData and
 * NavigationManager, and is disposed at the end of each test. Ending a FirmaUi session ends its
 * logon.
 */
using Bunit;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.GameServer;
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Pages;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Melretec.ch.Firma.Tests;

/// <summary>
/// The pages in a browser session of the web front end against the running game server.
/// </summary>
public class WebFrontEndTests(GameServerFixture server) : IClassFixture<GameServerFixture>
{
    /// <summary>
    /// Taken from the server app's services, so assertions see the server's state rather than the
    /// client's copy.
    /// </summary>
    private World ServerWorld => server.App.Services.GetRequiredService<World>();

    [Fact]
    public void LogonLoadsTheWorldAndSavesAddressAndAccountWrongPasswordIsRefused()
    {
        using FirmaUi ui = new(server.Address);
        // A wrong password leaves the page showing a logon problem, and the same page can still
        // connect and log on.
        var page = ui.RenderLoggedOn<SettingsPage>("admin", "falsch");
        Assert.Contains("Anmeldeproblem", page.Markup);

        FirmaUi.Button(page, "Verbinden").Click();
        Assert.Contains("Status: Verbunden", page.Markup);
        page.Find("input[placeholder=Passwort]").Change("admin");
        FirmaUi.Button(page, "Anmelden").Click();
        Assert.Contains("Willkommen zur Einstellingsseite", page.Markup);
        // A successful logon loads the server's four regions into the session's ClientWorld.
        Assert.Equal(4, ui.Services.GetRequiredService<ClientWorld>().RegionsManager.Regions.Count);

        // A fresh settings object on the session's data path proves the address and the account
        // name were written to the file.
        UserInterfaceSettings saved = new(ui.Data.Path, ui.Data.Logger);
        saved.Initialize();
        Assert.Equal(server.Address, saved.ServerAddress);
        Assert.Equal("admin", saved.UserName);

        // One click logs on once, also where the control stays on screen after the logon.
        server.CreatePlayer("nina", "Nina AG");
        var control = ui.Render<ConnectionControl>();
        control.Find("input[placeholder=Benutzername]").Change("nina");
        control.Find("input[placeholder=Passwort]").Change("pw");
        FirmaUi.Button(control, "Anmelden").Click();
        // Exactly one logon line for nina must appear in the server trace, so a click that logged
        // on twice fails Single.
        Assert.Single(File.ReadLines(server.Directory.Logger.TraceFilePath), line => line.EndsWith("'nina' logged on."));
    }

    [Fact]
    public void TheEndOfTheBrowserSessionLogsItsLogonOut()
    {
        // Not in a using statement: the session is disposed partway through the test, so the logon
        // state can be checked afterwards.
        FirmaUi ui = new(server.Address);
        ui.RenderLoggedOn<ProfilePage>("admin", "admin");
        var proxy = ui.Services.GetRequiredService<IUserInterfaceData>().Proxy;
        Assert.True(proxy.ActiveLogon);
        // Disposing the session logs its proxy out.
        ui.Dispose();
        Assert.False(proxy.ActiveLogon);
    }

    [Fact]
    public void ProfileShowsAdminAndItsButtonsAndLogsOut()
    {
        using FirmaUi ui = new(server.Address);
        var page = ui.RenderLoggedOn<ProfilePage>("admin", "admin");
        Assert.Contains("<b>admin</b>", page.Markup);
        Assert.Contains("(Administrator)", page.Markup);
        // The two admin buttons navigate to the remove and new gamer pages.
        page.Find("#navigateToRemoveGamer").Click();
        Assert.EndsWith("/removegamer", ui.Services.GetRequiredService<NavigationManager>().Uri);
        page.Find("#navigateToNewGamer").Click();
        Assert.EndsWith("/newgamer", ui.Services.GetRequiredService<NavigationManager>().Uri);

        // Logging out brings back the connection control and ends the proxy's logon.
        FirmaUi.Button(page, "Abmelden").Click();
        Assert.Contains("Verbinde mit Spiel-Server", page.Markup);
        Assert.False(ui.Services.GetRequiredService<IUserInterfaceData>().Proxy.ActiveLogon);
    }

    [Fact]
    public void NewGamerPageCreatesAccountAndCompanyOnTheServer()
    {
        using FirmaUi ui = new(server.Address);
        ui.RenderLoggedOn<ProfilePage>("admin", "admin");
        server.CreatePlayer("otto", "Otto AG");
        var page = ui.Render<NewGamerPage>();
        page.Find("input[placeholder=Kontoname]").Change("otto");
        page.Find("input[placeholder=Passwort]").Change("pw");
        page.Find("input[placeholder=Bestätigung]").Change("pw");
        page.Find("input[placeholder=Name]").Change("Gerda");
        page.Find("#regionSelect").Change("Genf");
        FirmaUi.Button(page, "Speichern").Click();
        // The missing company name is reported first, before anything is sent to the server.
        Assert.Contains("Bitte Firmennamen angeben.", page.Markup);
        page.Find("input[placeholder=Firmenname]").Change("Gerda AG");
        FirmaUi.Button(page, "Speichern").Click();
        // Another session created "otto" after this logon: the server refuses it, and the company
        // name stays free for the next try.
        Assert.Contains("Fehler beim Anlegen des Spielers", page.Markup);
        // A free account name succeeds and navigates to the profile page.
        page.Find("input[placeholder=Kontoname]").Change("gerda");
        FirmaUi.Button(page, "Speichern").Click();

        Assert.EndsWith("/profile", ui.Services.GetRequiredService<NavigationManager>().Uri);
        // The account and its single company in Genf exist in the server's world.
        Assert.Equal("Gerda", ServerWorld.GamersManager.GetGamer("gerda").User.Name);
        Company company = Assert.Single(ServerWorld.CompaniesManager.GetCompaniesOfUser("gerda"));
        Assert.Equal(("Gerda AG", "Genf"), (company.Name, company.RegionName));
    }

    [Fact]
    public void RemoveGamerDeletesTheAccountAndItsCompanies()
    {
        server.CreatePlayer("hans", "Hans AG");
        using FirmaUi ui = new(server.Address);
        ui.RenderLoggedOn<ProfilePage>("admin", "admin");
        var page = ui.Render<RemoveGamerPage>();
        // The admin's own account is not offered for removal.
        Assert.DoesNotContain("<td>admin</td>", page.Markup);
        // The button in hans's row deletes the account and its companies on the server.
        page.FindAll("tr").First(row => row.TextContent.Contains("hans")).QuerySelector("button")!.Click();

        Assert.False(ServerWorld.GamersManager.Exists("hans"));
        Assert.Empty(ServerWorld.CompaniesManager.GetCompaniesOfUser("hans"));
    }

    [Fact]
    public void ProductionSendsPlanHiresAndOrdersAndNamesANonNumber()
    {
        Company company = server.CreatePlayer("ida", "Ida AG");
        using FirmaUi ui = new(server.Address);
        var page = ui.RenderLoggedOn<ProductionPage>("ida", "pw");
        // A new player's company starts with a staff of 50.
        Assert.Contains("Anzahl Personal: <b>50</b>", page.Markup);
        page.Find("input[placeholder=produzieren]").Change("x");
        FirmaUi.Button(page, "Ausführen").Click();
        // A non-number is shown as a message on the page instead of escaping as an exception.
        Assert.Contains("Der Wert 'x' ist ungültig.", page.Markup);

        page.Find("input[placeholder=produzieren]").Change("40");
        page.Find("input[placeholder='Heute anstellen']").Change("4");
        page.Find("input[placeholder='Heute entlassen']").Change("1");
        // The first order box is raw material and the second is machines, as the pipeline checks
        // below show.
        page.FindAll("input[placeholder='Heute bestellen']")[0].Change("500");
        page.FindAll("input[placeholder='Heute bestellen']")[1].Change("2");
        FirmaUi.Button(page, "Ausführen").Click();
        Assert.Contains("an den Server gesendet", page.Markup);

        CompanyData data = server.ServerCompany(company.Id).Data;
        // The produce box writes the plan of the first manufacture item.
        Assert.Equal(40u, data.ManufactureItemsManager[0].PlannedProduction);
        Assert.Equal((4u, 1u), (data.ProductionEmployees.HirePipeline.NewestValue, data.ProductionEmployees.FirePipeline.NewestValue));
        Assert.Equal((500u, 2u), (data.RawMaterialPipeline.NewestValue, data.EnginePipeline.NewestValue));
    }

    [Fact]
    public void ShippingSendsPlannedDeliveries()
    {
        Company company = server.CreatePlayer("jakob", "Jakob AG");
        using FirmaUi ui = new(server.Address);
        var page = ui.RenderLoggedOn<ShippingPage>("jakob", "pw");
        Assert.Contains("Lokal versandbereit", page.Markup);
        // The second delivery box belongs to Tisch in Bern.
        page.FindAll("input[placeholder=Liefern]")[1].Change("7");
        FirmaUi.Button(page, "Ausführen").Click();

        CompanySubsidiary bern = server.ServerCompany(company.Id).Data.GetSubsidiaryByRegionName("Bern");
        Assert.Equal(7u, bern.GetProductInSubsidiaryByProductName("Tisch").PlannedDelivery);
    }

    [Fact]
    public void MarketingSendsPrices()
    {
        Company company = server.CreatePlayer("karl", "Karl AG");
        using FirmaUi ui = new(server.Address);
        var page = ui.RenderLoggedOn<MarketingPage>("karl", "pw");
        Assert.Contains("Marketingbericht", page.Markup);
        // The third price box belongs to Schrank in Bern.
        page.FindAll("input[placeholder=Preis]")[2].Change("120");
        FirmaUi.Button(page, "Ausführen").Click();

        CompanySubsidiary bern = server.ServerCompany(company.Id).Data.GetSubsidiaryByRegionName("Bern");
        Assert.Equal(120m, bern.GetProductInSubsidiaryByProductName("Schrank").Price);
    }

    [Fact]
    public void ManagementFoundsASubsidiaryAndListsTheLedger()
    {
        Company company = server.CreatePlayer("lena", "Lena AG");
        using FirmaUi ui = new(server.Address);
        var page = ui.RenderLoggedOn<ManagementPage>("lena", "pw");
        Assert.Contains("Startkapital", page.Markup);
        // The button in Basel's row founds a subsidiary there.
        page.FindAll("tr").First(row => row.TextContent.Contains("Basel")).QuerySelector("button")!.Click();

        Assert.True(server.ServerCompany(company.Id).Data.HasSubsidiaryInRegion("Basel"));
        // The ledger now lists two investment entries and two existing locations, so the page
        // refreshed after founding the subsidiary.
        Assert.Equal(2, page.FindAll("td").Count(cell => cell.TextContent == "Investitionen"));
        Assert.Equal(2, page.FindAll("b").Count(cell => cell.TextContent == "Existiert"));
    }

    [Fact]
    public void InfoShowsKindOfUiPlatformAndServerVersion()
    {
        using FirmaUi ui = new(server.Address);
        var page = ui.Render<InfoPage>();
        // The version shown is that of the GameServerHost assembly, read from the running server.
        Assert.Contains(new BaseLibrary.VersionLibrary(typeof(GameServerHost)).GetVersionString(), page.Find("em").TextContent);
        Assert.Contains("Kind of UI: Web (Blazor Server), platform: .NET", page.Markup);
        Assert.Contains("Game server address: " + server.Address, page.Markup);
    }

    [Fact]
    public void ConnectedPagesShowWelcomeAndHeaderWithCompanyAndGameDate()
    {
        server.CreatePlayer("mia", "Mia AG");
        using FirmaUi ui = new(server.Address);
        var settings = ui.RenderLoggedOn<SettingsPage>("mia", "pw");
        Assert.Contains("Willkommen zur Einstellingsseite von <b>Firma</b>.", settings.Markup);

        var page = ui.Render<ShippingPage>();
        // The header shows the active company and the server's game date in long date form.
        string date = ServerWorld.Data.TimerData.GetGameTime().ToLongDateString();
        Assert.Contains($"Firma <b>Mia AG</b> ({date})", page.Markup);
    }
}
