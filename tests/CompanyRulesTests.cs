/*
 * Checks the game's company rules directly against the engine, with no server running. It covers
 * the finance ledger and its monthly merge, one manufacturing day and the analyzer that reads it
 * back, firing, machine wear, subsidiaries with their deliveries, and the gRPC round trip of a
 * whole company. Tests that need a World build it inside a TempDirectory, which is disposed when
 * the test ends. The day-driven tests all step from MONDAY with AddDays, so a negative offset
 * lands on a weekend day.
 */
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.Game.Exceptions;
using Melretec.ch.Firma.Game.Worlds;
using Melretec.ch.Firma.gRPCContract.Proto;
using static Melretec.ch.Firma.Game.Companies.FinanceTransaction;

namespace Melretec.ch.Firma.Tests;

public class CompanyRulesTests
{
    /// <summary>
    /// A fixed UTC Monday, so MONDAY.AddDays(-1) is a Sunday and AddDays(1) is a Tuesday.
    /// </summary>
    private static readonly DateTime MONDAY = new(2025, 3, 3, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void LedgerSkipsZeroAndMonthMergeCollapsesThePreviousMonthPerType()
    {
        FinanceManager finance = FinanceManager.CreateDefault();
        // A zero amount is not booked, so Count stays at 1: the INITIAL entry that CreateDefault
        // adds.
        finance.AddTransaction(new DateTime(2025, 1, 10), TransactionType.ENERGY_COST, 0m);
        Assert.Equal(1u, finance.Count);
        finance.AddTransaction(new DateTime(2025, 1, 10), TransactionType.ENERGY_COST, -100m);
        finance.AddTransaction(new DateTime(2025, 1, 20), TransactionType.ENERGY_COST, -50m);
        finance.AddTransaction(new DateTime(2025, 1, 25), TransactionType.SALES_SALARY, -30m);
        finance.AddTransaction(new DateTime(2025, 2, 1), TransactionType.ENERGY_COST, -7m);
        // The balance is read before the merge to prove that merging moves no money.
        decimal balance = finance.Balance;

        // Only January is merged. The two energy costs (-100 and -50) collapse into one -150
        // entry, and the salary (-30) stays a separate entry of its own type. Both January entries
        // move to the month's last day, while the February -7 and the INITIAL entry are left
        // alone.
        finance.MergeTransactionsOfPreviousMonth(new DateTime(2025, 2, 1));

        Assert.Equal(balance, finance.Balance);
        // All booked costs: -100 - 50 - 30 - 7 = -187.
        Assert.Equal(FinanceManager.DEFAULT_INITIAL_BALANCE - 187m, finance.Balance);
        var january = finance.Transactions.Where(t => t.Date.Month == 1).ToList();
        Assert.Equal(2, january.Count);
        Assert.All(january, t => Assert.Equal(new DateTime(2025, 1, 31), t.Date));
        Assert.Equal(-150m, january.Single(t => t.Type == TransactionType.ENERGY_COST).Amount);
        Assert.Single(finance.Transactions, t => t.Type == TransactionType.INITIAL);
        Assert.Single(finance.Transactions, t => t.Amount == -7m);
        // The string "NONE" is refused with InconsistentGameData, even though NONE is a member of
        // the enum.
        Assert.Throws<InconsistentGameData>(() => ConvertStringToTransactionType("NONE"));
    }

    [Fact]
    public void ManufacturingSharesResourcesOnWeekdaysAndTheAnalyzerSumsIt()
    {
        using TempDirectory temp = new();
        World world = temp.CreateWorld();
        CompanyData data = new Company("Holz AG", "Bern", "anna", world).Data;
        // Two machines are added so engine hours are available for the day's run.
        data.EnginesManager.AddSeveralEngines(2);
        data.RawMaterial = 60;
        ManufactureItem chair = data.ManufactureItemsManager.GetManufactureItemByProductName("Stuhl");
        ManufactureItem table = data.ManufactureItemsManager.GetManufactureItemByProductName("Tisch");
        chair.PlannedProduction = 100;
        table.PlannedProduction = 100;

        // On the Sunday before MONDAY nothing is produced, even though material and plans are in
        // place.
        new ManufactureExecutor(data, MONDAY.AddDays(-1)).ExecuteOneDay();
        Assert.Equal(0u, chair.FinishedProducts);

        new ManufactureExecutor(data, MONDAY).ExecuteOneDay();
        // 60 raw material: rounds of one chair (5) and one table (12) until it runs out.
        Assert.Equal(4u, chair.FinishedProducts);
        // Three full rounds use 3 × 17 = 51 of the 60. A fourth chair takes 5 more, and the last 4
        // start a table: 4 / 12 = 1/3 of a table is partly made and no raw material remains.
        Assert.Equal(3u, table.FinishedProducts);
        // Finished units are subtracted from the plan: 100 - 4 = 96.
        Assert.Equal(96u, chair.PlannedProduction);
        Assert.Equal(0u, data.RawMaterial);
        Assert.Equal(4.0, chair.ManufacturedLastTime);
        Assert.Equal(1 / 3.0, table.PartiallyFinishedProducts, 6);
        ManufactureAnalyzer analyzer = new(data);
        // The analyzer works from the items' last manufacture, so it has to run after
        // ExecuteOneDay.
        Assert.Equal(8u + 13, analyzer.CalculateManHoursOfLastManufacture());
        Assert.Equal(4u + 6, analyzer.CalculateEngineHoursOfLastManufacture());
        // The day's energy cost is the last ledger entry and is negative, which is why its amount
        // is negated before being compared with the analyzer's N2-formatted string.
        FinanceTransaction energy = data.Finance.Transactions.Last();
        Assert.Equal(TransactionType.ENERGY_COST, energy.Type);
        Assert.Equal(analyzer.CalculateEneryCostsOfLastManufacture(), $"{-energy.Amount:N2}");

        // The started table is finished with the two thirds it still needs, then a new one begins.
        chair.PlannedProduction = 0;
        data.RawMaterial = 9;
        // On Tuesday, 8 of the 9 units finish the started table (2/3 of 12). The last unit is 1/12
        // of a new table.
        new ManufactureExecutor(data, MONDAY.AddDays(1)).ExecuteOneDay();
        Assert.Equal(4u, table.FinishedProducts);
        Assert.Equal(1 / 12.0, table.PartiallyFinishedProducts, 6);
    }

    [Fact]
    public void FiringMoreThanTheStaffLeavesNone()
    {
        using TempDirectory temp = new();
        CompanyData data = new Company("Holz AG", "Bern", "anna", temp.CreateWorld()).Data;
        // A one-day fire pipeline that fires 60 in the next step.
        data.ProductionEmployees.FirePipeline = new(1) { NewestValue = 60 };
        data.OnDayPassed(MONDAY);
        // Firing more than the current staff ends at zero; the unsigned count does not wrap
        // around.
        Assert.Equal(0u, data.ProductionEmployees.Number);
    }

    [Fact]
    public void MachinesKeepFullEfficiencyTwoYearsThenWearOutOverThreeMore()
    {
        DateTime bought = new(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        ManufacturingEngine engine = new(new GrpcManufacturingEngine { BuyDate = new GrpcDateTime(bought) });
        // Days are counted as 30-day months. At 23 months the engine is still at full efficiency;
        // at 42 months, 18 of the 36 wear months have passed, giving 0.5; at 61 months it is worn
        // out.
        Assert.Equal(1.0, engine.GetEfficiency(bought.AddDays(23 * 30)));
        Assert.Equal(0.5, engine.GetEfficiency(bought.AddDays(42 * 30)));
        Assert.Equal(0.0, engine.GetEfficiency(bought.AddDays(61 * 30)));
    }

    [Fact]
    public void SubsidiaryIsBookedAndReceivesPlannedGoodsAfterItsDistance()
    {
        using TempDirectory temp = new();
        World world = temp.CreateWorld();
        Company company = new("Holz AG", "Zürich", "anna", world);

        CompanySubsidiary subsidiary = company.AddNewSubsidiary("Basel");
        // A second subsidiary in the same region and a region the world does not know are both
        // refused.
        Assert.Throws<UnexpectedGameOperation>(() => company.AddNewSubsidiary("Basel"));
        Assert.Throws<UnexpectedGameOperation>(() => company.AddNewSubsidiary("Mars"));
        // Founding books the default investment as a negative ledger entry.
        Assert.Equal(-WorldData.DEFAULT_SUBSIDIARY_INVESTEMENT, company.Data.Finance.Transactions.Last().Amount);
        ProductInSubsidiary chairs = subsidiary.GetProductInSubsidiaryByProductName("Stuhl");
        // The OnTheWay pipeline has one slot per day of travel, so goods take 87 days to reach
        // Basel.
        Assert.Equal(87u, chairs.OnTheWay.Size);

        chairs.PlannedDelivery = 2;
        company.Data.ManufactureItemsManager.GetManufactureItemByProductName("Stuhl").FinishedProducts = 3;
        // One day moves 2 of the 3 finished chairs into the pipeline and clears the plan, leaving
        // 1 chair at home.
        new ProductDelivererToSubsidiary(company.Data, MONDAY).OneDayPassed();
        Assert.Equal(2u, chairs.OnTheWay.NewestValue);
        Assert.Equal(0u, chairs.PlannedDelivery);
        Assert.Equal(1u, company.Data.ManufactureItemsManager.GetManufactureItemByProductName("Stuhl").FinishedProducts);

        // After 87 more days the chairs have left the pipeline and are on stock.
        for (int day = 0; day < 87; day++)
            new ProductDelivererToSubsidiary(company.Data, MONDAY).OneDayPassed();
        Assert.Equal(2u, chairs.OnStock);
        // The last ledger entry is positive: 2 × 0.01 × 150 = 3.
        Assert.Equal(2 * 0.01m * 150m, company.Data.Finance.Transactions.Last().Amount);
    }

    [Fact]
    public void CompanyCrossesTheWireWithItsLedgerPipelinesAndSubsidiaries()
    {
        using TempDirectory temp = new();
        World world = temp.CreateWorld();
        Company company = new("Holz AG", "Zürich", "anna", world);
        company.AddNewSubsidiary("Bern").Products[1].Price = 12.34m;
        company.Data.RawMaterialPipeline.NewestValue = 500;
        company.Data.ProductionEmployees.HirePipeline.NewestValue = 3;
        company.Data.EnginesManager.AddSeveralEngines(1);
        company.Data.ManufactureItemsManager[2].PartiallyFinishedProducts = 0.25;

        // The copy is rebuilt from the gRPC message against the same world; the pipelines are
        // compared through ToString, which covers their contents.
        Company copy = new(company.ToGrpc(), world);

        Assert.Equal(company.Id, copy.Id);
        Assert.Equal(company.Data.Finance.Balance, copy.Data.Finance.Balance);
        Assert.Equal(company.Data.RawMaterialPipeline.ToString(), copy.Data.RawMaterialPipeline.ToString());
        Assert.Equal(company.Data.ProductionEmployees.HirePipeline.ToString(), copy.Data.ProductionEmployees.HirePipeline.ToString());
        Assert.Equal(1u, copy.Data.EnginesManager.Count);
        Assert.Equal(0.25, copy.Data.ManufactureItemsManager[2].PartiallyFinishedProducts);
        // The lowercase "bern" finds the subsidiary named "Bern", so the region lookup ignores
        // case.
        Assert.Equal(12.34m, copy.Data.GetSubsidiaryByRegionName("bern").Products[1].Price);
    }
}
