/*
 * Reads checklist candidates and needs checklists, and saves a needs checklist from an
 * IFormProcess object.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissions.Process;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAdmNeedsChecklist
    {
        IDataReader ChecklistCandidateGet(int prospectInstanceId, int loggedInUserId);
        IDataReader NeedsChecklistGet(int? id);
        void NeedsChecklistSave(IFormProcess checklistProcess);
    }
}
