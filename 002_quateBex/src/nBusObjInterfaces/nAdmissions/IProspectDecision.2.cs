/*
 * Contract for the decisions on a prospect instance, kept as two sides: the school's (AdmDecision
 * date, id, description) and the candidate's (CandDecision date, id, description), plus a declined
 * reason, chosen school and publish and expire dates. Each side's id and description sit beside
 * the AdmDecisionType and CandDecisionType objects; the interface does not tie the two together.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectDecision : IBaseObj
	{
		int? DecisionId { get; set; }
		int ProspectInstanceId { get; set; }
		
        DateTime? AdmDecisionDate { get; set; }
        int? AdmDecisionId { get; set; }
        String AdmDecisionDesc { get; set; }

        DateTime? CandDecisionDate { get; set; }
        int? CandDecisionId { get; set; }
        String CandDecisionDesc { get; set; }

        int? DeclinedId { get; set; }
        String DeclinedDesc { get; set; }

        int? ChosenSchool { get; set; }
        String ChosenSchoolDesc { get; set; }
		DateTime? PublishDate { get; set; }
		DateTime? ExpireDate { get; set; }
		String DecisionComment { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		
		IAdmDecisionType AdmDecisionType { get; set; }
		ICandDecisionType CandDecisionType { get; set; }

	}
}
