/*
 * Declares the sign-in and security data calls. It covers looking users up by name, checking
 * password hashes, reading roles and password rules, changing and setting passwords, logging
 * sign-in attempts and requests, confirmation keys, LDAP and external sign-in details, vendor
 * lookups and access checks. Several calls come in pairs, one plain and one WH-prefixed, with
 * slightly different parameters. Reads return IDataReader objects the caller must close, and the
 * checks return bool.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Security data calls
	/// </summary>
	public interface IDbDataProviderForSecurity
	{
		IDataReader ValidateUserGet(string UserName);
        IDataReader HashInfoGet(int userId);
        IDataReader WHValidateUserGet(string userName);
		/// <summary>
		/// This returns a plain bool from an id and a hash. WHAuthenticateUserGet returns a reader
		/// from an id and a pWord string, so the two are not interchangeable.
		/// </summary>
		bool AuthenticateUserGet(int UserID, string PasswordHash);
        IDataReader WHAuthenticateUserGet(int userId, string pWord);
        IDataReader AuthorizeUserGet(int UserID);
		IDataReader AuthorizeUserRoleGet(int UserID);
		IDataReader UserPasswordRulesGet(int UserID);
        IDataReader WHUserPasswordRulesGet(int userId);
        /// <summary>
        /// Returns an int result. reuseCount and HashTypeId travel with the new hash, and the WH
        /// variant below drops HashTypeId.
        /// </summary>
        int UserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int reuseCount, int CreatedByUserID, int HashTypeId);
        int WHUserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int reuseCount, int CreatedByUserID);
        IDataReader AuthenticateRequestGet(string FirstName, string LastName, string Email, string ClientIPAddress);
		IDataReader AuthenticateRequestMessageGet(int MessageID);
        int AuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, int? vendor_id);
        /// <summary>
        /// VendorID is nullable, so a password can be set with no vendor. PasswordType and Check
        /// are passed through as plain ints.
        /// </summary>
        int UserPasswordSet(int UserID, int PasswordType, string NewPasswordHash, int Check, int CreatedByUserID, int? VendorID, int HashTypeId);
        /// <summary>
        /// The three confirmation-key calls share one key string. Save stores it with a user and
        /// client IP, the user-id lookup works from the key alone, and delete needs both the user
        /// id and the key.
        /// </summary>
        int PasswordConfirmationKeySave(int userId, string confirmationKey, string clientIP);
        int PasswordConfirmationKeyDelete(int userId, string confirmationKey);
        int PasswordConfirmationKeyUserIdGet(string confirmationKey);
        void WHAuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, string serverName);
        void AuthenticateRequestLog(int userId, int request_type, string request_email, string clientIpAddress);
		IDataReader NotificationSigninGet(int MessageID, int LockOutUserID);
		IDataReader LDAPDetailGet(int UserID, string Email);
        IDataReader ExternalAuthnDetailGet(int VendorID);
		IDataReader VendorInfoGet(int vendorId, string vendorKey, string encryptedVendorKey);
		IDataReader SignInActionsGet(int UserID);
		void SignInActionLog(int userId, int ActionType, int ActionID);
		void SignInActionAuthEmailSave(int userId, string email, string ccEmail, bool editEmail, bool editCCemail);
        bool CheckDownloadAccess(int UserId, string FileName);
        bool HasContentAccess(int userId, int contentId, int contentItemId);
        /// <summary>
        /// resultCount is nullable, so null can be passed instead of a row limit. sortBy and
        /// sortAsc set the ordering.
        /// </summary>
        IDataReader LoginHistoryGet(int userId, int viewType, System.DateTime startDate, System.DateTime endDate, int? resultCount, int sortBy, bool sortAsc);
	}
}
