/*
 * Lookup contract for an interview type, referenced by IProspectInterview.InterviewType: integer
 * id, name and sort position.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IInterviewType : IBaseObj
	{
		System.Int32 InterviewTypeId {get; set;}
		String InterviewTypeName {get; set;}
		System.Int32 SortOrder {get; set;}

	}
}
