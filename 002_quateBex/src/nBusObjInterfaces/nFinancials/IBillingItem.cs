/*
 * Declares the contract for a billing item within a school year and under a header, and the two
 * setting objects it holds through properties. IBillingItem carries the item's description, amount
 * rule, type and flags. It refers to an IBillingItemPostSetting for posting and an
 * IBillingItemLateFeeSetting for late fees.
 */
using System;
using clEnum.cEnum;


namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingItem : IBaseObj
  {
	int? Id { get; set; }
	int SchoolYearId { get; set; }
	int BillingItemHeaderId { get; set; }
	string Description { get; set; }
	/// <summary>
	/// Amount and Multiplier are both nullable, so either can be left unset next to the chosen
	/// AmountMethod.
	/// </summary>
	BillingItemAmountMethod AmountMethod { get; set; }
	decimal? Amount { get; set; }
	decimal? Multiplier { get; set; }
	BillingItemType Type { get; set; }
	bool IncludeInTRP { get; set; }
	bool Required { get; set; }
	DateTime? GenerateOnDate { get; set; }
	/// <summary>
	/// GradeLevelsXml, PostSettingXml and DistributionsXml have getters only, so callers cannot
	/// assign them through this interface and an implementation must supply them.
	/// </summary>
	string GradeLevelsXml { get; }

	string PostSettingXml { get; }
	IBillingItemPostSetting PostSetting { get; set; }

	//Include If Enabled
	//FundingAssignmentMethod If Enabled
	//SpecificFundingAssignmentFundId If FundingAssignmentMethod = 2
	//AssignedFundingIfEnabled If FundingAssignmentMethod = 1
	string DistributionsXml { get; }

	bool LateFee { get; set; }
	/// <summary>
	/// LateFeeSetting is set separately from the LateFee flag, so the flag and the settings object
	/// can disagree unless an implementation keeps them in step.
	/// </summary>
	IBillingItemLateFeeSetting LateFeeSetting { get; set; }
  }

  public interface IBillingItemPostSetting
  {
	BillingItemPostMethod PostMethodCode { get; set; }
	byte? DayOfMonth { get; set; }
	byte? NumberOfMonths { get; set; }
	byte? StartingMonth { get; set; }
	BillingItemPostDestination PostDestinationCode { get; set; }
	bool PostToDeferredRevenue { get; set; }
  }

  /// <summary>
  /// Every late-fee rule here is nullable, so each can be left unset. The transaction date and the
  /// due date are each given as a type, a day and a current-or-next month.
  /// </summary>
  public interface IBillingItemLateFeeSetting
  {
	decimal? MinBalance { get; set; }
	int? MinDaysPastDue { get; set; }
	LateFeeResponsibilityType? ResponsibilityType { get; set; }
	LateFeeFamilyResponsibilityCharge? FamilyResponsibilityCharge { get; set; }
	LateFeeTranDateType? TranDateType { get; set; }
	int? TranDateDay { get; set; }
	MonthCurrentNext? TranDateMonth { get; set; }
	LateFeeDueDateType? DueDateType { get; set; }
	int? DueDateDay { get; set; }
	MonthCurrentNext? DueDateMonth { get; set; }
  }

}
