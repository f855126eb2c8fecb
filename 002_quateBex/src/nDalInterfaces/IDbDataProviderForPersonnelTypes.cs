/*
 * Declares a read of personnel types filtered by an offering types string, and the save or delete
 * of one type object.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPersonnelTypes
    {
        IDataReader PersonnelTypesGet(string offeringTypes);

        void PersonnelTypeSave(IPersonnelTypes type);

        void PersonnelTypeDelete(IPersonnelTypes type);
    }
}
