/*
 * Lookup contract for a reference type, used by IProspectReference.ReferenceType: id, name and
 * sort position.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IReferenceType : IBaseObj
	{
		int ReferenceTypeId {get; set;}
		String ReferenceTypeName {get; set;}
		int SortOrder {get; set;}

	}
}
