/*
 * Collects the transactions of one period and collapses them into one summed transaction per type.
 * Each merged transaction carries the period's date given at construction. AddTransaction fills
 * both lists as data arrives, and GetMergedTransactionList reads them afterwards. FinanceManager
 * uses this to merge a past month into a few entries.
 */
using System;
using System.Collections.Generic;

using Melretec.ch.Firma.Game.Exceptions;

namespace Melretec.ch.Firma.Game.Companies
{
  public class FilteredTransactionLists
  {
    #region Construction --------------------------------------------------------
    public FilteredTransactionLists(DateTime date)
    {
      Date = date;
      Transactions = [];
      TransactionTypes = [];
    }
    #endregion Construction -----------------------------------------------------

    #region Properties ----------------------------------------------------------
    public DateTime Date { get; }
    public List<FinanceTransaction> Transactions;
    public List<FinanceTransaction.TransactionType> TransactionTypes;
    #endregion Properties -------------------------------------------------------

    #region Public methods ------------------------------------------------------
    /// <summary>
    /// INITIAL entries are dropped here, so the starting balance is never folded into a merged sum.
    /// A type is recorded in TransactionTypes only the first time it is seen, which keeps that list
    /// free of duplicates and in first-seen order.
    /// </summary>
    public void AddTransaction(FinanceTransaction transaction)
    {
      if (transaction.Type == FinanceTransaction.TransactionType.INITIAL)
      {
        return;
      }

      Transactions.Add(transaction);
      if (!TransactionTypeIsInList(transaction.Type))
      {
        TransactionTypes.Add(transaction.Type);
      }
    }

    /// <summary>
    /// Builds one result per entry of TransactionTypes, in that order, by scanning all stored
    /// transactions for each type. For example, three ENERGY_COST entries of -100, -200 and -50
    /// yield one ENERGY_COST of -350 dated Date. With no transactions added the result is empty.
    /// </summary>
    public List<FinanceTransaction> GetMergedTransactionList()
    {
      List<FinanceTransaction> mergedList = [ ];

      foreach (FinanceTransaction.TransactionType currentType in TransactionTypes)
      {
        FinanceTransaction mergedTransaction = new()
        {
          Type = currentType, 
          Date = Date, 
          Amount = 0.00m
        };
        foreach (FinanceTransaction currTransaction in Transactions)
        {
          if (currentType == currTransaction.Type)
          {
            mergedTransaction.Amount += currTransaction.Amount;
          }
        }
        mergedList.Add(mergedTransaction);
      }

      return mergedList;
    }
    #endregion Public methods ---------------------------------------------------

    #region Private methods -----------------------------------------------------
    private bool TransactionTypeIsInList(FinanceTransaction.TransactionType transactionType)
    {
      return TransactionTypes.Contains(transactionType);
    }
    #endregion Private Methods --------------------------------------------------
  }
}
