/*
 * Represents one dated ledger entry with a signed amount and a category, and converts it to and
 * from XML and gRPC. Both readers map the stored category text back through
 * ConvertStringToTransactionType. The enum name written by WriteData and ToGrpc must therefore
 * match one of its cases. CompareTo orders entries by date, which FinanceManager relies on when it
 * sorts its list.
 */
using System;
using System.Xml;

using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.gRPCContract;
using Melretec.ch.Firma.Game.Exceptions;

namespace Melretec.ch.Firma.Game.Companies
{
  public class FinanceTransaction : IComparable
  {
    #region Public enum TransactionType -----------------------------------------
    /// <summary>
    /// Stored as enum names in XML and gRPC, so renaming a member changes the saved text and needs
    /// a matching case in ConvertStringToTransactionType.
    /// </summary>
    public enum TransactionType
    {
      /// <summary>
      /// Has no case in ConvertStringToTransactionType, so a NONE entry that is written out fails
      /// when it is read back.
      /// </summary>
      NONE,
      INITIAL,
      INVESTMENT_COST,
      ENERGY_COST,
      MANUFACTURING_SALARY,
      SALES_SALARY,
      DEVELOPMENT_COST,
      RAW_MATERIAL_PURCHASE,
      HIRING_COSTS,
      TRANSPORTATION_COSTS,
      SALES_INCOME
    }
    #endregion Public enum TransactionType -------------------------------------

    #region Public Properties ---------------------------------------------------
    public DateTime           Date   { get; set; }
    public decimal            Amount { get; set; }
    public TransactionType    Type   { get; set; }
    /// <summary>
    /// Zero counts as income because the check is &gt;= 0.
    /// </summary>
    public bool               IsIncome => Amount >= 0.00m;
    #endregion Public Properties ------------------------------------------------

    #region Construction -----------------------------------------------------------
    public FinanceTransaction(){}
    #endregion Construction -----------------------------------------------------

    #region Public methods ------------------------------------------------------
    public override string ToString()
    {
      return $"{Date.ToIso()}: {Amount:N2} - {Type}";
    }
    #endregion Public Methods ---------------------------------------------------

    #region private constants ---------------------------------------------------
    private const string XML_ROOT_KEY = "Transaction";
    private const string XML_DATE_KEY = "Date";
    private const string XML_AMOUNT_KEY = "Amount";
    /// <summary>
    /// The element named Description holds the transaction type name, not free text.
    /// </summary>
    private const string XML_DESCRIPTION_KEY = "Description";
    #endregion private constants --------- ---------------------------------------

    #region Public static methods -----------------------------------------------
    /// <summary>
    /// Writes a Transaction element with Date in ISO form, Amount and the type name as child
    /// elements, the layout ReadData expects.
    /// </summary>
    public void WriteData(XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement(XML_ROOT_KEY);
      xmlWriter.WriteElementString(XML_DATE_KEY, Date.ToIso());
      xmlWriter.WriteElementString(XML_AMOUNT_KEY, Amount.ToString());
      xmlWriter.WriteElementString(XML_DESCRIPTION_KEY, Type.ToString());
      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Reads the three child elements written by WriteData; an unknown type name makes
    /// ConvertStringToTransactionType throw InconsistentGameData.
    /// </summary>
    public static FinanceTransaction ReadData(XmlNode xmlNode)
    {
      FinanceTransaction newTransaction = new()
      {
        Date = ConfigurationLibrary.GetSingleUtcDateTimeValue(xmlNode, XML_DATE_KEY),
        Amount = ConfigurationLibrary.GetSingleDecimalValue(xmlNode, XML_AMOUNT_KEY),
        Type = ReadTransactionType(xmlNode)
      };

      return newTransaction;
    }

    /// <summary>
    /// The type crosses gRPC as its name string, and FromGrpc turns it back with
    /// ConvertStringToTransactionType.
    /// </summary>
    public gRPCContract.Proto.GrpcFinanceTransaction ToGrpc()
    {
      return new gRPCContract.Proto.GrpcFinanceTransaction
      {
        Amount = Amount,
        Type = Type.ToString(),
        Date = Date.ToGrpcDateTime()
      };
    }

    public static FinanceTransaction FromGrpc(gRPCContract.Proto.GrpcFinanceTransaction grpcFinanceTransaction)
    {
      return new FinanceTransaction
      {
        Type = ConvertStringToTransactionType(grpcFinanceTransaction.Type),
        Amount = grpcFinanceTransaction.Amount.ToDecimal(),
        Date = grpcFinanceTransaction.Date.ToDateTime()
      };
    }
    #endregion Public static methods --------------------------------------------

    #region IComparable members -------------------------------------------------
    /// <summary>
    /// Any object that is not a FinanceTransaction, null included, compares as smaller than this
    /// entry. Entries with equal dates compare as 0, and their order after List.Sort is not fixed.
    /// </summary>
    public int CompareTo(object? obj)
    {
      if (obj is not FinanceTransaction other)
      {
        return 1;
      }

      return Date.CompareTo(other.Date);
    }
    #endregion IComparable members ----------------------------------------------

    #region Private methods -----------------------------------------------------
    private static TransactionType ReadTransactionType(XmlNode xmlNode)
    {
      string typeString = ConfigurationLibrary.GetSingleStringValue(xmlNode, XML_DESCRIPTION_KEY);
      return ConvertStringToTransactionType(typeString);
    }
    #endregion Private methods --------------------------------------------------

    /// <summary>
    /// Matches the exact, case-sensitive enum names; any other string, including NONE or a
    /// lower-case name, throws InconsistentGameData.
    /// </summary>
    public static FinanceTransaction.TransactionType ConvertStringToTransactionType(string transactionTypeString)
    {
      TransactionType type;

      switch (transactionTypeString)
      {
      case "INITIAL":
        type = TransactionType.INITIAL;
        break;
      case "INVESTMENT_COST":
        type = TransactionType.INVESTMENT_COST;
        break;
      case "ENERGY_COST":
        type = TransactionType.ENERGY_COST;
        break;
      case "MANUFACTURING_SALARY":
        type = TransactionType.MANUFACTURING_SALARY;
        break;
      case "SALES_SALARY":
        type = TransactionType.SALES_SALARY;
        break;
      case "SALES_INCOME":
        type = TransactionType.SALES_INCOME;
        break;
      case "DEVELOPMENT_COST":
        type = TransactionType.DEVELOPMENT_COST;
        break;
      case "RAW_MATERIAL_PURCHASE":
        type = TransactionType.RAW_MATERIAL_PURCHASE;
        break;
      case "HIRING_COSTS":
        type = TransactionType.HIRING_COSTS;
        break;
      case "TRANSPORTATION_COSTS":
        type = TransactionType.TRANSPORTATION_COSTS;
        break;
      default:
        throw new InconsistentGameData("Read invalid transaction type '" + transactionTypeString + "'.");
      }

      return type;
    }
  }
}
