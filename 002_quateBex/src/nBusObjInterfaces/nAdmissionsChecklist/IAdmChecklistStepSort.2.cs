/*
 * Contract for sorting the steps of one checklist: get-only ChecklistId and SortXml, plus settable
 * candidate apply options.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklistStepSort : IBaseObj
	{
		int? ChecklistId
		{
			get;
		}
		
		IAdmChecklistCandidateApply CandidateApplyOptions { get; set; }
        String SortXml { get; }
	}
}
