/*
 * Runs a game world three times over the same temporary directory to check that a company set up
 * in the first run keeps running and is stored correctly. The first world is initialised, given a
 * user and a company, and shut down. The second runs on a fast timer for about nine game days
 * while the ledger fills. The third holds the timer still so it can be compared with the second
 * world's final state. A truncated companies file must then stop initialisation with an
 * XmlException.
 */
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;
using static Melretec.ch.Firma.Game.Companies.FinanceTransaction;

namespace Melretec.ch.Firma.Tests;

public class WorldTests
{
    /// <summary>
    /// 4,320,000 ticks a day: one game day every 20 ms.
    /// </summary>
    private const int FAST_SPEED_FACTOR = 4_320_000;

    [Fact]
    public void WorldRunsTheCompanysDaysAndContinuesAfterRestart()
    {
        using TempDirectory temp = new();
        World first = new(temp.Path, temp.Logger);
        first.Initialize();
        Assert.True(first.GamersManager.GetGamer(GamerManager.DEFAULT_ADMIN_ACCOUNT).IsAdmin);
        Assert.Equal(4, first.RegionsManager.Regions.Count);
        Assert.Equal(3, first.Data.ProductsManager.Count);
        first.GamersManager.AddUser(new User { Id = "anna", Name = "Anna", Password = "key", AccessRight = AccessRight.User });
        Company company = new("Holz AG", "Zürich", "anna", first);
        company.AddNewSubsidiary("Bern");
        company.Data.RawMaterialPipeline.NewestValue = 500;
        company.Data.ProductionEmployees.HirePipeline.NewestValue = 2;
        company.Data.SalesEmployees.Number = 25;
        company.Data.SalesEmployees.FirePipeline.NewestValue = 1;
        first.CompaniesManager.AddCompany(company);
        // Shutdown must come before the timer change and the second start, because the second
        // world reads the user and company from temp.Path.
        first.Shutdown();

        // Monday 20 January 2025; the company's days run until past the salary day, the 25th.
        temp.SetTimer(FAST_SPEED_FACTOR, "2025-01-20 08:00:00");
        World second = new(temp.Path, temp.Logger);
        second.Initialize();
        DateTime stop = new(2025, 1, 29, 8, 0, 0);
        // SpinUntil gives up after 30 s and its result is ignored; a timeout leaves the game time
        // below stop, so the InRange check fails instead.
        SpinWait.SpinUntil(() => second.Data.TimerData.GetGameTime() >= stop, TimeSpan.FromSeconds(30));
        second.Shutdown();
        DateTime gameTime = second.Data.TimerData.GetGameTime();
        // At one game day every 20 ms, time keeps running between the spin check and Shutdown, so
        // the upper bound allows for that overshoot.
        Assert.InRange(gameTime, stop, new DateTime(2025, 2, 20));

        CompanyData data = second.CompaniesManager.GetCompany(company.Id).Data;
        var ledger = data.Finance.Transactions;
        // Summing every purchase means the 500 units ordered must total -1000, whether they were
        // booked once or in parts.
        Assert.Equal(-1000m, ledger.Where(t => t.Type == TransactionType.RAW_MATERIAL_PURCHASE).Sum(t => t.Amount));
        Assert.Equal(CompanyData.DEFAULT_RAW_MATERIAL + 500, data.RawMaterial);
        Assert.Equal(-2 * WorldData.DEFAULT_HIRING_COSTS, ledger.Where(t => t.Type == TransactionType.HIRING_COSTS).Sum(t => t.Amount));
        Assert.Equal(2u, data.ProductionEmployees.HirePipeline.GetSum());
        Assert.Equal(-50 * 0.8m * WorldData.DEFAULT_BASE_SALARY, ledger.Single(t => t.Type == TransactionType.MANUFACTURING_SALARY).Amount);
        FinanceTransaction salesSalary = ledger.Single(t => t.Type == TransactionType.SALES_SALARY);
        // Comparing a tuple checks the booking day, with its time dropped by .Date, and the amount
        // in one assertion.
        Assert.Equal((new DateTime(2025, 1, 25), -25 * WorldData.DEFAULT_BASE_SALARY), (salesSalary.Date.Date, salesSalary.Amount));

        // A speed factor of 0 holds the timer, so the third start shows exactly what was written.
        temp.SetTimer(0);
        World third = new(temp.Path, temp.Logger);
        third.Initialize();
        // Both times are formatted with "s", so they only have to match to the second.
        Assert.Equal(gameTime.ToString("s"), third.Data.TimerData.GetGameTime().ToString("s"));
        Assert.True(third.GamersManager.Exists("anna"));
        Assert.Equal("Zürich", third.CompaniesManager.GetCompany(company.Id).RegionName);
        CompanyData reread = third.CompaniesManager.GetCompany(company.Id).Data;
        Assert.Equal(data.Finance.Balance, reread.Finance.Balance);
        Assert.Equal(data.RawMaterialPipeline.ToString(), reread.RawMaterialPipeline.ToString());
        Assert.Equal(data.ProductionEmployees.HirePipeline.ToString(), reread.ProductionEmployees.HirePipeline.ToString());
        Assert.Equal(125u, reread.GetSubsidiaryByRegionName("Bern").Products[0].OnTheWay.Size);
        Assert.Equal(1u, reread.SalesEmployees.FirePipeline.GetSum());
        third.Shutdown();

        // A damaged companies file stops the start, so no later save writes a shorter list over it.
        string companiesFile = Path.Combine(temp.Path, CompanyManagerConfigurationFile.XML_FILE_NAME);
        // The slice throws if the file has fewer than 300 characters.
        File.WriteAllText(companiesFile, File.ReadAllText(companiesFile)[..300]);
        Assert.Throws<System.Xml.XmlException>(() => new World(temp.Path, temp.Logger).Initialize());
    }
}
