/*
 * Lookup contract for a sub-test, referenced by IProspectSubTest: id, name and sort order.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISubTest : IBaseObj
	{
		int SubTestId {get; set;}
		String Name {get; set;}
		int SortOrder {get; set;}
		
	}
}
