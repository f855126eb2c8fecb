/*
 * Contract that ties a prospect's checklist to an ICheckList and an admissions officer user.
 */
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectCheckList : IBaseObj
    {

        ICheckList CheckList { get; set; }
        IUser AdmOfficerUser { get; set; }

    }

}
