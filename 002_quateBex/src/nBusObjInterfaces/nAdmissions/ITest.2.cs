/*
 * Lookup contract for a test, referenced by IProspectTest.Test: id, name and sort order.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ITest : IBaseObj
	{
		int TestId {get; set;}
		String TestName {get; set;}
		int SortOrder {get; set;}

	}
}
