/*
 * Keeps a company's ledger of finance transactions together with a running balance that equals the
 * sum of the stored amounts. Every path that adds entries, whether from XML, gRPC or game code,
 * goes through AddTransaction, which drops zero amounts and updates Balance.
 * MergeTransactionsOfPreviousMonth uses FilteredTransactionLists to replace the previous month's
 * entries with one summed entry per type, then rebuilds Balance from the new list. WriteData and
 * ReadData, and CopyToGrpcList and FromGrpcTransactionList, are the matching save and transfer
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Melretec.ch.Firma.BaseLibrary.Exceptions;

using Google.Protobuf.Collections;

namespace Melretec.ch.Firma.Game.Companies
{
  public class FinanceManager
  {
    #region constants -----------------------------------------------------------
    public const string XML_ROOT_NODE_NAME = "FinanceManager";

    /// <summary>
    /// Amount of the INITIAL transaction that CreateDefault books when no saved finance data
    /// exists.
    /// </summary>
    public static readonly decimal DEFAULT_INITIAL_BALANCE = 10_000_000M;
    #endregion constants --------------------------------------------------------

    #region Construction -----------------------------------------------------------
    public FinanceManager()
    {}
    #endregion Construction -----------------------------------------------------

    #region Public Properties ---------------------------------------------------
    public List<FinanceTransaction> Transactions { get; private set; } = [];
    /// <summary>
    /// Changed only through AddTransaction and the reset in MergeTransactionsOfPreviousMonth, so it
    /// stays the sum of Transactions.
    /// </summary>
    public decimal          Balance      { get; private set; }
    public uint             Count        => (uint)Transactions.Count;

    /// <summary>
    /// Read-only access; an index outside 0 to Count - 1 throws IndexOutOfRangeException.
    /// </summary>
    public FinanceTransaction this[int index]
    {
      get
      {
        if (index < 0 || index >= Transactions.Count)
        {
          throw new IndexOutOfRangeException($"Index {index} is out of range for finance transaction collection.");
        }

        return Transactions[index];
      }
    }
    #endregion Public Properties ------------------------------------------------

    #region Public Methods ------------------------------------------------------
    public override string ToString() => $"Balance: {Balance:N2} / {Count} transactions";

    /// <summary>
    /// The window is the whole calendar month before date, e.g. 10 March 2024 gives 1 February to
    /// 29 February 2024. Entries outside the window and every INITIAL entry are kept as they are.
    /// The remaining February entries become one entry per type dated 29 February. Balance is reset
    /// and recomputed by re-adding the kept list, so a merged type whose amounts sum to zero
    /// disappears. Sort orders by Date only.
    /// </summary>
    public void MergeTransactionsOfPreviousMonth(DateTime date)
    {
      DateTime monthBefore  = date.AddMonths(-1);
      DateTime firstDayDate = new(monthBefore.Year, monthBefore.Month, 1);
      // GetLastDayOfLastMonth takes date itself, not monthBefore, because it already steps back
      // one month.
      DateTime lastDayDate  = new(monthBefore.Year, monthBefore.Month, GetLastDayOfLastMonth(date));

      FilteredTransactionLists filteredList   = GenerateFilteredList(firstDayDate, lastDayDate);
      List<FinanceTransaction> filteredOutTransactions = [];
      foreach (FinanceTransaction currTransaction in Transactions)
      {
        // The window takes whole days, so an entry later on the last day is merged too.
        if (!TransactionIsWithinPeriod(currTransaction, firstDayDate, lastDayDate) ||
            currTransaction.Type == FinanceTransaction.TransactionType.INITIAL)
        {
          filteredOutTransactions.Add(currTransaction);
        }
      }
      filteredOutTransactions.AddRange(filteredList.GetMergedTransactionList());

      Transactions = [ ];
      Balance      = 0.0m;
      AddListOfTransactions(filteredOutTransactions);
      Transactions.Sort();
    }

    /// <summary>
    /// Zero amounts are ignored, so they neither appear in the list nor change Balance; negative
    /// amounts lower it.
    /// </summary>
    public void AddTransaction(FinanceTransaction transaction)
    {
      if (transaction.Amount != 0.00m)
      {
        Transactions.Add(transaction);
        Balance += transaction.Amount;
      }
    }
    public void AddTransaction(DateTime date, FinanceTransaction.TransactionType type, decimal amount)
    {
      AddTransaction(new FinanceTransaction { Amount = amount, Type = type, Date = date });
    }

    /// <summary>
    /// Appends to grpcList without clearing it first, so duplicates are avoided only if the caller
    /// passes an empty list.
    /// </summary>
    public void CopyToGrpcList(RepeatedField<gRPCContract.Proto.GrpcFinanceTransaction> grpcList)
    {
      foreach (FinanceTransaction transaction in Transactions)
      {
        grpcList.Add(transaction.ToGrpc());
      }
    }

    #endregion Public Methods ---------------------------------------------------

    #region Public static Methods -----------------------------------------------
    /// <summary>
    /// Rebuilds a manager by re-adding each converted transaction, so Balance is recomputed rather
    /// than transferred. An empty list gives an empty manager with balance zero, unlike ReadData.
    /// </summary>
    public static FinanceManager FromGrpcTransactionList(RepeatedField<gRPCContract.Proto.GrpcFinanceTransaction> grpcTransactionList)
    {
      FinanceManager result = new();

      foreach (gRPCContract.Proto.GrpcFinanceTransaction currGrpcTransaction in grpcTransactionList)
      {
        result.AddTransaction(FinanceTransaction.FromGrpc(currGrpcTransaction));
      }

      return result;
    }


    /// <summary>
    /// Looks for a FinanceManager child of rootNode; if it is missing, the result is the default
    /// ledger holding only the initial balance. Otherwise each child node is read as one
    /// transaction.
    /// </summary>
    public static FinanceManager ReadData(XmlNode rootNode)
    {
      XmlNode? financeNode = rootNode.SelectSingleNode(XML_ROOT_NODE_NAME);

      if (financeNode == null)
      {
        return CreateDefault();
      }
      else
      {
        FinanceManager result = new FinanceManager();

        foreach (XmlNode currNode in financeNode)
        {
          FinanceTransaction transaction = FinanceTransaction.ReadData(currNode);
          result.AddTransaction(transaction);
        }

        return result;
      }
    }

    public void WriteData(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(XML_ROOT_NODE_NAME);

      foreach (FinanceTransaction transaction in Transactions)
      {
        transaction.WriteData(xmlWriter);
      }

      xmlWriter.WriteEndElement();
    }

    public static FinanceManager CreateDefault()
    {
      FinanceManager result = new();

      result.AddTransaction(new FinanceTransaction
      {
        Date   = DateTime.UtcNow,
        Amount = DEFAULT_INITIAL_BALANCE,
        Type   = FinanceTransaction.TransactionType.INITIAL,
      });

      return result;
    }

    /// <summary>
    /// Builds the first day of the given month and steps back one day, e.g. 15 March 2024 gives 29
    /// February 2024 and so 29.
    /// </summary>
    public static int GetLastDayOfLastMonth(DateTime month)
    {
      DateTime currentMonth = new(month.Year, month.Month, 1);
      DateTime date         = currentMonth.AddDays(-1);
      
      return date.Day;
    }

    #endregion Public static methods --------------------------------------------

    #region Private methods -----------------------------------------------------
    private void AddListOfTransactions(List<FinanceTransaction> transactions)
    {
      foreach (FinanceTransaction currentTransaction in transactions)
      {
        AddTransaction(currentTransaction);
      }
    }

    private FilteredTransactionLists GenerateFilteredList(DateTime firstDate, DateTime lastDate)
    {
      FilteredTransactionLists filteredList = new FilteredTransactionLists(lastDate);

      foreach (FinanceTransaction transaction in Transactions)
      {
        if (TransactionIsWithinPeriod(transaction, firstDate, lastDate))
        {
          filteredList.AddTransaction(transaction);
        }
      }

      return filteredList;
    }

    /// <summary>
    /// Both bounds are inclusive days; the transaction's time of day is not counted.
    /// </summary>
    private static bool TransactionIsWithinPeriod (FinanceTransaction transaction, DateTime firstDate, DateTime lastDate)
    {
      // Example: with firstDate 1 February and lastDate 29 February, a transaction on 29 February
      // at 15:00 gives differences of 28 and 0 and is inside. One on 1 March gives -1 against the
      // last bound and is outside.
      double diffFromFirstDate = (transaction.Date.Date - firstDate).TotalDays;
      double diffFromLastDate  = (lastDate - transaction.Date.Date).TotalDays;
      return (diffFromFirstDate >= 0.0 && diffFromLastDate  >= 0.0 );
    }
    #endregion Private methods --------------------------------------------------
  }
}
