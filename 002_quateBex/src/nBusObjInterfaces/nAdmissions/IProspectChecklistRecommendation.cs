/*
 * Contract for a recommendation request sent to a teacher for a prospect's checklist item. It
 * holds the request date and an expiry flag, the teacher's name and email, and a resend count and
 * response state. It also holds status and recipient text and an uploaded file.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectChecklistRecommendation : IBaseObj
    {

        int? RecommendationId { get; set; }
        int ProspectInstanceId { get; set; }
        int CheckListId { get; set; }
        int ChecklistItemId { get; set; }
        DateTime? RequestDate { get; set; }
        bool RequestExpired { get; set; }
        string TeacherName { get; set; }
        string TeacherEmail { get; set; }
        string RequestComments { get; set; }
        /// <summary>
        /// AcceptUrl, DeclineUrl, AllowResend and AuthKey have only getters. The implementation
        /// supplies them, and callers cannot set them through this contract.
        /// </summary>
        string AcceptUrl { get; }
        string DeclineUrl { get; }
        int ResendCount { get; set; }
        bool AllowResend { get; }
        DateTime? ResponseDate { get; set; }
        bool? Decline { get; set; }
        bool? Resend { get; set; }
        bool? RecommendationDisallowed { get; set; }
        string RecommendStatusDescription { get; set; }
        string RecommendRecipientDetail { get; set; }
        IAttachmentFile PublishFile { get; set; }
        string AuthKey { get; }
        string CurrentUrl { get; set; }
    }

}
