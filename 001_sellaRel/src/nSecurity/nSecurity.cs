/*
 * Checks whether a user may download a file, and manages login tokens. ContentAccess forwards the
 * file name to the school's security provider. LoginContext.Create issues a random token after
 * successful authentication and saves it, retrying with a new token when the database reports a
 * duplicate. Validate looks the token up and can fall back to signing in a remembered device,
 * which issues a fresh token. Invalidate and Impersonate also write through Save, which returns a
 * context built from its arguments rather than read back.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Data.SqlClient;
using sellaRel.nBlExceptions;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// This class calls a stored procedure to determine if a content object is protected.
    /// In addition, if a user is accessing, it determines if they have the required permissions.
    /// </summary>
    public class ContentAccess
    {
        /// <summary>
        /// Checks if a given file name requires a security check. If so, it checks to see if
        /// the current user has the appropriate permissions.
        /// </summary>
        /// <param name="SchoolId">SchoolId of the session</param>
        /// <param name="UserId">User of the current user</param>
        /// <param name="FileName">File Name of the content being requested</param>
        /// <returns>True if secure content access is available, otherwise False</returns>
        public static bool CheckDownloadAccess(int SchoolId, int UserId, string FileName)
        {
            // An empty name fails before any provider is looked up.
            if (string.IsNullOrEmpty(FileName))
                throw new Exception("Invalid FileName Parameter");

           return ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolId)).CheckDownloadAccess(SchoolId, UserId, FileName);
        }

    }
    
    /// <summary>
    /// Properties with DALColumn are filled from the token lookup; SchoolId, Token, Vendor,
    /// LastAccessDate and FromDevice have none and are set in code by Validate, DeviceValidate or
    /// Save.
    /// </summary>
    [DataContract(Namespace = "")]
    public class LoginContext
    {
        [DataMember]
        public string Token { get; set; }

        [DataMember, DALColumn("authentication_token_id")]
        public int TokenId { get; set; }

        [WebApiNotExposed]
        public int SchoolId { get; set; }

        [DataMember, DALColumn("user_id")]
        public int UserId { get; set; }

        [WebApiNotExposed, DALColumn("master_user_id")]
        public int MasterUserId { get; set; }

        [WebApiNotExposed, DALColumn("vendor_id")]
        public cEnum.IntgVendor VendorId { get; set; }

        [WebApiNotExposed]
        public nAuthorization.Vendor Vendor { get; set; }

        [WebApiNotExposed]
        public DateTime LastAccessDate{ get; set; }

        [DALColumn("wh_user"), WebApiNotExposed]
        public bool WHUser { get; set; }

        [WebApiNotExposed, DALColumn("client_ip")]
        public string ClientIp { get; set; }

        [WebApiNotExposed]
        public bool FromDevice { get; set; }

        public LoginContext()
        {
        }

        /// <summary>
        /// A fresh login acts as itself, so MasterUserId and UserId start equal.
        /// </summary>
        public LoginContext(int schoolId, int userId)
        {
            SchoolId = schoolId;
            MasterUserId = userId;
            UserId = userId;
            VendorId = cEnum.IntgVendor.None;
        }

        protected static string GenerateLoginToken()
        {
            // Sixteen bytes is the exact length the Guid constructor requires; the token is the
            // 36-character hyphenated form of those random bytes.
            var tokenBytes = new byte[16];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(tokenBytes);
            }
            return new Guid(tokenBytes).ToString();
        }

        public static LoginContext Create(int schoolId, cEnum.IntgVendor vendor, string ipAddress, Authentication authnResult)
        {
            // Any result other than Success returns null without touching the database.
            if (authnResult.AuthenticationResult == Authentication.AuthenticationResultEnum.Success)
            {
                var saved = false;

                LoginContext token = null;
                do
                {
                    try
                    {
                        // Generate and save the token
                        var tokenValue = GenerateLoginToken();
                        token = Save(schoolId, authnResult.user_id, vendor, tokenValue, ipAddress, false);
                        saved = true;
                    }
                    catch (SqlException sqlex)
                    {
                        // Only the duplicate-key error on the token table is treated as a
                        // collision and retried with a newly generated token; any other SQL error
                        // propagates.
                        if (sqlex.Message.Contains("Cannot insert duplicate key row in object 'dbo.app_authentication_token'"))
                        {
                            // Duplicate token generated ignore
                        }
                        else
                        {
                            throw;
                        }
                    }
                
                    // if we didn't save then try again!
                } while (!saved);

                // return the token object
                return token;
            }

            // If the login was unsuccessful, then return nulls.
            return null;
        }

        public static void Invalidate(int schoolId, int userId, string token)
        {
            // logOut true is sent for the given token, with vendor None and no IP; the returned
            // context is discarded.
            Save(schoolId, userId, cEnum.IntgVendor.None, token, null, true );
        }

        public static void Impersonate(LoginContext context, int userId)
        {
            // Passes the target userId but keeps the session's MasterUserId and TokenId; no token
            // value is sent.
            Save(context.SchoolId, userId, cEnum.IntgVendor.None, null, context.ClientIp, false, context.MasterUserId, context.TokenId);
        }

        public static LoginContext Validate(int schoolId, string token)
        {
            // No device key is passed, so a failed token lookup throws instead of falling back to
            // a device.
            return Validate(schoolId, token, null, null, null, null);
        }

        public static LoginContext Validate(int schoolId, string token, string deviceKey, string os, string browser, string ipAddress)
        {
            var retrievedContext = cCBO.FillType<LoginContext>(cSqlDataProvider.Instance(schoolId).AuthenticationTokenValidate(token));
            
            // If not validated as a token, validate as a device
            if (retrievedContext == null && !string.IsNullOrEmpty(deviceKey))
            {
                retrievedContext = LoginContext.DeviceValidate(schoolId, deviceKey, os, browser, ipAddress);
            }

            if (retrievedContext == null)
                throw new cBLAuthorizationException("Failed to retrive LoginContext.", ExceptionCode.InvalidPassword);

            retrievedContext.SchoolId = schoolId;

            // A device login already carries the token that Save just generated; overwriting it
            // would hand back the incoming token that failed validation.
            if (!retrievedContext.FromDevice)
            {
                retrievedContext.Token = token;
            }

            if (retrievedContext.VendorId != cEnum.IntgVendor.None)
            {
                // Vendor details are loaded only for a real vendor.
                retrievedContext.Vendor = nAuthorization.Vendor.VendorGet(schoolId, (int)retrievedContext.VendorId);
            }

            return retrievedContext;
        }

        public static LoginContext DeviceValidate(int schoolId, string deviceKey, string os, string browser, string ipAddress)
        {
            LoginContext loginContext = null;

            if (!string.IsNullOrEmpty(deviceKey))
            {
                // A validated device gets a newly generated token saved like a normal login and is
                // flagged FromDevice, which Validate checks; otherwise the result is null.
                var userLoginDevice = UserLoginDevice.UserLoginDeviceValidate(schoolId, deviceKey, os, browser, ipAddress, true);

                if (userLoginDevice != null)
                {
                    var tokenValue = GenerateLoginToken();
                    loginContext = Save(schoolId, userLoginDevice.UserId, cEnum.IntgVendor.None, tokenValue, ipAddress, false);
                    loginContext.FromDevice = true;
                }
            }

            return loginContext;
        }

        protected static LoginContext Save(int schoolId, int userId, clEnum.cEnum.IntgVendor vendor, string token, string ipAddress, bool logOut)
        {
            // The user logs in as themselves, so masterUserId equals userId, and cNull.NullInteger
            // is passed as the token id.
            return Save(schoolId, userId, vendor, token, ipAddress, logOut, userId, cNull.NullInteger);
        }
         
        /// <summary>
        /// The result is built locally: UserId and MasterUserId both take masterUserId, TokenId
        /// stays 0, LastAccessDate comes from the local clock, and Vendor is fetched only when it
        /// is not None.
        /// </summary>
        protected static LoginContext Save(int schoolId, int userId, clEnum.cEnum.IntgVendor vendor, string token, string ipAddress, bool logOut, int masterUserId, int authenticationTokenId)
        {
            // Call Stored Procedure to save Authentication Token to the database
            cSqlDataProvider.Instance(schoolId).AuthenticationTokenSave(userId, token, ipAddress, logOut, vendor, masterUserId, authenticationTokenId);

            // Return the token object
            return new LoginContext(schoolId, masterUserId) { VendorId = vendor, Vendor = vendor != cEnum.IntgVendor.None ? nAuthorization.Vendor.VendorGet(schoolId, (int)vendor) : null, ClientIp = ipAddress, LastAccessDate = DateTime.Now, Token = token };
        }
    }
}
