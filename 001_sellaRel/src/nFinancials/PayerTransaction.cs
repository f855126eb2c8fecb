/*
 * Lists a payer's transactions between two dates, mapping each row returned by the school's
 * financial data provider into a PayerTransaction. Every text field passes through
 * StringUtility.ScrubText when set, so values assigned by cCBO.FillList or by a caller are stored
 * only in scrubbed form, and the getters return that stored value as is.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using NLog;

namespace sellaRel.nFinancials
{
  [DataContract]
  public class PayerTransaction
  {
    [DataMember, DALColumn("id")]
    public int Id { get; set; }
    [DataMember, DALColumn("type_code")]
    public cEnum.TransactionType Type { get; set; }
    [DataMember, DALColumn("amount")]
    public decimal Amount { get; set; }
    [DataMember, DALColumn("date")]
    public DateTime Date { get; set; }
    /// <summary>
    /// Nullable, as is PaymentPayType, so a row can leave either code empty.
    /// </summary>
    [DataMember, DALColumn("billing_item_type_code")]
    public cEnum.BillingItemType? BillingItemType { get; set; }
    [DataMember, DALColumn("pay_type_code")]
    public cEnum.PaymentPayType? PaymentPayType { get; set; }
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
    private string _for;
    [DataMember, DALColumn("for")]
    public string For
    {
      get
      {
        return _for;
      }

      set
      {
        _for = StringUtility.ScrubText(value);
      }
    }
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
    /// The provider takes loggedInUserId first and userId second, the reverse of this signature, so
    /// keep that order when changing parameters; allactivity is passed straight through.
    /// </summary>
    public static List<PayerTransaction> PayerTransactionList(int schoolId, int userId, DateTime start, DateTime end, int loggedInUserId, bool allactivity)
    {
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);
        return cCBO.FillList<PayerTransaction>(db.PayerTransactionList(loggedInUserId, userId, start, end, allactivity));
    }

  }
}
