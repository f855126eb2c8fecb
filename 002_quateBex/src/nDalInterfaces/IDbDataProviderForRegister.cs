/*
 * Provides a single yes-or-no check of whether a user has registration rows.
 */
using clBOI = quateBex.nBusObjInterfaces;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForRegister
    {
        bool HasRegistartionRows(int UserId);
    }
}
