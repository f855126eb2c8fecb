/*
 * Loads one payment's summary and its responsibility rows. PaymentSummaryGet passes a new object
 * to the school's financial provider as an IPaymentSummary to write into, then maps the returned
 * rows into Responsibility.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
  public class PaymentSummary : IPaymentSummary
  {
    public int Id { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public DateTime Date { get; set; }
    public cEnum.PaymentPayType PayType { get; set; }
    public decimal Amount { get; set; }
    public cEnum.TransactionPostStatus PostStatus { get; set; }
    public DateTime? PostDate { get; set; }
    public decimal TotalApplied { get; set; }
    public bool InUse { get; set; }
    public int? FinancialDepositId { get; set; }
    public int? FinancialDepositNumber { get; set; }

    public List<TransactionResponsibility> Responsibility { get; set; }

    public static PaymentSummary PaymentSummaryGet(int schoolId, int id, int loggedInUserId)
    {
        PaymentSummary ps = new PaymentSummary();
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);

        ps.Responsibility = cCBO.FillList<TransactionResponsibility>(db.PaymentSummaryGet(loggedInUserId, id, (IPaymentSummary)ps));

        // An Id of 0 or less after the provider call is treated as not found, so the caller gets
        // null instead of an empty summary.
        if (ps.Id > 0)
            return ps;
        else
            return null;
    }
  }
}
