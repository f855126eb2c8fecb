/*
 * Loads one charge's summary and its responsibility rows. ChargeSummaryGet passes a new object to
 * the school's financial provider as an IChargeSummary to write into, then maps the returned rows
 * into Responsibility as TransactionResponsibility items.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
  public class ChargeSummary : IChargeSummary
  {
    public int Id { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public DateTime Date { get; set; }
    public DateTime DueDate { get; set; }
    public cEnum.BillingItemType? BillingItemType { get; set; }
    public string BillingItemName { get; set; }
    public decimal Amount { get; set; }
    public cEnum.TransactionPostStatus PostStatus { get; set; }
    public DateTime? PostDate { get; set; }
    public decimal TotalApplied { get; set; }
    public bool IncludeInTRP { get; set; }
    public bool LateFee { get; set; }
    public bool InUse { get; set; }
    public decimal TRPMultiplier { get; set; }

    public List<TransactionResponsibility> Responsibility { get; set; }

    public static ChargeSummary ChargeSummaryGet(int schoolId, int id, int loggedInUserId)
    {
        ChargeSummary cs = new ChargeSummary();
        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);

        cs.Responsibility = cCBO.FillList<TransactionResponsibility>(db.ChargeSummaryGet(loggedInUserId, id, (IChargeSummary)cs));

        // An Id of 0 or less after the provider call is treated as not found, so callers must
        // handle null. The Responsibility list was already filled, but it is discarded along with
        // the object.
        if (cs.Id > 0)
            return cs;
        else
            return null;
    }
  }
}
