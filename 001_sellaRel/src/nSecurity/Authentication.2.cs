/*
 * Authenticates a user for a school and returns an Authentication object carrying the outcome.
 * AuthenticateUserNameOnlyInternal first loads the user record, from a CalreLio service call for
 * usernames CheckWHUser flags or from the school's provider for everyone else. AuthenticateUser
 * then turns away disabled, locked-out or version-denied accounts before choosing an external
 * vendor check, an LDAP check or the internal password-hash check. Flags set on the earlier path
 * decide whether the hash check runs, and its result, together with the lockout answer from the
 * log call, sets the final AuthenticationResult and days_to_expire. The WH-prefixed static methods
 * use the provider keyed by "WHUSERS".
 */
using System;
using System.Data;
using sellaRel.nBlExceptions;
using sellaRel.nNotification;
using sellaRel.nOtherUtility;
using sellaRel.nSchoolInfo;
using sellaRel.nSecurity;
using sellaRel.nSenior;
using sellaRel.nService.nCC;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json.Linq;
using CalreLio = sellaRel.calrelio.Service;
using WHAuthentication = sellaRel.calrelio.Authentication;

namespace sellaRel.nSecurity
{
    public class Authentication
    {

        /// <summary>
        /// These key names are not referenced anywhere in this class.
        /// </summary>
        public static string VendorTokenSessionKey = "ss_auth_token";
        public static string GoogleAppsSessionKey = "gapps_data_store_key";
        public static string UserPwd = "user_pwd";
        public static string SSOEncryptedInfo = "user_pwd_enc";

        /// <summary>
        /// None (-1) is the constructor default. The numeric values are cast to int and written to
        /// the login log, so renumbering them changes what gets logged.
        /// </summary>
        public enum AuthenticationResultEnum
        {
            None = -1,
            Success = 0,
            CantFindUser = 1,
            IncorrectPassword = 2,
            ExternalAuthServerDown = 3,
            InvalidUserID = 4,
            LoginDisabled = 5,
            VersionAccessDenied = 6
        }

        /// <summary>
        /// These values are compared against the integer deny_type loaded with the user record.
        /// </summary>
        public enum DenyTypeEnum
        {
            AccessAllowed = 0,
            Disabled = 1,
            LockedOut = 2
        }

        /// <summary>
        /// -1 is also the value AuthenticateUser assigns to days_to_expire on every failure and on
        /// every successful non-normal login.
        /// </summary>
        public Authentication()
        {
            AuthenticationResult = AuthenticationResultEnum.None;
            days_to_expire = -1;
        }

        public int user_id { get; set; }
        public int deny_type { get; set; }
        public bool ldap_enabled { get; set; }
        public cEnum.IntgVendor ldap_vendor_id { get; set; }
        public bool senior_enabled { get; set; }
        public bool veracross_enabled { get; set; }
        public bool pcr_enabled { get; set; }
        public int days_to_expire { get; set; }
        public string authorizedVersion { get; set; }

        /// <summary>
        /// The flags are checked in a fixed priority, so a record with several flags set reports
        /// only the first match. For example, veracross_enabled and ldap_enabled both true gives
        /// VERACROSS. ldap_vendor_id is returned only when none of the three vendor flags is set.
        /// </summary>
        public cEnum.IntgVendor vendor_id
        {
            get
            {
                if (veracross_enabled)
                    return cEnum.IntgVendor.VERACROSS;
                else if (pcr_enabled)
                    return cEnum.IntgVendor.PCR;
                else if (senior_enabled)
                    return cEnum.IntgVendor.SENIORWEB;
                else if (ldap_enabled)
                    return ldap_vendor_id;
                else
                    return cEnum.IntgVendor.NONE;
            }
        }

        public bool has_internal { get; set; }
        public AuthenticationResultEnum AuthenticationResult { get; set; }
        public bool wh_user { get; set; }
        public string vendor_token { get; set; }

        /// <summary>
        /// An unknown user comes back as an object with a result rather than as an exception; only
        /// an empty username or password throws. Both values are trimmed before any lookup, so
        /// leading and trailing spaces in a password are ignored.
        /// </summary>
        public static Authentication AuthenticateUser(int SchoolID, string UserName, string Password,
                                                      string ClientIP, string ServerName, string interfaceSource)
        {
            cLogger.LogBLAction(SchoolID, 0, "Authentication.AuthenticateUser", cEnum.ActionType.View);

            if (string.IsNullOrEmpty(UserName))
                throw new cBLAuthorizationException("username is a required parameter.", ExceptionCode.RequiredParameterNotSet);

            if (string.IsNullOrEmpty(Password))
                throw new cBLAuthorizationException("password is a required parameter.", ExceptionCode.RequiredParameterNotSet);

            UserName = UserName.Trim();
            Password = Password.Trim();

            // The loaded record decides which branch runs below. whUser is computed separately and
            // steers both the internal check and where the final log entry goes.
            Authentication data = AuthenticateUserNameOnlyInternal(SchoolID, UserName);
            bool whUser = CheckWHUser(UserName);

            bool logAuthenticationResult = false;

            // An unknown user gets a fresh object with user_id 0 and is never logged, since
            // logAuthenticationResult stays false.
            if (data == null)
            {
                //authentication failed
                data = new Authentication { AuthenticationResult = AuthenticationResultEnum.CantFindUser };
            }
            else if (data.deny_type == (int)DenyTypeEnum.Disabled ||
                data.deny_type == (int)DenyTypeEnum.LockedOut)
            {
                data.AuthenticationResult = AuthenticationResultEnum.LoginDisabled;
                logAuthenticationResult = true;
            }
            else if (!whUser && interfaceSource != null && interfaceSource == "WebApp" &&
                                                        data.authorizedVersion != null &&
                                                        data.authorizedVersion != "3.0")
            {
                data.AuthenticationResult = AuthenticationResultEnum.VersionAccessDenied;
                logAuthenticationResult = true;
            }
            else
            {
                // useInternalCredentialOnFail sends the request on to the local hash check below.
                // useInternalCredential instead stores the just-verified password as the user's
                // internal password.
                bool useInternalCredentialOnFail = false;
                bool useInternalCredential = false;
                if (data.vendor_id == cEnum.IntgVendor.PCR
                    || data.vendor_id == cEnum.IntgVendor.VERACROSS
                    || data.vendor_id == cEnum.IntgVendor.SENIORWEB)
                {
                    // Whatever the outcome, the vendor attempt is logged right after this
                    // try/catch, with the vendor id passed only when it is positive.
                    try
                    {
                        // A null ExternalAuth leaves AuthenticationResult at None and sets neither
                        // flag, so no internal check runs and None is returned.
                        ExternalAuth externalAuth = ExternalAuth.ExternalAuthDetailGet(SchoolID, data.vendor_id);
                        if (externalAuth != null)
                        {
                            data.AuthenticationResult = externalAuth.ExternalAuthValidate(UserName, Password);

                            switch (data.AuthenticationResult)
                            {
                                // When the vendor server is down, the local password is tried only
                                // if has_internal is set.
                                case (AuthenticationResultEnum.ExternalAuthServerDown):
                                    useInternalCredentialOnFail = data.has_internal;
                                    break;

                                case (AuthenticationResultEnum.Success):
                                    useInternalCredential = true;
                                    data.vendor_token = externalAuth.vendor_token;
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        data.AuthenticationResult = AuthenticationResultEnum.ExternalAuthServerDown;
                        useInternalCredentialOnFail = data.has_internal;
                    }
                    ((IDbDataProviderForSecurity) DbProviderFactory.GetDbProvider(SchoolID)).AuthenticateUserLog(data.user_id,
                                                                                     UserName,
                                                                                     (int) data.AuthenticationResult,
                                                                                     ClientIP,
                                                                                     (int)data.vendor_id > 0
                                                                                         ? (int)data.vendor_id
                                                                                         : (int?) null);
                }
                else if (data.ldap_enabled)
                {
                    try
                    {
                        // A missing LDAP detail is reported as CantFindUser. As on the vendor
                        // path, exceptions count as a down server, and the attempt is logged right
                        // after the try/catch.
                        LDAP ldapDetail = LDAP.LDAPDetailGet(SchoolID, data.user_id);
                        if (ldapDetail != null)
                        {
                            if (ldapDetail.LDAPAuthenticate(UserName, Password))
                            {
                                data.AuthenticationResult = AuthenticationResultEnum.Success;
                                useInternalCredential = true;
                            }
                            else
                            {
                                data.AuthenticationResult = AuthenticationResultEnum.IncorrectPassword;
                            }
                        }
                        else
                        {
                            data.AuthenticationResult = AuthenticationResultEnum.CantFindUser;
                        }
                    }
                    catch (Exception)
                    {
                        data.AuthenticationResult = AuthenticationResultEnum.ExternalAuthServerDown;
                        useInternalCredentialOnFail = data.has_internal;
                    }
                    ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).AuthenticateUserLog(data.user_id,
                                                       UserName,
                                                       (int)data.AuthenticationResult,
                                                       ClientIP,
                                                       (int)data.vendor_id > 0
                                                           ? (int)data.vendor_id
                                                           : (int?)null);
                }
                else
                {
                    // Users with no vendor or LDAP flag go straight to the internal hash check.
                    useInternalCredentialOnFail = true;
                }

                // This block overwrites any earlier result: after a fallback,
                // ExternalAuthServerDown becomes either Success or IncorrectPassword.
                if (useInternalCredentialOnFail)
                {
                    // The password is hashed with the user id as an input. The hash is then
                    // checked either through the CalreLio service or through the school's
                    // provider, depending on whUser.
                    string encPword = UserPassword.GeneratePasswordHash(Password, data.user_id);
                    bool authPassed;
                    if (whUser)
                    {
                        var ws = new CalreLio();
                        authPassed = ws.WHAuthenticateUserGet(data.user_id, encPword);
                    }
                    else
                    {
                        authPassed = Convert.ToBoolean((((IDbDataProviderForSecurity) DbProviderFactory.GetDbProvider(SchoolID)).AuthenticateUserGet(data.user_id,encPword)));
                    }
                    if (authPassed)
                    {
                        // For a normal login whose days_to_expire is not already 0, the value is
                        // set to 0 when the password fails the current strength rules. A null
                        // rules object leaves it unchanged.
                        if (data.IsNormalLogin() && data.days_to_expire != 0)
                        {
                            UserPasswordRules passwordRules = UserPasswordRules.UserPasswordRulesGet(SchoolID, data.user_id, whUser);
                            if (passwordRules != null)
                            {
                                if (passwordRules.ValidatePasswordStrength(Password) != UserPasswordRules.PasswordStrengthEnum.Success)
                                    data.days_to_expire = 0;
                            }
                        }

                        data.AuthenticationResult = AuthenticationResultEnum.Success;
                    }
                    else
                    {
                        data.AuthenticationResult = AuthenticationResultEnum.IncorrectPassword;
                    }
                    logAuthenticationResult = true;
                }

                // After a vendor or LDAP success, the supplied password is saved as the user's
                // Normal password, tagged with the vendor id.
                if (useInternalCredential)
                {
                    UserPassword.UserPasswordSet(SchoolID, data.user_id, UserPassword.PasswordTypeEnum.Normal,
                                             Password, data.user_id, false, (int)data.vendor_id);
                }
            }
            
            // Disabled, version-denied and internal-check outcomes reach this log. Vendor and LDAP
            // attempts that fell back to the internal check are therefore logged twice, once above
            // and once here.
            if (logAuthenticationResult)
            {
                if (whUser)
                {
                    CalreLio ws = new CalreLio();
                    ws.WHAuthenticateUserLog(SchoolID, data.user_id, UserName, (int)data.AuthenticationResult,
                                             ClientIP, ServerName);
                }
                else
                {
                    int result =
                        Convert.ToInt32(((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).AuthenticateUserLog(data.user_id, UserName,
                                                                                 (int)data.AuthenticationResult,
                                                                                 ClientIP, (int?)null));
                    // A return of 1 from the log call turns the result into LoginDisabled and
                    // sends a lockout notification, even when the password check had passed.
                    if (result == 1)
                    {
                        data.AuthenticationResult = AuthenticationResultEnum.LoginDisabled;

                        //send notification
                        cLockOutNotification lockOut = new cLockOutNotification(SchoolID);
                        lockOut.LockOutUserID = data.user_id;
                        lockOut.SendNotification();
                    }
                }
            }

            // wh_user is set only on success. Failures and successful non-normal logins end with
            // days_to_expire at -1, so only a successful normal login reports an expiry value.
            if (data.AuthenticationResult == AuthenticationResultEnum.Success)
            {
                data.wh_user = whUser;
                if (!data.IsNormalLogin())
                    data.days_to_expire = -1;
            }
            else
            {
                data.days_to_expire = -1;
            }

            return data;
        }

        public static Authentication AuthenticateUserNameOnly(int SchoolID, int loggedInUser, string UserName)
        {
            cLogger.LogBLAction(SchoolID, loggedInUser, "Authentication.AuthenticateUserNameOnly", cEnum.ActionType.View);

            return AuthenticateUserNameOnlyInternal(SchoolID, UserName);
        }

        /// <summary>
        /// WH users are copied field by field from the service result, so their vendor flags and
        /// authorizedVersion keep their defaults. Other users are mapped by cCBO.FillType from the
        /// provider's ValidateUserGet. AuthenticateUser treats a null return as a user that cannot
        /// be found.
        /// </summary>
        private static Authentication AuthenticateUserNameOnlyInternal(int SchoolID, string UserName)
        {
            Authentication authentication = null;
            bool whUser = CheckWHUser(UserName);

            if (whUser)
            {
                CalreLio ws = new CalreLio();
                WHAuthentication whDate = ws.WHValidateUserGet(UserName);
                if (whDate != null)
                {
                    authentication = new Authentication();
                    authentication.user_id = whDate.user_id;
                    authentication.deny_type = whDate.deny_type;
                    authentication.ldap_enabled = whDate.ldap_enabled;
                    authentication.days_to_expire = whDate.days_to_expire;
                }
            }
            else
            {
                authentication = cCBO.FillType<Authentication>((
                    (IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).
                    ValidateUserGet(UserName));
            }

            return authentication;
        }

        /// <summary>
        /// Reads the first column of the first row as a bool and returns false when there is no
        /// row. The reader is closed in finally even if reading throws.
        /// </summary>
        public static bool WHAuthenticateUserGet(int userId, string pWord)
        {
            cLogger.LogBLAction(999, 0, "Authentication.WHAuthenticateUserGet", cEnum.ActionType.View);
            bool result = false;
            IDataReader dr = null;
            try
            {
                dr = ((IDbDataProviderForSecurity)
                    DbProviderFactory.GetDbProvider("WHUSERS"))
                           .WHAuthenticateUserGet(userId, pWord);

                if (dr.Read())
                    result = Convert.ToBoolean(dr.GetValue(0));
            }
            finally
            {
                if (dr != null)
                    dr.Close();
            }
            return result;
        }

        public static Authentication WHValidateUserGet(string userName)
        {
            cLogger.LogBLAction(999, 0, "Authentication.WHValidateUserGet", cEnum.ActionType.View);
            return cCBO.FillType<Authentication>((
              (IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider("WHUSERS")).
              WHValidateUserGet(userName));
        }

        public static bool WHAuthenticateUserLog(int schoolID, int userId, string userName, int result, string clientIP, string serverName)
        {
            cLogger.LogBLAction(999, 0, "Authentication.WHAuthenticateUserLog", cEnum.ActionType.View);

            ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider("WHUSERS")).WHAuthenticateUserLog(schoolID, userId, userName, result, clientIP, serverName);

            return true;
        }

        /// <summary>
        /// This is a case-sensitive prefix test: "pdwhsmith" counts as a WH user, while "PDWHsmith"
        /// does not.
        /// </summary>
        public static bool CheckWHUser(string Username)
        {
            return (Username.StartsWith("pdwh"));
        }

        /// <summary>
        /// Returns null unless the school id is positive and the trimmed name has at least two
        /// characters, so " a " gives null. The untrimmed name is what gets sent to the provider.
        /// </summary>
        public static Authentication ValidateUser(int SchoolID, string UserName)
        {
            if (SchoolID > 0 && UserName.Trim().Length > 1)
            {
                return  cCBO.FillType<Authentication>((
                        (IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).
                        ValidateUserGet(UserName));
            }
            
            return null;
        }

        /// <summary>
        /// True when no vendor or LDAP flag is set, meaning the user authenticates only against the
        /// internal password.
        /// </summary>
        private bool IsNormalLogin()
        {
            return !pcr_enabled && !veracross_enabled && !senior_enabled && !ldap_enabled;
        }
    }
}
