/*
 * Describes one financial aid record for a prospect: the aid requested and granted, the school's
 * decision, the candidate's response, and the settings for paying a grant into a student account.
 * Lookup values come in pairs such as DecisionId with DecisionDesc, so a row carries both the key
 * and its display text. Dates, billing items, responsibilities and distributions are exposed as
 * read-only XML strings. Because the interface gives them no setter, callers can change that data
 * only through the implementing type.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectFinancialAid : IBaseObj
	{
		/// <summary>
		/// FinaidId is nullable but FinancialAidId is a plain int, so readers must allow for a
		/// missing FinaidId while FinancialAidId always has a value.
		/// </summary>
		int? FinaidId { get; set; }
		int userId { get; set; }
		int FinancialAidId { get; set; }
		string FinancialAidDesc { get; set; }
		int? DecisionId { get; set; }
		string DecisionDesc { get; set; }
		int? DecisionTypeId { get; set; }
		string DecisionTypeDesc { get; set; }
		DateTime? DateRequested { get; set; }
		DateTime? DateGranted { get; set; }
		decimal? AmountQualified { get; set; }
		decimal? AmountGranted { get; set; }
		decimal? ExpectedContribution { get; set; }
		decimal? FamilyIncome { get; set; }
		string SchoolYearLabel { get; set; }
		DateTime? PublishDate { get; set; }
		DateTime? ExpireDate { get; set; }
		clEnum.cEnum.CandidateDecision? CandidateDecisionTypeId { get; set; }
		string CandidateDecisionDesc { get; set; }
		DateTime? CandidateDecisionDt { get; set; }
		bool? paperwork { get; set; }
		DateTime? PaperworkDate { get; set; }
		int? LockInd { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		string Comment { get; set; }
		IFinAidDecisionType FinAidDecisionType { get; set; }
    /// <summary>
    /// The Disbursement Method used to distribute this finaid grant to the student's account
    /// </summary>
    clEnum.cEnum.DisbursementMethod DisbursementMethod { get; set; }
    /// <summary>
    /// The calculated disbursement date
    /// </summary>
    DateTime? DisbursementDate { get; set; }
    /// <summary>
    /// Charge Inclusion Method to use when calculating the disbursement amount
    /// </summary>
    clEnum.cEnum.ChargeInclusionMethod ChargeInclusionMethod { get; set; }
    /// <summary>
    /// The Responsibility View to set on the transactions
    /// </summary>
    clEnum.cEnum.TransactionResponsibilityType ResponsibilityType { get; set; }
    /// <summary>
    /// XmlString representing Dates, as [DisplayLabel|DueDate|Amount]
    /// </summary>
    string DatesXml { get; }
    /// <summary>
    /// XmlString representing Billing Items
    /// </summary>
    string BillingItemsXml { get; }
    /// <summary>
    /// XmlString representing Responsible users and values
    /// </summary>
    string ResponsibilityXml { get; }
    /// <summary>
    /// XmlString representing Distributions, similar to Responsible
    /// </summary>
    string DistributionsXml { get; }
    string StudentPaymentPlan { get; set; }
	}
}
