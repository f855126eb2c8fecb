/*
 * A user id with a read-only XML list of database fields to preserve.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IPotentialDuplicateUserDetail : IBaseObj
    {
        int UserId { get; set; }

        string PreserveDBFieldsXml { get; }
    }
}
