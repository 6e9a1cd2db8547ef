/*
 * Wraps one finance transaction for a report row and exposes its date, category and amount as
 * display strings. Each of the three is computed from the wrapped transaction every time it is
 * read, so nothing is cached.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.Game.Companies;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class FinanceReportLine
{
    public FinanceReportLine(FinanceTransaction transaction)
    {
        Transaction = transaction;
    }

    /// <summary>
    /// Because the derived strings are read live, assigning a different transaction here changes
    /// all three at once.
    /// </summary>
    public FinanceTransaction Transaction { get; set; }

	public string Date => Transaction.Date.ToIsoDate();
	public string Category => TextForCategory();
	/// <summary>
	/// N2 gives two decimals with group separators in the current culture, for example 1234.5
	/// becomes "1,234.50" under en-US.
	/// </summary>
	public string Amount => $"{Transaction.Amount:N2}";

    private string TextForCategory()
    {
		// Maps each known transaction type to a German label; any type not listed falls through to
		// "Anderes".
		switch (Transaction.Type)
        {
            case FinanceTransaction.TransactionType.INITIAL: return "Startkapital";
            case FinanceTransaction.TransactionType.INVESTMENT_COST: return "Investitionen";
			case FinanceTransaction.TransactionType.HIRING_COSTS: return "Anstellungskosten";
			case FinanceTransaction.TransactionType.MANUFACTURING_SALARY: return "Löhne Produktion";
			case FinanceTransaction.TransactionType.SALES_SALARY: return "Löhne Verkauf";
			case FinanceTransaction.TransactionType.DEVELOPMENT_COST: return "Entwicklungskosten";
			case FinanceTransaction.TransactionType.RAW_MATERIAL_PURCHASE: return "Kauf Rohstoffe";
			case FinanceTransaction.TransactionType.ENERGY_COST: return "Energiekosten";
			case FinanceTransaction.TransactionType.SALES_INCOME: return "Verkäufe";
            default: return "Anderes";
        }
    }
}
