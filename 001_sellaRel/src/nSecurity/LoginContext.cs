/*
 * Issues, checks, switches and ends login tokens for one school database, and returns each result
 * as a LoginContext. Create makes a GUID token after a successful authentication and keeps trying
 * until the insert is not rejected as a duplicate. Validate looks the token up; if that fails and
 * a device key is given, it falls back to DeviceValidate, which checks the remembered device and
 * issues a fresh token. Impersonate and Invalidate use the same Save path, which passes user,
 * token, IP, log-out flag, vendor, master user and token id to AuthenticationTokenSave.
 */
using sellaRel.nAuthorization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using sellaRel.nBlExceptions;

namespace sellaRel.nSecurity
{
    [DataContract(Namespace = "")]
    public class LoginContext
    {
        [DataMember]
        public String Token { get; set; }

        [DALColumn("authentication_token_id")]
        [DataMember]
        public int TokenId { get; set; }

        /// <summary>
        /// This property has no column mapping, so the database fill leaves it at zero and Validate
        /// sets it from its schoolId argument.
        /// </summary>
        [WebApiNotExposed]
        public int SchoolId { get; set; }

        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Impersonate passes this value along unchanged while it supplies a different userId, so
        /// this id and UserId can differ.
        /// </summary>
        [DALColumn("master_user_id")]
        [WebApiNotExposed]
        public int MasterUserId { get; set; }

        [DALColumn("vendor_id")]
        [WebApiNotExposed]
        public cEnum.IntgVendor VendorId { get; set; }

        [WebApiNotExposed]
        public Vendor Vendor { get; set; }

        [WebApiNotExposed]
        public DateTime LastAccessDate { get; set; }

        [DALColumn("wh_user")]
        [WebApiNotExposed]
        public bool WHUser { get; set; }

        [WebApiNotExposed]
        [DALColumn("client_ip")]
        public String ClientIp { get; set; }

        /// <summary>
        /// Only DeviceValidate sets this. Validate reads it so that it keeps the token the device
        /// path issued instead of overwriting it with the token it was given.
        /// </summary>
        [WebApiNotExposed]
        public bool FromDevice { get; set; }

        public LoginContext() { }

        /// <summary>
        /// The new context starts with MasterUserId equal to UserId and no vendor.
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
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// When authentication did not succeed, this returns null without touching the database.
        /// </summary>
        public static LoginContext Create(int schoolId, cEnum.IntgVendor vendor, string ipAddress, Authentication authnResult)
        {
            if (authnResult.AuthenticationResult == Authentication.AuthenticationResultEnum.Success)
            {
                bool unique = false;
                LoginContext loginContext = null;
                // Each pass tries a new GUID. A SqlException whose message names the duplicate key
                // on dbo.app_authentication_token sends the loop round to draw another GUID. Any
                // other SqlException is rethrown, and other exception types pass straight out.
                do
                {
                    try
                    {
                        var token = GenerateLoginToken();
                        loginContext = Save(schoolId, authnResult.user_id, vendor, token, ipAddress, false);
                        unique = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        if (!ex.Message.Contains("Cannot insert duplicate key row in object 'dbo.app_authentication_token'"))
                        {
                            throw;
                        }
                    }
                } while (!unique);

                return loginContext;
            }
            else
            {
                return null;
            }
        }

        public static void Invalidate(int schoolId, int userId, String token)
        {
            // This passes logOut true with no IP and no vendor; the context that Save returns is
            // discarded.
            Save(schoolId, userId, cEnum.IntgVendor.None, token, null, true);
        }

        public static void Impersonate(LoginContext context, int userId)
        {
            // This sends the existing TokenId, the caller's MasterUserId, a null token and the new
            // userId to AuthenticationTokenSave. The returned context is discarded, and the passed
            // context is not modified.
            Save(context.SchoolId, userId, cEnum.IntgVendor.None, null, context.ClientIp, false, context.MasterUserId, context.TokenId);
        }

        public static LoginContext Validate(int schoolId, string token)
        {
            // With no device key the device fallback is skipped, so a token that is not found
            // always ends in the authorization exception.
            return Validate(schoolId, token, null, null, null);
        }

        public static LoginContext Validate(int schoolId, String token, string deviceKey, IClientInfo clientInfo, string ipAddress)
        {
            LoginContext loginContext = cCBO.FillType<LoginContext>(((IDbDataProviderForAuthorization)DbProviderFactory.GetDbProvider(schoolId)).AuthenticationTokenValidate(token));

            // DeviceValidate reads clientInfo.Os and clientInfo.Browser on this path, so
            // clientInfo must be non-null whenever deviceKey is non-empty.
            if (loginContext == null && !String.IsNullOrEmpty(deviceKey))
            {
                loginContext = DeviceValidate(schoolId, deviceKey, clientInfo, ipAddress);
            }

            if (loginContext == null)
            {
                throw new nBlExceptions.cBLAuthorizationException("Failed to retrive LoginContext.",
                                                                  nBlExceptions.ExceptionCode.Authorization_NoToken);
            }

            // The fill has no school column, so the id is taken from the argument.
            loginContext.SchoolId = schoolId;
            // A device sign-in already carries the new token made by DeviceValidate; only a token
            // lookup takes the token the caller passed.
            if (!loginContext.FromDevice)
            {
                loginContext.Token = token;
            }

            if (loginContext.VendorId != cEnum.IntgVendor.None)
            {
                // Vendor details are loaded only for vendor logins, which costs one more query.
                loginContext.Vendor = Vendor.VendorGet(schoolId, (int)loginContext.VendorId);
            }

            return loginContext;
        }

        public static LoginContext DeviceValidate(int schoolId, string deviceKey, IClientInfo clientInfo, string ipAddress)
        {
            LoginContext loginContext = null;
            if (!String.IsNullOrEmpty(deviceKey))
            {
                // Passing true asks the device check to update the last login as well. If the
                // check returns null, this method returns null.
                var device = UserLoginDevice.UserLoginDeviceValidate(schoolId, deviceKey, clientInfo.Os, clientInfo.Browser, ipAddress, true);
                if (device != null)
                {
                    var token = GenerateLoginToken();
                    loginContext = Save(schoolId, device.UserId, cEnum.IntgVendor.None, token, ipAddress, false);
                    loginContext.FromDevice = true;
                }
            }
            return loginContext;
        }

        protected static LoginContext Save(int schoolId, int userId, cEnum.IntgVendor vendor, string token, string ipAddress, bool logOut)
        {
            // The user is recorded as their own master and the token id is cNull.NullInteger;
            // every caller except Impersonate goes through this overload.
            return Save(schoolId, userId, vendor, token, ipAddress, logOut, userId, cNull.NullInteger);
        }

        protected static LoginContext Save(int schoolId, int userId, cEnum.IntgVendor vendor, string token, string ipAddress, bool logOut, int masterUserId, int authenticationTokenId)
        {
            cSqlDataProvider.Instance(schoolId).AuthenticationTokenSave(
                userId,
                token,
                ipAddress,
                logOut,
                vendor,
                masterUserId,
                authenticationTokenId);

            // The result is built here rather than read back. UserId and MasterUserId both take
            // masterUserId, VendorId is the vendor that was saved, TokenId stays zero and
            // LastAccessDate is the local clock.
            return new LoginContext(schoolId, masterUserId)
            {
                VendorId = vendor,
                Vendor = vendor != cEnum.IntgVendor.None ? Vendor.VendorGet(schoolId, (int)vendor) : null,
                ClientIp = ipAddress,
                LastAccessDate = DateTime.Now,
                Token = token
            };
        }

        // Members that only nSecurity.cs had (that copy stays out of the build).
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

            if (!retrievedContext.FromDevice)
            {
                retrievedContext.Token = token;
            }

            if (retrievedContext.VendorId != cEnum.IntgVendor.None)
            {
                retrievedContext.Vendor = nAuthorization.Vendor.VendorGet(schoolId, (int)retrievedContext.VendorId);
            }

            return retrievedContext;
        }
        public static LoginContext DeviceValidate(int schoolId, string deviceKey, string os, string browser, string ipAddress)
        {
            LoginContext loginContext = null;

            if (!string.IsNullOrEmpty(deviceKey))
            {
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
    }
}
