/*
 * A role id and name with two flags for whether family or nurse grant permission.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalSecurityRole 
    {
        int RoleId { get; set; }
        string RoleName { get; set; }
        bool FamilyGrantsPermission { get; set; }
        bool NurseGrantsPermission { get; set; }
    }
}
