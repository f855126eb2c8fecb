/*
 * Contract for a checklist status type: nullable StatusTypeId and SortOrder, a name and an integer
 * LockInd, with the members inherited from IBaseObj.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklistStatus : IBaseObj
	{
		  int? StatusTypeId { get; set; }
		  String Name { get; set; }
		  int? SortOrder { get; set; }
		  int LockInd { get; set; }
	}
}
