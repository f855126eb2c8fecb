/*
 * Contracts for payment plans. IPaymentPlan is one plan in a school year under a header, with a
 * payment count, an insurance code, a late-fee flag, and its dates and billing items as read-only
 * strings. IPaymentPlanHeader also extends ITableEntry.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IPaymentPlan : IBaseObj
  {
	int? Id { get; set; }
	int SchoolYearId { get; set; }
	int PaymentPlanHeaderId { get; set; }
	string Description { get; set; }
	int NumberOfPayments { get; set; }
	PaymentPlanTuitionInsuranceCode TuitionInsuranceCode { get; set; }
	bool LateFeeInd { get; set; }
	bool InUse { get; set; }

	/// <summary>
	/// should be in format: M/D/Y,M/D/Y
	/// </summary>
	string DatesXml { get; }

	/// <summary>
	/// should be in format: ID,ID
	/// </summary>
	string BillingItemsXml { get; }

  }

  public interface IPaymentPlanHeader : IBaseObj, ITableEntry
  {
	  string ParentDescription { get; set; }
	  bool? DeleteInd { get; set; }
	  bool UsedOnContractForm { get; set; }
	  bool UsedOnStudentContract { get; set; }
	  /// <summary>
	  /// InUse has no setter, so callers cannot mark a header in use through this interface.
	  /// </summary>
	  bool InUse { get; }
  }
}
