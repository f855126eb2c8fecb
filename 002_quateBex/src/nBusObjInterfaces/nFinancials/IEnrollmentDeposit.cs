/*
 * Contract for a deposit a payer makes toward a student's enrollment in a school year, covering
 * its pay type, amount, posting state, disbursement method and date, and charge inclusion rule.
 * Its responsibility split, dates, billing items and distributions are read-only strings that an
 * implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IEnrollmentDeposit : IBaseObj
  {
	int? Id { get; set; }
	int StudentId { get; set; }
	int SchoolYearId { get; set; }
	int PayerId { get; set; }
	DateTime Date { get; set; }
	PaymentPayType PayType { get; set; }
	decimal Amount { get; set; }
	TransactionPostStatus PostStatus { get; set; }
	DateTime? PostDate { get; set; }
	TransactionResponsibilityType ResponsibilityType { get; set; }
	DisbursementMethod DisbursementMethod { get; set; }
	DateTime? DisbursementDate { get; set; }
	ChargeInclusionMethod ChargeInclusionMethod { get; set; }

	//should be in format ResponsibilityType|Amount,ResponsibilityType|Amount
	string ResponsibilityXml { get; }

	//should be in format: date,date,date
	string DatesXml { get; }

	//should be in format: ItemId,ItemId
	string BillingItemsXml { get; }

	//Include If Enabled
	//FundingAssignmentMethod If Enabled
	//SpecificFundingAssignmentFundId If FundingAssignmentMethod = 2
	//AssignedFundingIfEnabled If FundingAssignmentMethod = 1
	string DistributionsXml { get; }

	/// <summary>
	/// StudentPaymentPlan is a settable string, unlike the read-only text values above it.
	/// </summary>
	string StudentPaymentPlan { get; set; }
  }

}
