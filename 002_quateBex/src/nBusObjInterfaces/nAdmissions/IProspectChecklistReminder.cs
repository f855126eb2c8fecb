/*
 * Contract for a reminder about one checklist item of a prospect. It names the prospect and an
 * optional admissions officer, and carries a reminder type string and a dismiss flag.
 * ReminderDismissId is nullable.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectChecklistReminder : IBaseObj
    {

        int? ReminderDismissId { get; set; }
        int ProspectUserId { get; set; }
        int ProspectInstanceId { get; set; }
        int ChecklistId { get; set; }
        int ChecklistItemId { get; set; }
        string ChecklistItemDesc { get; set; }
        string ProspectName { get; set; }
        int? AdmOfficerId { get; set; }
        string AdmOfficerName { get; set; }
        string ReminderType { get; set; }
        bool DismissInd { get; set; }

    }

}
