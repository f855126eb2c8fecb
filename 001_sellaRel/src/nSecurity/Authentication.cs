/*
 * Decides whether a username and password may log in to a school. The user record is loaded first,
 * from the WH service for names starting with "pdwh" and from the school's database otherwise.
 * Disabled, locked-out or version-denied accounts are then rejected. The rest are checked against
 * an external vendor or LDAP, falling back to an internal hash comparison when no provider
 * applies, or when the provider fails and the user has an internal login. Attempts are logged. A
 * lockout flag returned by the log call can turn the result into LoginDisabled and send a
 * notification. Last, days_to_expire is reset to -1 for every outcome except a successful normal
 * login.
 */
using System;
using sellaRel.nBlExceptions;
using sellaRel.nNotification;
using sellaRel.nSchoolInfo;
using sellaRel.calrelio;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nSecurity
{
    public class Authentication
    {
        public static string VendorTokenSessionKey = "ss_auth_token";
        public static string GoogleAppsSessionKey = "gapps_data_store_key";
        public static string UserPwd = "user_pwd";
        
        public static string SSOEncryptedInfo = "user_pwd_enc";

        /// <summary>
        /// Results are cast to int for the log calls, so changing a number changes what is
        /// recorded; None is the constructor's starting value.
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
        /// Compared against the integer deny_type from the user record; Disabled and LockedOut both
        /// end as LoginDisabled.
        /// </summary>
        public enum DenyTypeEnum
        {
            AccessAllowed = 0,
            Disabled = 1,
            LockedOut = 2
        }

        public Authentication()
        {
            AuthenticationResult = AuthenticationResultEnum.None;
            // -1 is also the value AuthenticateUser leaves on failed and non-normal logins, while
            // 0 is set when a normal login's password fails the strength rules.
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
        /// <summary>
        /// 1 sends internal checks to the database's hash comparison and triggers a re-save as
        /// HashedSt2 after success; any other value compares p_word locally.
        /// </summary>
        public int hash_type_id { get; set; }
        public string p_word { get; set; }
        public string authorizedVersion { get; set; }

        /// <summary>
        /// Flags are tested in a fixed order: Veracross, then PCR, then SeniorSystems, then LDAP's
        /// own vendor, else Sapphire. For example, a user with both veracross_enabled and
        /// ldap_enabled gets Veracross and goes through the external-vendor branch, not LDAP.
        /// </summary>
        public cEnum.IntgVendor vendor_id
        {
            get
            {
                if (veracross_enabled)
                {
                    return cEnum.IntgVendor.Veracross;
                }

                if (pcr_enabled)
                {
                    return cEnum.IntgVendor.PCR;
                }

                if (senior_enabled)
                {
                    return cEnum.IntgVendor.SeniorSystems;
                }

                if (ldap_enabled)
                {
                    return ldap_vendor_id;
                }

                return cEnum.IntgVendor.Sapphire;
            }
        }

        /// <summary>
        /// Decides whether a failed or unreachable external provider falls back to the internal
        /// password check.
        /// </summary>
        public bool has_internal { get; set; }
        public AuthenticationResultEnum AuthenticationResult { get; set; }
        public bool wh_user { get; set; }
        public string vendor_token { get; set; }

        public static Authentication AuthenticateUser(int SchoolID, string UserName, string Password, string ClientIP,
            string ServerName, string interfaceSource)
        {
            // validate parameters
            if (string.IsNullOrEmpty(UserName))
            {
                // Null or empty input throws; a whitespace-only value passes here and becomes
                // empty after trimming.
                throw new cBLAuthorizationException("username is a required parameter.",
                    ExceptionCode.BLSecurityInvalidLogin);
            }

            if (string.IsNullOrEmpty(Password))
            {
                throw new cBLAuthorizationException("password is a required parameter.",
                    ExceptionCode.BLSecurityInvalidLogin);
            }

            // trim the username and password
            UserName = UserName.Trim();
            // Every later check uses the trimmed password, including hashing, the strength rules
            // and any re-saved password.
            Password = Password.Trim();

            // get the user info, but don't try to authenticate
            var authentication = AuthenticateUserNameOnlyInternal(SchoolID, UserName);
            var wh_user = CheckWHUser(UserName);

            // if login == failure, handle the case where we can't login
            var reStoreToken = false;
            if (authentication == null)
            {
                // Unknown users get a fresh object with user_id 0, and because reStoreToken stays
                // false no log entry is written.
                authentication = new Authentication {AuthenticationResult = AuthenticationResultEnum.CantFindUser};
            }
            else if (authentication.deny_type == (int) DenyTypeEnum.Disabled ||
                     authentication.deny_type == (int) DenyTypeEnum.LockedOut)
            {
                authentication.AuthenticationResult = AuthenticationResultEnum.LoginDisabled;
                reStoreToken = true;
            }
            else if (!wh_user && interfaceSource != null && interfaceSource == "WebApp" && authentication.authorizedVersion != null && authentication.authorizedVersion != "3.0")
            {
                authentication.AuthenticationResult = AuthenticationResultEnum.VersionAccessDenied;
                reStoreToken = true;
            }
            else
            {
                // If is authenticated using PCR or Veracross then adjust PWord to match password
                bool revertToInternal = false;
                bool authenticated = false;

                // Branch choice uses vendor_id, so its precedence decides which provider handles
                // users with several flags set.
                if (authentication.vendor_id == cEnum.IntgVendor.PCR ||
                    authentication.vendor_id == cEnum.IntgVendor.Veracross ||
                    authentication.vendor_id == cEnum.IntgVendor.SeniorSystems)
                {
                    AuthenticationResultEnum authCode;

                    try
                    {
                        var externalAuth = ExternalAuth.ExternalAuthDetailGet(SchoolID, authentication.vendor_id);

                        // When no external configuration is found, the result is left unchanged
                        // and authenticated stays false.
                        if (externalAuth != null)
                        {
                            authentication.AuthenticationResult = externalAuth.ExternalAuthValidate(UserName, Password);

                            authCode = authentication.AuthenticationResult;

                            // Results other than Success and ExternalAuthServerDown, such as
                            // IncorrectPassword, end the attempt with no internal fallback.
                            switch (authCode)
                            {
                                case AuthenticationResultEnum.Success:
                                    authenticated = true;
                                    authentication.vendor_token = externalAuth.vendor_token;
                                    break;
                                case AuthenticationResultEnum.ExternalAuthServerDown:
                                    revertToInternal = authentication.has_internal;
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        authentication.AuthenticationResult = AuthenticationResultEnum.ExternalAuthServerDown;
                        revertToInternal = authentication.has_internal;
                    }

                    int? vendor = (int) authentication.vendor_id;

                    // Vendor values of zero or below are logged as null.
                    if (vendor <= 0)
                    {
                        vendor = null;
                    }

                    DbProviderFactory.GetDbProvider(SchoolID).AuthenticateUserLog(authentication.user_id, UserName,
                        (int) authentication.AuthenticationResult, ClientIP, vendor);
                }
                else if (authentication.ldap_enabled)
                {
                    try
                    {
                        // A missing LDAP configuration is reported as CantFindUser rather than as
                        // a provider failure.
                        var ldap = LDAP.LDAPDetailGet(SchoolID, authentication.user_id);

                        if (ldap != null)
                        {
                            if (ldap.LDAPAuthenticate(UserName, Password))
                            {
                                authentication.AuthenticationResult = AuthenticationResultEnum.Success;
                                authenticated = true;
                            }
                            else
                            {
                                authentication.AuthenticationResult = AuthenticationResultEnum.IncorrectPassword;
                            }
                        }
                        else
                        {
                            authentication.AuthenticationResult = AuthenticationResultEnum.CantFindUser;
                        }
                    }
                    catch (Exception)
                    {
                        authentication.AuthenticationResult = AuthenticationResultEnum.ExternalAuthServerDown;
                        revertToInternal = authentication.has_internal;
                    }

                    int? vendor = (int) authentication.vendor_id;

                    if (vendor <= 0)
                    {
                        vendor = null;
                    }
                    DbProviderFactory.GetDbProvider(SchoolID).AuthenticateUserLog(authentication.user_id, UserName,
                        (int) authentication.AuthenticationResult, ClientIP, vendor);
                }
                else
                {
                    // Default to internal if not acting as authentication provider
                    revertToInternal = true;
                }

                // Reached by users with no provider, or after a provider failure when has_internal
                // is true; in that case the provider attempt was already logged and this path logs
                // again.
                if (revertToInternal)
                {
                    // generate the hash
                    var pHash = UserPassword.GeneratePasswordHash(Password, authentication.user_id);
                    bool authenticatedUser;

                    if (wh_user)
                    {
                        using (var wpservice = new Service())
                        {
                            authenticatedUser = wpservice.WHAuthenticateUserGet(authentication.user_id, pHash);
                        }
                    }
                    else
                    {
                        if (authentication.hash_type_id == 1)
                        {
                            authenticatedUser =
                                Convert.ToBoolean(DbProviderFactory.GetDbProvider(SchoolID)
                                    .AuthenticateUserGet(authentication.user_id, pHash));
                        }
                        else
                        {
                            authenticatedUser = UserPassword.CompareHashToPlainText(authentication.p_word, Password,
                                (cEnum.HashTypeEnum) authentication.hash_type_id);
                        }
                    }

                    if (authenticatedUser)
                    {
                        // Strength rules apply only to normal logins whose days_to_expire is not
                        // already 0. For example, days_to_expire 30 with a password that now fails
                        // the rules becomes 0.
                        if (authentication.IsNormalLogin() && authentication.days_to_expire != 0)
                        {
                            var pwdRules = UserPasswordRules.UserPasswordRulesGet(SchoolID, authentication.user_id,
                                wh_user);

                            if (pwdRules != null &&
                                pwdRules.ValidatePasswordStrength(Password) != UserPasswordRules.PasswordStrengthEnum.Success)
                            {
                                authentication.days_to_expire = 0;
                            }
                        }
                        authentication.AuthenticationResult = AuthenticationResultEnum.Success;

                        // A non-WH user on hash type 1 has the accepted password saved again with
                        // HashedSt2.
                        if (authentication.hash_type_id == 1 && !wh_user)
                        {
                            UserPassword.UserPasswordSet(SchoolID, authentication.user_id,
                                UserPassword.PasswordTypeEnum.Normal, Password, 100045, false,
                                (int) authentication.vendor_id, cEnum.HashTypeEnum.HashedSt2);
                        }
                    }
                    else
                    {
                        authentication.AuthenticationResult = AuthenticationResultEnum.IncorrectPassword;
                    }

                    reStoreToken = true;
                }

                // Set only by a successful vendor or LDAP check; keeps the locally stored password
                // in step with the one the provider accepted.
                if (authenticated)
                {
                    UserPassword.UserPasswordSet(SchoolID, authentication.user_id, UserPassword.PasswordTypeEnum.Normal,
                        Password, authentication.user_id, false, (int) authentication.vendor_id,
                        cEnum.HashTypeEnum.HashedSt2);
                }
            }

            // log the login
            if (reStoreToken)
            {
                if (wh_user)
                {
                    using (var wpservice = new Service())
                    {
                        wpservice.WHAuthenticateUserLog(SchoolID, authentication.user_id, UserName,
                            (int) authentication.AuthenticationResult, ClientIP, ServerName);
                    }
                }
                else
                {
                    // The provider's log call returns a flag. A value of 1 overrides any result,
                    // including Success, with LoginDisabled and sends a lockout notification for
                    // the user.
                    var flagged =
                        Convert.ToInt32(
                            DbProviderFactory.GetDbProvider(SchoolID)
                                .AuthenticateUserLog(authentication.user_id, UserName,
                                    (int) authentication.AuthenticationResult, ClientIP, null));

                    if (flagged == 1)
                    {
                        authentication.AuthenticationResult = AuthenticationResultEnum.LoginDisabled;

                        var lo = new cLockOutNotification(SchoolID) {LockOutUserID = authentication.user_id};

                        lo.SendNotification();
                    }
                }
            }

            // wh_user is copied onto the result only on success, and days_to_expire survives only
            // for successful normal logins.
            if (authentication.AuthenticationResult == AuthenticationResultEnum.Success)
            {
                authentication.wh_user = wh_user;

                if (!authentication.IsNormalLogin())
                {
                    authentication.days_to_expire = -1;
                }
            }
            else
            {
                authentication.days_to_expire = -1;
            }

            return authentication;
        }

        /// <summary>
        /// Gets user's ID only using username identification
        /// </summary>
        /// <param name="SchoolID">The school that the user belongs to</param>
        /// <param name="loggedInUser">The logged in user (or the user the admin is emulating)</param>
        /// <param name="UserName">The username if the user</param>
        /// <returns>The authentication object of the user</returns>
        public static Authentication AuthenticateUserNameOnly(int SchoolID, int loggedInUser, string UserName)
        {
            // Looks the user up by name alone; no password is checked.
            return AuthenticateUserNameOnlyInternal(SchoolID, UserName);
        }

        /// <summary>
        /// Returns null when the user is not found in either source.
        /// </summary>
        private static Authentication AuthenticateUserNameOnlyInternal(int SchoolID, string UserName)
        {
            Authentication authentication = null;
            bool wh_user = CheckWHUser(UserName);

            if (wh_user)
            {
                // Get password authentication.
                using (var wpservice = new Service())
                {
                    var wh_auth = wpservice.WHValidateUserGet(UserName);

                    if (wh_auth != null)
                    {
                        // Only these fields are copied from the WH record, so vendor flags other
                        // than LDAP stay false and hash_type_id is fixed at 1.
                        authentication = new Authentication();
                        authentication.user_id = wh_auth.user_id;
                        authentication.deny_type = wh_auth.deny_type;
                        authentication.ldap_enabled = wh_auth.ldap_enabled;
                        authentication.days_to_expire = wh_auth.days_to_expire;
                        authentication.hash_type_id = 1;
                    }
                }
            }
            else
            {
                authentication =
                    cCBO.FillType<Authentication>(
                        DbProviderFactory.GetDbProvider(SchoolID).ValidateUserGet(UserName));
            }

            return authentication;
        }

        public static bool WHAuthenticateUserGet(int userId, string pWord)
        {
            var authenticatedUser = false;
            System.Data.IDataReader dtrresults = null;
            try
            {
                // Uses the fixed "WHUSERS" provider instead of a school id.
                dtrresults =
                       DbProviderFactory.GetDbProvider("WHUSERS")
                           .WHAuthenticateUserGet(userId, pWord);
                // The first column of the first row is the answer; no row means false.
                if (dtrresults.Read())
                {
                    authenticatedUser = Convert.ToBoolean(dtrresults.GetValue(0));
                }
            }
            finally
            {
                // The reader is closed even when reading throws.
                if (dtrresults != null)
                {
                    dtrresults.Close();
                }
            }
            return authenticatedUser;
        }

        public static Authentication WHValidateUserGet(string userName)
        {
            return cCBO.FillType<Authentication>(DbProviderFactory.GetDbProvider("WHUSERS").WHValidateUserGet(userName));
        }

        public static bool WHAuthenticateUserLog(int schoolID, int userId, string userName, int result, string clientIP, string serverName)
        {
            DbProviderFactory.GetDbProvider("WHUSERS").WHAuthenticateUserLog(userId, userName, result, clientIP, serverName);
            // Returns true once the log call finishes.
            return true;
        }

        /// <summary>
        /// Checks if someone is a pdwh user
        /// </summary>
        /// <param name="Username">user name to check</param>
        /// <returns>true if it is a WH user. Otherwise, false.</returns>
        public static bool CheckWHUser(string Username)
        {
            // The prefix test is case-sensitive, so "PDWH" does not match, and a null name throws.
            return (Username.StartsWith("pdwh"));
        }

        /// <summary>
        /// Validates if a user exists using the username only
        /// </summary>
        /// <param name="SchoolID">The school that the user belongs to</param>
        /// <param name="UserName">The username of the user</param>
        /// <returns>Authentication type information allowing you to know that the user exists.</returns>
        public static Authentication ValidateUser(int SchoolID, string UserName)
        {
            // Requires a positive school id and a trimmed name longer than one character;
            // otherwise returns null. A null name throws at Trim.
            if (SchoolID > 0 && UserName.Trim().Length > 1)
            {
                return
                    cCBO.FillType<Authentication>(
                        DbProviderFactory.GetDbProvider(SchoolID).ValidateUserGet(UserName));
            }

            return null;
        }



        private bool IsNormalLogin()
        {
            // True only when no provider flag is set, which is exactly when vendor_id falls
            // through to Sapphire.
            return !pcr_enabled && !veracross_enabled && !senior_enabled && !ldap_enabled;
        }
    }
}
