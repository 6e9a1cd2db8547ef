/*
 * Renders the shared Blazor pages and controls with bUnit through FirmaUi and checks what they
 * decide on their own: input validation and its messages, the number checks in the client
 * executors, the category labels of finance report lines, and the settings file. NO_SERVER is an
 * address where nothing answers, so every ping or logon fails and the pages show their no-server
 * paths. Tests that need game objects build a ClientWorld by hand instead of loading one from a
 * server.
 */
using Bunit;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.UI.Shared.Controls;
using Melretec.ch.Firma.UI.Shared.Exceptions;
using Melretec.ch.Firma.UI.Shared.Library;
using Melretec.ch.Firma.UI.Shared.Pages;
using Melretec.ch.Firma.UI.Shared.Services;
using Microsoft.Extensions.DependencyInjection;
using static Melretec.ch.Firma.Game.Companies.FinanceTransaction;

namespace Melretec.ch.Firma.Tests;

/// <summary>
/// What the shared pages decide without a game server.
/// </summary>
public class UiSharedTests
{
    /// <summary>
    /// Port 1 on the loopback address, so connection attempts fail quickly.
    /// </summary>
    private const string NO_SERVER = "http://127.0.0.1:1";

    [Fact]
    public void ConnectedPageWithoutLogonShowsTheConnectionControl()
    {
        using FirmaUi ui = new(NO_SERVER);
        // Without a logon, the page shows the connection control in place of its own content.
        var page = ui.Render<ProductionPage>();
        Assert.Contains("Verbinde mit Spiel-Server", page.Markup);
        Assert.DoesNotContain("Anzahl Personal", page.Markup);
        Assert.NotNull(page.Instance.ConnectionControl);
    }

    [Fact]
    public void ConnectionControlNamesAnEmptyOrUnreachableAddress()
    {
        using FirmaUi ui = new(NO_SERVER);
        var control = ui.Render<ConnectionControl>();
        // When the server cannot be reached, the control names the failure and stays not
        // connected.
        FirmaUi.Button(control, "Verbinden").Click();
        Assert.Contains("Server nicht erreichbar", control.Markup);
        Assert.Contains("Status: Nicht verbunden", control.Markup);

        // An empty address gets its own message instead of a connection error.
        control.Find("input[placeholder='Server Adresse']").Change("");
        FirmaUi.Button(control, "Verbinden").Click();
        Assert.Contains("Bitte geben Sie eine Serveradresse ein.", control.Markup);
    }

    [Theory]
    [InlineData("", "Server address is empty.")]
    [InlineData(NO_SERVER, "Ping Error: ")]
    public void InfoPageNamesAnEmptyOrUnreachableServer(string address, string expected)
    {
        using FirmaUi ui = new(address);
        // The InfoPage puts its message in the em element, in English, and each case is checked
        // only by its start.
        Assert.StartsWith(expected, ui.Render<InfoPage>().Find("em").TextContent);
    }

    [Fact]
    public void NewGamerPageShowsEachValidationMessage()
    {
        using FirmaUi ui = new(NO_SERVER);
        var page = ui.Render<NewGamerPage>();
        // With no server there are no regions to choose from.
        Assert.Contains("Keine Regionen verfügbar.", page.Markup);
        // Each click on save shows the first rule the form still breaks, so the fields are filled
        // one by one in the order the page checks them.
        void Save(string expected)
        {
            FirmaUi.Button(page, "Speichern").Click();
            Assert.Contains(expected, page.Markup);
        }
        Save("Bitte Benutzername angeben.");
        page.Find("input[placeholder=Kontoname]").Change("anna");
        Save("Bitte Passwort angeben.");
        page.Find("input[placeholder=Passwort]").Change("eins");
        page.Find("input[placeholder=Bestätigung]").Change("zwei");
        Save("Passwörter stimmen nicht überein.");
        page.Find("input[placeholder=Bestätigung]").Change("eins");
        page.Find("input[placeholder=Email]").Change("keine adresse");
        Save("Email-Adresse ist nicht gültig.");
        // Clearing the email skips its check: an empty email passes and the next message is about
        // the company name.
        page.Find("input[placeholder=Email]").Change("");
        Save("Bitte Firmennamen angeben.");
        page.Find("input[placeholder=Firmenname]").Change("Anna AG");
        Save("Bitte Region auswählen.");
    }

    [Fact]
    public void ExecutorsRejectWhatIsNoNumber()
    {
        using FirmaUi ui = new(NO_SERVER);
        ClientWorld world = ui.Services.GetRequiredService<ClientWorld>();
        // Default regions let the company be placed in Zürich and the subsidiary in Bern without a
        // server.
        world.RegionsManager.CreateDefaultRegions();
        world.ActiveCompany = new Company("Anna AG", "Zürich", "anna", world);
        world.ActiveCompany.AddNewSubsidiary("Bern");

        ProductionPage production = ui.Render<ProductionPage>().Instance;
        // The manufacture items are set by hand because no server loaded them.
        production.ManufactureItemsManager = world.ActiveCompany.Data.ManufactureItemsManager;
        // A word in place of a whole number makes the executor throw InputException with the value
        // quoted.
        production.HireToday = "zehn";
        var error = Assert.Throws<InputException>(() => new ClientProductionExecutor(production).ExecuteProductionControl());
        Assert.Equal("Der Wert 'zehn' ist ungültig. Bitte ganzzahligen Wert verwenden.", error.Message);

        ShippingPage shipping = ui.Render<ShippingPage>().Instance;
        // A negative planned delivery is refused as negative or too large.
        shipping.SubsidiaryReport = [new SubsidiaryLine { RegionName = "Bern", ProductName = "Stuhl", PlannedDelivery = "-1" }];
        error = Assert.Throws<InputException>(() => new ClientShippingExecutor(shipping).ExecuteShippingInput());
        Assert.Contains("ist negativ oder zu gross", error.Message);

        MarketingPage marketing = ui.Render<MarketingPage>().Instance;
        marketing.SubsidiaryReport = [new SubsidiaryLine { RegionName = "Bern", ProductName = "Stuhl", Price = "-5" }];
        error = Assert.Throws<InputException>(() => new ClientPriceSetExecutor(marketing).ExecutePriceSetting());
        Assert.Equal("Der Wert '-5' ist negativ. Bitte positiven Wert verwenden.", error.Message);
        // A price that is no number at all is refused too.
        marketing.SubsidiaryReport[0].Price = "billig";
        Assert.Throws<InputException>(() => new ClientPriceSetExecutor(marketing).ExecutePriceSetting());
    }

    [Fact]
    public void OnlyTheServersWorldLetsCompaniesRunTheirDays()
    {
        using TempDirectory temp = new();
        // Only the server's World sets a day handler on its timer; ClientWorld leaves it null, so
        // company days never run on the client.
        Assert.NotNull(new Game.Worlds.World(temp.Path, temp.Logger).Timer.OnDayPassed);
        Assert.Null(new ClientWorld(temp.Logger).Timer.OnDayPassed);
    }

    [Fact]
    public void FinanceReportLineNamesEachTransactionType()
    {
        // TRANSPORTATION_COSTS shares the "Anderes" label with NONE.
        Dictionary<TransactionType, string> expected = new()
        {
            [TransactionType.NONE] = "Anderes",
            [TransactionType.INITIAL] = "Startkapital",
            [TransactionType.INVESTMENT_COST] = "Investitionen",
            [TransactionType.ENERGY_COST] = "Energiekosten",
            [TransactionType.MANUFACTURING_SALARY] = "Löhne Produktion",
            [TransactionType.SALES_SALARY] = "Löhne Verkauf",
            [TransactionType.DEVELOPMENT_COST] = "Entwicklungskosten",
            [TransactionType.RAW_MATERIAL_PURCHASE] = "Kauf Rohstoffe",
            [TransactionType.HIRING_COSTS] = "Anstellungskosten",
            [TransactionType.TRANSPORTATION_COSTS] = "Anderes",
            [TransactionType.SALES_INCOME] = "Verkäufe"
        };
        // Loops over every enum value, so a new transaction type without an entry in the expected
        // labels fails with KeyNotFoundException.
        foreach (TransactionType type in Enum.GetValues<TransactionType>())
        {
            FinanceReportLine line = new(new FinanceTransaction { Type = type, Amount = -1234.5m, Date = new DateTime(2025, 3, 9) });
            Assert.Equal(expected[type], line.Category);
            // The date is written as year-month-day with two-digit month and day.
            Assert.Equal("2025-03-09", line.Date);
        }
    }

    [Fact]
    public void UserInterfaceSettingsWriteAndReadBackTheirFile()
    {
        using TempDirectory temp = new();
        UserInterfaceSettings settings = new(temp.Path, temp.Logger);
        // Initialize creates the settings file when it is missing.
        settings.Initialize();
        Assert.True(settings.RepositoryFileExists);
        settings.ServerAddress = "http://127.0.0.1:5100";
        settings.UserName = "anna";
        settings.AutomaticLogon = true;
        settings.LoggerSettings.LoggingLevel = BaseLibrary.Loggers.ILogger.LoggingLevel.Debug;
        settings.Save();

        // A second instance on the same path reads back everything that Save wrote.
        UserInterfaceSettings read = new(temp.Path, temp.Logger);
        read.Initialize();
        Assert.Equal("http://127.0.0.1:5100", read.ServerAddress);
        Assert.Equal("anna", read.UserName);
        Assert.True(read.AutomaticLogon);
        Assert.Equal(BaseLibrary.Loggers.ILogger.LoggingLevel.Debug, read.LoggerSettings.LoggingLevel);
    }
}
