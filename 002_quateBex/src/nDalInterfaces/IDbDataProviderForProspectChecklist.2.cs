/*
 * Declares saving a prospect checklist upload, which returns an IDataReader, fetching checklist
 * reminders for a target date, and dismissing a single reminder.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForProspectChecklist
    {
        IDataReader ProspectUploadSave(nBusObjInterfaces.nAdmissions.IProspectChecklistUpload checklist);
        IDataReader ProspectChecklistReminderGet(DateTime targetDate);
        void ProspectChecklistReminderDismiss(nBusObjInterfaces.nAdmissions.IProspectChecklistReminder reminder);
    }
}
