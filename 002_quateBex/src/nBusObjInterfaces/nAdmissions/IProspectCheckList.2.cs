/*
 * Contract linking a checklist object with an admissions officer user; IProspect holds one through
 * ProspectCheckList.
 */
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectCheckList : IBaseObj
	{
		
		 ICheckList CheckList {get; set;}
		 quateBex.nBusObjInterfaces.nUserManagement.IUser AdmOfficerUser {get; set;}
	}
}
