/*
 * Snapshot of a finance manager's transactions as report lines, built once in the constructor;
 * transactions added afterwards do not appear.
 */
using Melretec.ch.Firma.Game.Companies;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class FinanceReport
{
    public List<FinanceReportLine> Lines { get; set; } = new();
    public FinanceReport(FinanceManager financeManager)
    {
        foreach (FinanceTransaction transaction in financeManager.Transactions)
        {
            Lines.Add(new FinanceReportLine(transaction));
        }
    }

    public uint Count => (uint)Lines.Count;

    public FinanceReportLine this[int index]
    {
        get
        {
            // Checks the bounds itself, so a bad index raises IndexOutOfRangeException with a
            // report-specific message.
            if (index < 0 || index >= Lines.Count)
            {
                throw new IndexOutOfRangeException($"Index {index} is out of range for finance report.");
            }
            return Lines[index];
        }
    }
}
