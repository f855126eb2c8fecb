/*
 * Contract for a school year's enrollment deposit rule: how the amount is set, an optional
 * multiplier, and how financial aid, faculty, disbursement and charge inclusion are handled. Its
 * per-year amounts, dates, billing items and distributions are read-only strings that an
 * implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface ISchoolYearEnrollmentDeposit : IBaseObj
  {
	int? Id { get; set; }
	int SchoolYearId { get; set; }
	string Description { get; set; }
	EnrollmentDepositAmountMethod AmountMethod { get; set; }
	decimal? Multiplier { get; set; }
	EnrollmentDepositFinancialAidMethod FinancialAidMethod { get; set; }
	EnrollmentDepositFacultyMethod FacultyMethod { get; set; }
	DisbursementMethod DisbursementMethod { get; set; }
	DateTime? DisbursementDate { get; set; }
	ChargeInclusionMethod ChargeInclusionMethod { get; set; }

	//should be in format: schoolyearid|amount,schoolyearid|amount
	string AmountsXml { get; }

	//should be in format: date,date,date
	string DatesXml { get; }

	//should be in format billingitemid,billingitemid
	string BillingItemsXml { get; }

	//Include If Enabled
	//FundingAssignmentMethod If Enabled
	//SpecificFundingAssignmentFundId If FundingAssignmentMethod = 2
	//AssignedFundingIfEnabled If FundingAssignmentMethod = 1
	string DistributionsXml { get; }
  }
}
