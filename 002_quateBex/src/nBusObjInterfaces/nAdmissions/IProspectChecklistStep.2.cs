/*
 * Contract for a prospect checklist step: step id, step description and a new-status description.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectChecklistStep : IBaseObj
	{
		int ChecklistStepId { get; set; }
		String ChecklistStepDesc { get; set; }
		String NewStatusDesc { get; set; }

	}
}
