/*
 * A people-finder role group: id, name, type id, optional sort order and default task id, and a
 * default-group flag.
 */
namespace quateBex.nBusObjInterfaces.nPeopleFinder {
    public interface IRoleGroup : IBaseObj {
        int RoleGroupId { get; set; }
        string Name { get; set; }
        int PfTypeId { get; set; }
        int? SortOrder { get; set; }
        int? DefaultPfTaskId { get; set; }
        bool IsDefaultRoleGroup { get; set; }
    }
}
