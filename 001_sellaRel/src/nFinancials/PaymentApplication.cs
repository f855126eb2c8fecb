/*
 * Prepares and saves how one payment is split across transactions. PaymentApplicationsPrep returns
 * PaymentApplication rows for a payment, each with its amount due and any amount already applied.
 * PaymentApplicationsSave sends the chosen TransactionApplication list to the provider as XML.
 * When the database rejects a save with a recognised over-application code in the exception
 * message, the save turns it into a cBLException carrying that code, which callers can match on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using NLog;
using sellaRel.nBlExceptions;

namespace sellaRel.nFinancials
{
  [DataContract]
  public class PaymentApplication
  {
    [DataMember, DALColumn("id")]
    public int Id { get; set; }
    [DataMember, DALColumn("date")]
    public DateTime Date { get; set; }
    [DataMember, DALColumn("amount")]
    public decimal Amount { get; set; }
    [DataMember, DALColumn("amount_due")]
    public decimal AmountDue { get; set; }
    private string _fee;
    [DataMember, DALColumn("fee")]
    public string Fee
    {
      get
      {
        return _fee;
      }

      set
      {
        _fee = StringUtility.ScrubText(value);
      }
    }
    [DataMember, DALColumn("payee_id")]
    public int PayeeId { get; set; }
    private string _payee_name;
    [DataMember, DALColumn("payee_name")]
    public string PayeeName
    {
      get
      {
        return _payee_name;
      }

      set
      {
        _payee_name = StringUtility.ScrubText(value);
      }
    }
    [DataMember, DALColumn("responsible_payer_id")]
    public int? ResponsiblePayerId { get; set; }
    private string _responsibility;
    [DataMember, DALColumn("responsibility")]
    public string Responsibility
    {
      get
      {
        return _responsibility;
      }

      set
      {
        _responsibility = StringUtility.ScrubText(value);
      }
    }
    /// <summary>
    /// Nullable so a row can carry no applied amount, which is distinct from an applied amount of
    /// zero.
    /// </summary>
    [DataMember, DALColumn("amount_applied")]
    public decimal? AmountApplied { get; set; }

    public static List<PaymentApplication> PaymentApplicationsPrep(int schoolId, int paymentId, int loggedInUserId)
    {
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);
        return cCBO.FillList<PaymentApplication>(db.PaymentApplicationsPrep(loggedInUserId, paymentId));
    }

    /// <summary>
    /// Sends the whole list in a single provider call, serialised by
    /// TransactionApplication.GenerateXml, with the logged-in user first and the payment id second.
    /// </summary>
    public static void PaymentApplicationsSave(List<TransactionApplication> list, int schoolId, int paymentId, int loggedInUserId)
    {
        try
        {
            IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);
            db.PaymentApplicationsSave(loggedInUserId, paymentId, TransactionApplication.GenerateXml(list));
        }
        catch (Exception e)
        {
          // Codes are found by a case-insensitive search of the message text, and the first match
          // wins. The tests run in the order payment, charge, responsibility, then payment plan
          // credit, so a message naming two codes reports the earlier one. A match replaces the
          // original exception with a cBLException holding the same code and CheckDbOnErrorCode.
          // Any other exception is rethrown with a bare throw, so its original stack trace is
          // kept.
          if (e.Message.IndexOf("ERR_PAYMENT_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
          {
            throw new cBLException("ERR_PAYMENT_OVERAPPLIED", ExceptionCode.CheckDbOnErrorCode);
          }
          else if (e.Message.IndexOf("ERR_CHARGE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
          {
            throw new cBLException("ERR_CHARGE_OVERAPPLIED", ExceptionCode.CheckDbOnErrorCode);
          }
          else if (e.Message.IndexOf("ERR_RESPONSIBILITY_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
          {
            throw new cBLException("ERR_RESPONSIBILITY_OVERAPPLIED", ExceptionCode.CheckDbOnErrorCode);
          }
          else if (e.Message.IndexOf("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1)
          {
            throw new cBLException("ERR_CREDIT_STUDENTPAYMENTPLANDATE_OVERAPPLIED", ExceptionCode.CheckDbOnErrorCode);
          }
          else
            throw;
        }
    }

  }

}
