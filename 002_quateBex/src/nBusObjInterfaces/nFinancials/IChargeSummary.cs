/*
 * Read model for listing charges. Unlike ICharge it has a non-null Id, the user and billing item
 * names, a single Amount, TotalApplied, an InUse flag and a TRP multiplier. It does not extend
 * IBaseObj.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IChargeSummary
  {
	int Id { get; set; }
	int UserId { get; set; }
	string UserName { get; set; }
	DateTime Date { get; set; }
	DateTime DueDate { get; set; }
	BillingItemType? BillingItemType { get; set; }
	string BillingItemName { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	decimal TotalApplied { get; set; }
	bool IncludeInTRP { get; set; }
	bool LateFee { get; set; }
	bool InUse { get; set; }
	decimal TRPMultiplier { get; set; }
  }
}
