/*
 * Contract for a financial aid award defined per school year and aid type. It has an optional
 * default amount and disbursement decision, plus rules for disbursing it, adjusting it and
 * applying it to charges. Its dates, billing items and distributions are read-only strings that an
 * implementation supplies.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IFinancialAid : IBaseObj
  {
	int? Id { get; set; }
	int SchoolYearId { get; set; }
	int FinancialAidTypeId { get; set; }
	string Description { get; set; }
	decimal? DefaultAmount { get; set; }
	int? DisbursementDecisionId { get; set; }
	DisbursementMethod DisbursementMethod { get; set; }
	DateTime? DisbursementDate { get; set; }
	FinancialAidAdjustmentMethod AdjustmentMethod { get; set; }
	ChargeInclusionMethod ChargeInclusionMethod { get; set; }
	bool InUse { get; set; }

	//should be in format: date,date,date
	string DatesXml { get; }

	//should be in format: ItemId,ItemId
	string BillingItemsXml { get; }

	//Include If Enabled
	//FundingAssignmentMethod If Enabled
	//SpecificFundingAssignmentFundId If FundingAssignmentMethod = 2
	//AssignedFundingIfEnabled If FundingAssignmentMethod = 1
	string DistributionsXml { get; }
  }
}
