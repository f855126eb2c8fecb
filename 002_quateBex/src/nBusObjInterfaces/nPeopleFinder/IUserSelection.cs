/*
 * A user's saved people-finder choice of type, role group and task, together with the search
 * string.
 */
namespace quateBex.nBusObjInterfaces.nPeopleFinder {
    public interface IUserSelection : IBaseObj {
        int? PfUserSelectionId { get; set; }
        int PfUserId { get; set; }
        int PfTypeId { get; set; }
        int PfRoleGroupId { get; set; }
        int PfTaskId { get; set; }
        string SearchString { get; set; }
    }
}
