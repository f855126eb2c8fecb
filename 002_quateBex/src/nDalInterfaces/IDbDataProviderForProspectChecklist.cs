/*
 * Declares the admissions checklist calls for a prospect instance. The checklist and item detail
 * come back as DataSet, and the other calls update items, change the checklist and save uploads,
 * which return a reader. Reminders are read for a target date and dismissed, and recommendations
 * are read, saved, sent and answered. The save, send and response writes all take the same
 * IProspectChecklistRecommendation type, so one object can pass through each of them.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForProspectChecklist
    {
        DataSet ProspectChecklistGet(int prospectInstanceId, bool publishInd);

        DataSet ProspectChecklistItemGet(int prospectInstanceId, int checklistItemId);

        int ProspectChecklistItemUpdate(IProspectChecklistItem checklist);

        void ProspectChecklistChange(int prospectInstanceId, int checklistId, int modifyUserId,int? officerId);

        IDataReader ProspectDataCollectionPkItems(int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk);

        IDataReader ProspectUploadSave(IProspectChecklistUpload checklist);

        IDataReader ProspectChecklistReminderGet(DateTime targetDate);

        void ProspectChecklistReminderDismiss(IProspectChecklistReminder reminder);

        DataSet ProspectChecklistRecommendItemGet(int recommendId);

        int ProspectChecklistRecommendSave(IProspectChecklistRecommendation recommendation);

        void ProspectChecklistRecommendSend(IProspectChecklistRecommendation recommendation);

        void ProspectChecklistRecommendResponse(IProspectChecklistRecommendation recommendation);
    }
}
