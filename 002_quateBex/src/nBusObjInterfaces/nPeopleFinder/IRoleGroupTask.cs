/*
 * A task within a role group, with a label, a hash string, an optional sort order and a default
 * flag; it does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nPeopleFinder {
    public interface IRoleGroupTask {
        int PfTaskId { get; set; }
        int RoleGroupId { get; set; }
        int TaskId { get; set; }
        string TaskLabel { get; set; }
        string HashString { get; set; }
        int? SortOrder { get; set; }
        bool IsDefaultTask { get; set; }
    }
}
