/*
 * Contract for a checklist step: id, step description and new status description.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectChecklistStep : IBaseObj
    {

        int ChecklistStepId { get; set; }
        string ChecklistStepDesc { get; set; }
        string NewStatusDesc { get; set; }

    }

}
