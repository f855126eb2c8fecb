/*
 * Contract for an admissions test definition: nullable id, description, sort order, an integer
 * InUse and a settable XMLList string.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace quateBex.nBusObjInterfaces.nAdmissionsTest
{
	public interface IAdmissionsTest: IBaseObj
	{
		int? AdmissionsTestId { get; set; }
		
		String Description { get; set; }
		
		int SortOrder { get; set; }
		
		int InUse { get; set; }
		
		String XMLList { get; set; }
		
	}
}
