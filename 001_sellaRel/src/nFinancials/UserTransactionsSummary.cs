/*
 * Holds one user's billing totals and last payment details. UserTransactionsSummaryGet creates an
 * empty summary and passes it to the school's financial provider, which receives it as the object
 * to write into; the provider call returns nothing.
 */
using System;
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
  public class UserTransactionsSummary : IUserTransactionsSummary
  {
    [DataMember]
    public decimal TotalBilled { get; set; }
    [DataMember]
    public decimal AmountRemaining { get; set; }
    [DataMember]
    public decimal MinimumDue { get; set; }
    [DataMember]
    public decimal PastDue { get; set; }
    /// <summary>
    /// The last payment fields are nullable, so they can stay unset when no payment values are
    /// written in.
    /// </summary>
    [DataMember]
    public int? LastPaymentId { get; set; }
    [DataMember]
    public decimal? LastPaymentAmount { get; set; }
    [DataMember]
    public DateTime? LastPaymentDate { get; set; }

    public static UserTransactionsSummary UserTransactionsSummaryGet(int schoolId, int userId, int loggedInUserId)
    {
        UserTransactionsSummary res = new UserTransactionsSummary();
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);

        db.UserTransactionsSummaryGet(loggedInUserId, userId, res);

        return res;
    }
  }
}
