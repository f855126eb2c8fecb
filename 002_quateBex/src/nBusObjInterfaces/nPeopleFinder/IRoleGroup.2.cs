/*
 * Declares a role group with a type id, an optional sort order and default task, and a default
 * flag.
 */
namespace quateBex.nBusObjInterfaces.nPeopleFinder
{
    public interface IRoleGroup : IBaseObj
    {
        int RoleGroupId { get; set; }
        string Name { get; set; }
        int PfTypeId { get; set; }
        int? SortOrder { get; set; }
        int? DefaultPfTaskId { get; set; }
        bool IsDefaultRoleGroup { get; set; }
    }
}
