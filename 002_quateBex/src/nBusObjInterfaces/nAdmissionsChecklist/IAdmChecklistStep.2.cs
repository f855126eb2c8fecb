/*
 * Contract for a step in an admissions checklist: sort order, an optional prerequisite step, an
 * optional status change with NewStatusTypeId, and Required and Deleted flags.
 * AdmProcessStepPreRequisiteStepId is a second, separate nullable prerequisite link.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
    public interface IAdmChecklistStep : IBaseObj
	{
        int? ChecklistStepId { get; set; }
		int ChecklistId { get; set; }
		String ChecklistStepDesc { get; set; }
		int? SortOrder { get; set; }
		int? PreRequisiteStep { get; set; }
		int? StatusChange { get; set; }
		int? NewStatusTypeId { get; set; }
		
		bool Required { get; set; }
		bool Deleted { get; set; }
		
		int? AdmProcessStepPreRequisiteStepId { get; set; }
	}
}
