/*
 * Contract for options choosing school years and grade levels, held by IAdmChecklistStepSort.
 * YearsXML and GradesXML are get-only, so implementations produce them.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklistCandidateApply : IBaseObj
	{
		String[] SchoolYears { get; set; }
		
		int[] GradeLevels { get; set; }
		
		bool ApplyToCandidates { get; set; }
		
		String YearsXML
		{
			get;
		}
		
		String GradesXML
		{
			get;
		}
		
	}
}
