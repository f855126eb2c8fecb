/*
 * Holds a payer's balance totals and per-user responsibility rows. Each static getter creates an
 * empty summary and passes it to the school's financial data provider as the object to write into.
 * The responsibility getter also maps the rows the provider returns into PayerResponsibility
 * items. The two getters fill different parts, so a summary from PayerTransactionsSummaryGet keeps
 * a null Responsibility list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel.nTools;
using NLog;

namespace sellaRel.nFinancials
{
  [DataContract]
  public class PayerTransactionsSummary : IPayerTransactionsSummary
  {
    [DataMember]
    public decimal StartingBalance { get; set; }
    [DataMember]
    public decimal AmountBilled { get; set; }
    [DataMember]
    public decimal AmountPaid { get; set; }
    [DataMember]
    public decimal MinimumDue { get; set; }
    [DataMember]
    public decimal PastDue { get; set; }
    [DataMember]
    public DateTime DueDate { get; set; }

    /// <summary>
    /// Null until a value is set. While null, OutstandingBalance is computed from the other totals;
    /// once set, it can never go back to being computed.
    /// </summary>
    private decimal? _balance;
    [DataMember]
    public decimal OutstandingBalance
    {
      // Example: StartingBalance 100, AmountBilled 250 and AmountPaid 80 give 270. An explicitly
      // set 0 is returned as 0, not recomputed.
      get
      {
        if (_balance == null)
          return this.StartingBalance + this.AmountBilled - this.AmountPaid;
        else
          return _balance.GetValueOrDefault();
      }
      set
      {
        _balance = value;
      }
    }

    [DataMember]
    public List<PayerResponsibility> Responsibility { get; set; }

    /// <summary>
    /// Row type for the Responsibility list, filled from the provider's columns named in DALColumn.
    /// The name and grad year fields are scrubbed on set, like the other text fields.
    /// </summary>
    [DataContract]
    public class PayerResponsibility
    {
      [DataMember, DALColumn("minimum_due")]
      public decimal MinimumDue { get; set; }
      [DataMember, DALColumn("balance")]
      public decimal Balance { get; set; }
      [DataMember, DALColumn("user_id")]
      public int UserId { get; set; }
      private string _first_name;
      [DataMember, DALColumn("firstname")]
      public string FirstName
      {
        get
        {
          return _first_name;
        }

        set
        {
          _first_name = StringUtility.ScrubText(value);
        }
      }
      private string _last_name;
      [DataMember, DALColumn("lastname")]
      public string LastName
      {
        get
        {
          return _last_name;
        }

        set
        {
          _last_name = StringUtility.ScrubText(value);
        }
      }
      private string _grad_year;
      [DataMember, DALColumn("grad_year")]
      public string GradYear
      {
        get
        {
          return _grad_year;
        }

        set
        {
          _grad_year = StringUtility.ScrubText(value);
        }
      }
    }

    /// <summary>
    /// start and end are nullable and passed through unchanged, together with the empty summary
    /// that receives the totals.
    /// </summary>
    public static PayerTransactionsSummary PayerTransactionsSummaryGet(int schoolId, int payerId, DateTime? start, DateTime? end, int loggedInUserId)
    {
        PayerTransactionsSummary res = new PayerTransactionsSummary();
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);

        db.PayerTransactionsSummaryGet(loggedInUserId, payerId, start, end, res);

        return res;
    }

    /// <summary>
    /// Passes res to the provider and maps the returned rows into Responsibility, one
    /// PayerResponsibility per row.
    /// </summary>
    public static PayerTransactionsSummary PayerTransactionsResponsibilitySummaryGet(int schoolId, int payerId, int loggedInUserId)
    {
        PayerTransactionsSummary res = new PayerTransactionsSummary();
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId); 
        
        res.Responsibility = cCBO.FillList<PayerResponsibility>(db.PayerTransactionsResponsibilitySummaryGet(loggedInUserId, payerId, res));

        return res;
    }
  }
}
