/*
 * Supports signing in: looking up a user by name, checking a password hash, reading roles and
 * password rules, updating and setting passwords, confirmation keys, sign-in and request logs,
 * lockout notices, LDAP, external and vendor details, sign-in actions and download access. The WH
 * calls run alongside the plain ones with matching shapes. Reads return a forward-only
 * IDataReader, the checks return bool and most writes return an int.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using System.Web;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Data Access Layer - IDbDataProviderForSecurity Interface
	/// 
	/// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
	/// Enterprise Library 
	/// </summary>
	public interface IDbDataProviderForSecurity
	{
		IDataReader ValidateUserGet (string UserName);
		IDataReader WHValidateUserGet (string userName);        

		/// <summary>
		/// Returns a bool directly, so the check needs no reader.
		/// </summary>
		bool AuthenticateUserGet (int UserID, string PasswordHash);
		/// <summary>
		/// Takes pWord rather than a hash and returns a reader, unlike AuthenticateUserGet.
		/// </summary>
		IDataReader WHAuthenticateUserGet (int userId, string pWord);

		IDataReader AuthorizeUserGet (int UserID);
		IDataReader AuthorizeUserRoleGet (int UserID);
		IDataReader UserPasswordRulesGet (int UserID);
		IDataReader WHUserPasswordRulesGet (int userId);

		/// <summary>
		/// Both password updates take the current and new hashes plus a reuseCount, and both return
		/// an int.
		/// </summary>
		int UserPasswordUpdate (int UserID, string CurrentPasswordHash, string NewPasswordHash, int reuseCount, int CreatedByUserID);
		int WHUserPasswordUpdate (int UserID, string CurrentPasswordHash, string NewPasswordHash, int reuseCount, int CreatedByUserID);

		IDataReader AuthenticateRequestGet(string FirstName, string LastName, string Email,
			string ClientIPAddress);
		IDataReader AuthenticateRequestMessageGet(int MessageID);

        /// <summary>
        /// vendor_id is nullable.
        /// </summary>
        int AuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, int? vendor_id);

	    /// <summary>
	    /// VendorID is nullable, and the new hash is set together with a PasswordType and a Check
	    /// value.
	    /// </summary>
	    int UserPasswordSet(int UserID, int PasswordType, string NewPasswordHash, int Check, int CreatedByUserID, int? VendorID);

        /// <summary>
        /// Save, delete and lookup all key on the confirmation key string, and each returns an int.
        /// </summary>
        int PasswordConfirmationKeySave(int userId, string confirmationKey, string clientIP);
	    int PasswordConfirmationKeyDelete(int userId, string confirmationKey);
	    int PasswordConfirmationKeyUserIdGet(string confirmationKey);

		/// <summary>
		/// Adds the school and server name beside the same user, name, result and IP fields.
		/// </summary>
		void WHAuthenticateUserLog(int schoolId, int userId, string userName, int result, string clientIpAddress, string serverName);

		void AuthenticateRequestLog(int userId, int request_type, string request_email, string clientIpAddress);

	    IDataReader NotificationSigninGet(int SchoolID, int MessageID, int LockOutUserID);

        IDataReader LDAPDetailGet(int UserID, string Email);

	    IDataReader ExternalAuthnDetailGet(int VendorID);
	    /// <summary>
	    /// Takes both the vendor key and an encrypted key.
	    /// </summary>
	    IDataReader VendorInfoGet(int vendorId, string vendorKey, string encryptedVendorKey);

        IDataReader SignInActionsGet(int UserID);
        void SignInActionLog(int userId, int ActionType, int ActionID);
        /// <summary>
        /// The email and the CC email each come with their own edit flag.
        /// </summary>
        void SignInActionAuthEmailSave(int userId, string email, string ccEmail, bool editEmail, bool editCCemail);

        /// <summary>
        /// Returns a bool for one school, user and file name.
        /// </summary>
        bool CheckDownloadAccess(int SchoolId, int UserId, string FileName);

        IDataReader HashInfoGet(int userId);

        /// <summary>
        /// Returns an int result. reuseCount and HashTypeId travel with the new hash, and the WH
        /// variant below drops HashTypeId.
        /// </summary>
        int UserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int reuseCount, int CreatedByUserID, int HashTypeId);

        /// <summary>
        /// VendorID is nullable, so a password can be set with no vendor. PasswordType and Check
        /// are passed through as plain ints.
        /// </summary>
        int UserPasswordSet(int UserID, int PasswordType, string NewPasswordHash, int Check, int CreatedByUserID, int? VendorID, int HashTypeId);

        void WHAuthenticateUserLog(int userId, string userName, int result, string clientIpAddress, string serverName);

		IDataReader NotificationSigninGet(int MessageID, int LockOutUserID);

        bool CheckDownloadAccess(int UserId, string FileName);

        bool HasContentAccess(int userId, int contentId, int contentItemId);

        /// <summary>
        /// resultCount is nullable, so null can be passed instead of a row limit. sortBy and
        /// sortAsc set the ordering.
        /// </summary>
        IDataReader LoginHistoryGet(int userId, int viewType, System.DateTime startDate, System.DateTime endDate, int? resultCount, int sortBy, bool sortAsc);
	}
}
