/*
 * Maps a role to a base role and to an export role id, with a description and an active flag.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions.SmartTuition
{
  public interface ISmartSsoRole : IBaseObj
  {
    int RoleId { get; set; }
    int BaseRoleId { get; set; }
    string Description { get; set; }
    bool Active { get; set; }
    int ExportRoleId { get; set; }
  }
}
