/*
 * Contract for a reminder about one checklist item of a prospect instance, carrying ids beside
 * display names for the prospect, item and admissions officer, a reminder type string, and a
 * DismissInd flag with a nullable ReminderDismissId.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectChecklistReminder : IBaseObj
	{
		int? ReminderDismissId { get; set; }
		int ProspectUserId { get; set; }
		int ProspectInstanceId { get; set; }
		int ChecklistId { get; set; }
		int ChecklistItemId { get; set; }
		String ChecklistItemDesc { get; set; }
		String ProspectName { get; set; }
		int? AdmOfficerId { get; set; }
        String AdmOfficerName { get; set; }
		String ReminderType { get; set; }
		bool DismissInd { get; set; }
        
	}
}
