/*
 * Runs one day of production for a company and books the energy used as a cost. It starts with a
 * day's budget of engine hours, worker hours and raw material and spends it on the planned
 * production of the manufacture items. ExecuteOneDay hands out work one unit per item per pass in
 * turn, so the items share the budget instead of the first item taking all of it. Fractions of a
 * unit carry over between days in PartiallyFinishedProducts. The budgets are set only in the
 * constructor, so a second ExecuteOneDay call on the same object continues with what is left.
 */
using System;

using Melretec.ch.Firma.Game.Worlds;

namespace Melretec.ch.Firma.Game.Companies
{
  public class ManufactureExecutor
  {
    /// <summary>
    /// Each engine and each production employee provides this many hours per day, e.g. 3 engines
    /// give 24 engine hours.
    /// </summary>
    private const double HOURS_PER_DAY = 8.0;

    #region Construction --------------------------------------------------------
    public ManufactureExecutor(CompanyData companyData, DateTime date)
    {
      Date = date;
      Data = companyData;
      AvailableEngineHours = HOURS_PER_DAY * companyData.EnginesManager.Count;
      AvailableWorkersHours = HOURS_PER_DAY * companyData.ProductionEmployees.Number;
      // Raw material is tracked as a double here so that partial units can consume fractions. It
      // is written back truncated to uint at the end of ExecuteOneDay.
      AvalableRawMaterials = companyData.RawMaterial;
    }
    #endregion Construction -----------------------------------------------------

    #region properties ----------------------------------------------------------
    public DateTime     Date                  { get; }
    public CompanyData  Data {  get; }
    public IWorld       World                 => Data.World;

    public double AvailableEngineHours  { get; set; }
    public double AvailableWorkersHours { get; set; }
    public double AvalableRawMaterials  { get; set; }
    public decimal EnergyCosts  { get; set; }
    #endregion properties -------------------------------------------------------

    #region public Methods ------------------------------------------------------
    /// <summary>
    /// On Saturday and Sunday nothing is produced and no cost is booked. ManufacturedLastTime keeps
    /// the values of the last working day.
    /// </summary>
    public void ExecuteOneDay()
    {
      EnergyCosts = decimal.Zero;
      if (Date.DayOfWeek == DayOfWeek.Sunday || Date.DayOfWeek == DayOfWeek.Saturday)
      {
        return;
      }

      foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
      {
        currentItem.ManufacturedLastTime = 0.0;
      }
      // Each pass gives every item one unit, or the rest of a started unit. The loop ends after a
      // pass in which no item completes a whole unit, which happens once the plans are done or a
      // resource runs short.
      bool anyItemExecuted = true;
      while (anyItemExecuted)
      {
        anyItemExecuted = false;
        foreach (ManufactureItem currentItem in Data.ManufactureItemsManager.ManufactureItems)
        {
          anyItemExecuted |= ManufactureOneItem(currentItem);
        }
      }
      Data.RawMaterial = (uint)AvalableRawMaterials;
      // The cost is booked as a negative amount; a day with zero energy cost adds no entry because
      // FinanceManager ignores zero amounts.
      Data.Finance.AddTransaction(Date, FinanceTransaction.TransactionType.ENERGY_COST, -EnergyCosts);
    }
    #endregion public Methods ---------------------------------------------------

    #region Private Methods -----------------------------------------------------
    /// <summary>
    /// Returns true only when a whole unit was completed, which keeps the loop in ExecuteOneDay
    /// going. Example: a stored 0.4 asks for 0.6; if resources allow only 0.3, manufactured becomes
    /// 0.7, which is stored as the new fraction, and false is returned.
    /// </summary>
    private bool ManufactureOneItem(ManufactureItem item)
    {
      if (item.PlannedProduction == 0)
      {
        return false;
      }

      double manufactured;
      // A started unit is finished first by asking only for the rest of it; the stored fraction
      // then counts towards the unit.
      if (item.PartiallyFinishedProducts > 0)
      {
        manufactured = ManufactureNumberOfItems(item, 1 - item.PartiallyFinishedProducts);
      }
      else
      {
        manufactured = ManufactureNumberOfItems(item, 1);
      }
      item.ManufacturedLastTime += manufactured;
      // ManufacturedLastTime counts only today's output, so the stored fraction is added after it.
      manufactured += item.PartiallyFinishedProducts;
      UpdateOrderedProduction(item, manufactured);
      
      return manufactured >= 1;
    }

    /// <summary>
    /// Execute the manufacturing of one item.
    /// </summary>
    /// <param name="item">Item to manufacture.</param>
    /// <param name="numberOfItems">Number of items to manufacture</param>
    /// <returns>
    /// how many items could be manufactured within given resources.
    /// Can be fractional if only less than one item could be manufactured.
    /// 
    /// </returns>
    private double ManufactureNumberOfItems(ManufactureItem item, double numberOfItems)
    {
      // Each quotient is how many units that resource alone could still make; the smallest limits
      // output, and the request caps it. Example: 16 engine hours at 4 per unit allow 4, 8 worker
      // hours at 2 allow 4, and 3 raw material at 1 allow 3, so a request of 1 gives 1.
      double engineHoursAvailable  = AvailableEngineHours / item.Product.EngineHoursPerUnit;
      double workerHoursAvailable  = AvailableWorkersHours / item.Product.ManHoursPerUnit;
      double rawMaterialsAvailable = AvalableRawMaterials / item.Product.RawMaterialPerUnit;

      double limitingResource = Math.Min(engineHoursAvailable, 
                                         Math.Min(workerHoursAvailable, rawMaterialsAvailable));

      if (limitingResource > numberOfItems)
      {
        limitingResource = numberOfItems;
      }

      AvailableEngineHours  -= limitingResource * item.Product.EngineHoursPerUnit;
      AvailableWorkersHours -= limitingResource * item.Product.ManHoursPerUnit;
      AvalableRawMaterials  -= limitingResource * item.Product.RawMaterialPerUnit;
      // Energy cost uses the engine hours actually spent, times PriceOfEnergy and Inflation.
      EnergyCosts += (decimal)limitingResource * (decimal)item.Product.EngineHoursPerUnit * World.Data.PriceOfEnergy * (decimal)World.Data.Inflation;

      return limitingResource;
    }
    /// <summary>
    /// Whole units leave the plan and become finished products. The rest replaces the old fraction,
    /// since manufactured already includes it.
    /// </summary>
    private static void UpdateOrderedProduction(ManufactureItem item, double manufactured)
    {
      if (manufactured <= 0)
      {
        return;
      }

      // When finishing a stored fraction, e.g. 0.4, the 0.6 made now completes the unit.
      double wholeNumbers = Math.Floor(manufactured);
      double fractionalNumber = manufactured - wholeNumbers;
      item.PlannedProduction -= (uint)wholeNumbers;
      item.FinishedProducts  += (uint)wholeNumbers;
      item.PartiallyFinishedProducts = fractionalNumber;
    }
    #endregion Private Methods --------------------------------------------------
  }
}
