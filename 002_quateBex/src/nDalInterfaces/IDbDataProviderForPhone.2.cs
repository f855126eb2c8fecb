using System.Data;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPhone
    {
        /// <summary>
        /// Gets the phones.
        /// </summary>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader PhoneGet(int PhoneID);

        System.Data.IDataReader PhoneGetUser(int UserID);

        /// <summary>
        /// Returns Phone data for P2 Generics. This will ensure that we return PhoneTypeLink values for the user.
        /// </summary>
        /// <param name="UserID">User Id</param>
        /// <returns>IDataReader</returns>
        System.Data.IDataReader PhonePlusTypeGetByUser(int UserID, int ViewerID, int? phoneId);

        /// <summary>
        /// Gets the phone types.
        /// </summary>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader PhoneTypeGet();
        /// <summary>
        /// Gets the phone types.
        /// </summary>
        /// <param name="UserID">The user id.</param>
        /// <param name="PhoneTypeId">The phone type id.</param>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader PhoneTypeGet(int UserID, int PhoneTypeId);

        /// <summary>
        /// Gets the phone types.
        /// </summary>
        /// <param name="UserID">The user id.</param>
        /// <param name="PhoneTypeId">The phone type id.</param>
        /// <param name="PhoneId">The phone id.</param>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader PhoneTypeGet(int UserID, int PhoneTypeId, int PhoneId);

        /// <summary>
        /// gets the shared count. 
        /// </summary>
        /// <param name="PhoneId"></param>
        /// <returns></returns>
        int PhoneSharedCount(int PhoneId);

        /// <summary>
        /// Adds a phone
        /// </summary>
        /// <returns></returns>
        int PhoneAdd(int ModifyUserId, IPhone sObj, string PhoneTypeXML);

        /// <summary>
        /// Updates a phone
        /// </summary>
        void PhoneUpdate(int ModUserId, IPhone phone, int phoneIndexId);

        /// <summary>
        /// Deletes a phone
        /// <param name="ModUserId"></param>
        /// <param name="UserId"></param>
        /// <param name="PhoneId"></param>
        /// <param name="PhoneTypeId"></param>
        /// <param name="iOpt">1 is to update communication preferences</param>
        /// </summary>
        void PhoneDelete(int ModUserId, int UserId, int PhoneId, int PhoneTypeId, int iOpt);

        /// <summary>
        /// Adds a phone type link
        /// </summary>
        /// <returns></returns>
        void PhoneIndexAdd(int ModUserId, IPhoneTypeLink phoneLink);

        /// <summary>
        /// Deletes a phone type link
        /// </summary>
        void PhoneIndexDelete(int UserID, int phoneTypeId, int phoneId);

        /// <summary>
        /// Copies/shares a phone
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="userId"></param>
        /// <param name="phoneId"></param>
        /// <param name="phoneTypeId"></param>
        /// <param name="copyShare"></param>
        /// <returns></returns>
        int PhoneCopyShare(int modifyUserId, int userId, int phoneId, int phoneTypeId, int copyShare);
    }
}
