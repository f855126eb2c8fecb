/*
 * Defines storage operations for admissions checklists, their steps, items, statuses and item
 * categories. Step and item saves and deletes take an IAdmChecklistCandidateApply next to the
 * record, so each change to a step or item also carries the caller's apply options. Bulk changes
 * to status lists and category indexes travel as XML strings, which the compiler cannot check.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAdmChecklist
    {
        //ADM Checklists
        IDataReader AdmChecklistListGet(int? checklistId, string searchText, bool? inactive);
        int AdmChecklistCopy(IAdmChecklist checklist, int loggedInUserId);
        int AdmChecklistSave(IAdmChecklist checklist);
        void AdmChecklistDelete(IAdmChecklist checklist, int loggedInUserId);

        IDataReader AdmChecklistStatusListGet();
        void AdmChecklistStatusListUpdate(string plansXml, int loggedInUserId);

        int AdmChecklistStepSave(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions);
        /// <summary>
        /// Returns a DataSet rather than a reader, so the result is fully loaded and can hold
        /// several tables. checklistStepId is nullable, so callers may pass null.
        /// </summary>
        DataSet AdmChecklistDetailsGet(int checklistId, int? checklistStepId);
        void AdmChecklistStepDelete(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions, int loggedInUserId);
        void AdmChecklistStepItemSortSave(IAdmChecklistStepSort checklistSort);

        int AdmChecklistItemSave(IAdmChecklistItem checklistItem, IAdmChecklistCandidateApply applyOptions);
        IDataReader AdmChecklistItemGet(int checklistId, int checklistStepId, int? checklistItemId);
        void AdmChecklistItemDelete(IAdmChecklistItem checklistItem, IAdmChecklistCandidateApply applyOptions, int loggedInUserId);

        IDataReader AdmChecklistItemCategoryListGet();
        IDataReader AdmChecklistItemCategoryIndexGet(int? checklistId);
        void AdmChecklistItemCategoryIndexUpdate(string categoryXml, string indexXml, int loggedInUserId);
    }
}
