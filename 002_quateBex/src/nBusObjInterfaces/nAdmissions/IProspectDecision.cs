/*
 * Contract for the decision record of a prospect instance. It holds the school's admission
 * decision and the candidate's decision, each with a date, id and description, plus the declined
 * reason and chosen school. It also holds publish and expire dates, a linked checklist item
 * status, an attachment and the two decision type contracts.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectDecision : IBaseObj
    {

        int? DecisionId { get; set; }
        int ProspectInstanceId { get; set; }
        DateTime? AdmDecisionDate { get; set; }
        /// <summary>
        /// The decision is held as an id and a description and also through the AdmDecisionType
        /// reference below, so the same decision appears in two forms.
        /// </summary>
        int? AdmDecisionId { get; set; }
        string AdmDecisionDesc { get; set; }
        DateTime? CandDecisionDate { get; set; }
        int? CandDecisionId { get; set; }
        string CandDecisionDesc { get; set; }
        int? DeclinedId { get; set; }
        string DeclinedDesc { get; set; }
        int? ChosenSchool { get; set; }
        string ChosenSchoolDesc { get; set; }
        DateTime? PublishDate { get; set; }
        DateTime? ExpireDate { get; set; }
        string DecisionComment { get; set; }
        int? ChecklistItemId { get; set; }
        int? ChecklistItemStatus { get; set; }
        DateTime? ChecklistItemStatusDate { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
        IAdmDecisionType AdmDecisionType { get; set; }
        ICandDecisionType CandDecisionType { get; set; }

    }

}
