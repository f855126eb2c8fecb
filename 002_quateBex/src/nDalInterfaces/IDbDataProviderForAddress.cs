/*
 * Declares the address data calls that business code uses to read, link, share, copy and remove
 * addresses and to load country and state lists. Reads return IDataReader or plain ints, so
 * callers map rows themselves and must close each reader they receive.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAddress
    {
        IDataReader AddressGet(int AddressId);
		IDataReader AddressGetUserID(int UserID);
        IDataReader AddressTypeGet();
        /// <summary>
        /// Overload of the parameterless AddressTypeGet. Passing a user, type and address id
        /// selects this form.
        /// </summary>
        IDataReader AddressTypeGet(int UserID, int AddressTypeId, int AddressId);
        int AddressSharedCount(int AddressId);
        int AddressAdd(int ModifyUserId, IAddress address, string AddressTypeXML);
        void AddressUpdate(int loggedInUserId, IAddress address);
        void AddressDelete(int ModifyUserId, int UserId, int AddressId, int AddressTypeId, int iOpt);
        void AddressIndexAdd(int ModifyUserId, IAddressTypeLink addressLink);
        void AddressIndexDelete(int UserId, int addressId, int addressTypeId);
        IDataReader CountryGet();
        IDataReader StateProvinceGet(string countryCode);
        IDataReader AddressTypeLinkExtendedGet(int UserID);
        int AddressCopyShare(int modifyUserId, int userId, int addressId, int addressTypeId, int copyShare);
        IDataReader AddressPlusTypeGetByUser(int userId, int viewerID, int? addressId);
        IDataReader AddressPlusTypeGet(int AddressId);
    }
}
