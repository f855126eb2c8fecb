/*
 * A user with the extended details (addresses, roles, phones and the other lists) that the business objects add; the data layer reads it as the user it extends.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IUserExtended : IUser
    {
    }
}
