/*
 * Declares phone reads by id, user or type, and writes that add, update, delete, copy or share
 * phones, with phone index links tying a phone to a user under a phone type.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPhone
    {
        IDataReader PhoneGet(int PhoneID);

        IDataReader PhoneGetUser(int UserID);

        IDataReader PhonePlusTypeGetByUser(int UserID, int ViewerID, int? phoneId);

        IDataReader PhoneTypeGet();

        /// <summary>
        /// The three PhoneTypeGet overloads narrow from all types, to a user's given type, to one
        /// phone under that type.
        /// </summary>
        IDataReader PhoneTypeGet(int UserID, int PhoneTypeId);

        IDataReader PhoneTypeGet(int UserID, int PhoneTypeId, int PhoneId);
        int PhoneSharedCount(int PhoneId);
        /// <summary>
        /// PhoneAdd takes the phone's types as PhoneTypeXML alongside the phone object, and returns
        /// an int.
        /// </summary>
        int PhoneAdd(int ModifyUserId, IPhone sObj, string PhoneTypeXML);

        void PhoneUpdate(int ModUserId, IPhone phone, int phoneIndexId);

        void PhoneDelete(int ModUserId, int UserId, int PhoneId, int PhoneTypeId, int iOpt);

        void PhoneIndexAdd(int ModUserId, IPhoneTypeLink phoneLink);

        void PhoneIndexDelete(int UserID, int phoneTypeId, int phoneId);

		int PhoneCopyShare(int modifyUserId, int userId, int phoneId, int phoneTypeId, int copyShare);
    }
}
