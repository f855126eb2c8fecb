/*
 * Contract for one item in an admissions checklist definition, placed under a checklist step and
 * checklist, with due date, required and deleted flags, a responsible user and publishing fields
 * (Publish, PublishDesc, PublishLink, AllowUpload, attachment). It holds two reminder settings,
 * ReminderTypeId with ReminderDays and FamilyReminderTypeId with FamilyReminderDays; the day
 * counts are nullable while the type ids are not.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklistItem : IBaseObj
    {
        int? ChecklistItemId { get; set; }
		int ChecklistStepId { get; set; }
		String ChecklistItemDesc { get; set; }
		String ChecklistName { get; set; }
		int ChecklistId { get; set; }
        int? SortOrder { get; set; }
		DateTime? DateDue { get; set; }
        int ReminderTypeId { get; set; }
		int? ReminderDays { get; set; }
		
		int DataCollectionTypeId { get; set; }
		int DeliveryMethodTypeId { get; set; }
		
		bool? Required { get; set; }
		
		int? UserIdResponsible { get; set; }
		bool Deleted { get; set; }
		int? AdmChecklistTypeId { get; set; }
		
        String ExternalDesc { get; set; }

        bool Publish { get; set; }
        String PublishDesc { get; set; }
        String PublishLink { get; set; }
        bool AllowUpload { get; set; }
        bool FamilyNotification { get; set; }
        int FamilyReminderTypeId { get; set; }
        int? FamilyReminderDays { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
    }
}
