/*
 * Contract for an admissions checklist definition with name, sort order, optional process id, and
 * integer InactiveInd and LockInd values.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklist : IBaseObj
	{
		int? ChecklistId { get; set; }
		String Name { get; set; }
		int? SortOrder { get; set; }
		int InactiveInd { get; set; }
		int LockInd { get; set; }
        int? AdmProcessId { get; set; }
	}
}
