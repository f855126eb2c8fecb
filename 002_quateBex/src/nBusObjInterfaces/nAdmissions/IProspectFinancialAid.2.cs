/*
 * Contract for a financial aid record for one user, identified by the nullable FinaidId alongside
 * FinancialAidId and the lowercase userId. It tracks request and grant dates, qualified and
 * granted amounts, expected contribution, family income, publish and expire dates, and the
 * candidate's decision type, description and date.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectFinancialAid : IBaseObj
	{
		int? FinaidId { get; set; }
		int userId { get; set; }
		int FinancialAidId { get; set; }
		
		String FinancialAidDesc {get; set; }
		int? DecisionId { get; set; }
		String DecisionDesc { get; set; }
		int? DecisionTypeId { get; set; }
		String DecisionTypeDesc { get; set; }
		DateTime? DateRequested { get; set; }
		DateTime? DateGranted { get; set; }
		double? AmountQualified { get; set; }
		double? AmountGranted { get; set; }
		double? ExpectedContribution { get; set; }
		double? FamilyIncome { get; set; }
		String SchoolYearLabel { get; set; }
		DateTime? PublishDate { get; set; }
		DateTime? ExpireDate { get; set; }
		int? CandidateDecisionTypeId { get; set; }
		String CandidateDecisionDesc { get; set; }
		DateTime? CandidateDecisionDt { get; set; }
		/// <summary>
		/// paperwork is a lowercase nullable bool paired with PaperworkDate; LockInd is an int?
		/// rather than a bool.
		/// </summary>
		bool? paperwork { get; set; }
		DateTime? PaperworkDate { get; set; }
		int? LockInd { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		
		IFinAidDecisionType FinAidDecisionType { get; set; }
		
	}
}
