/*
 * Contract for an admissions sub-test definition with id, nullable sort order and description.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace quateBex.nBusObjInterfaces.nAdmissionsTest
{
	public interface IAdmissionsSubTest: IBaseObj
	{
		int SubTestId { get; set; }
		
		int? SortOrder { get; set; }
		
		String Description { get; set; }
		
	}
}
