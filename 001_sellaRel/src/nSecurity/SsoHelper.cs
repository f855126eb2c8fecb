/*
 * Builds and checks the encrypted single sign-on tokens exchanged with vendors. EncodeVendorToken
 * joins app_id, exp, school_id, user_id and any extra parameters with "||" and encrypts the result
 * with TripleDES. DecodeVendorToken reverses this and checks each tag. It rejects tokens whose
 * time is at least SecondsUntilTokenTimeout seconds away from now, and any token string already
 * accepted within that window, tracked in a locked static dictionary. The instance methods look up
 * the vendor by key and decode with its key. They require the token's school to match the vendor's
 * and one of the user's roles to be configured for that vendor before returning the extra
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Configuration;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using Microsoft.VisualBasic;
using sellaRel.nTools;
using System.Linq;
using quateBex;
using clEnum;
using System.Web;


namespace sellaRel.nSecurity
{
    public class SsoHelper
    {
        #region Enum and Tokens
        
        /// <summary>
        /// Chooses whether IsAnyUserRoleInAuthorizedRoleList compares authorized ids with each user
        /// role's role_id or with its parent_role_id.
        /// </summary>
        public enum RoleTypeCheck { CheckRoleIds, CheckParentRoleIds };

        public class TokenTags
        {
            /// <summary>
            /// The private constructor stops instantiation; the class only groups the static tag
            /// handlers.
            /// </summary>
            private TokenTags() { }

            /// <summary>
            /// Each handler stores its name with a trailing "=", which DecodeVendorToken relies on
            /// when it tests prefixes with GetTagName.
            /// </summary>
            public static TokenHandler AppId = new TokenHandler("app_id");
            public static TokenHandler Expire = new TokenHandler("exp");
            public static TokenHandler SchoolId = new TokenHandler("school_id");
            public static TokenHandler UserId = new TokenHandler("user_id");
            public static TokenHandler SchoolName = new TokenHandler("school_name");
            public static TokenHandler EUserId = new TokenHandler("euser_id");
            public static TokenHandler MoodleId = new TokenHandler("moo_id");
            public static TokenHandler ExtId = new TokenHandler("ext_id");
            public static TokenHandler HostId = new TokenHandler("host_id");


        }

        //Helper
        public class TokenHandler
        {
            readonly string _tagName;

            public TokenHandler(string tagName)
            {
                // The "=" is stored with the name, so TagIt("42") on the user_id handler gives
                // user_id=42, and GetTagName returns the exact prefix that ExtractValue later
                // splits on.
                _tagName = tagName + "=";
            }

            public string TagIt(string value)
            {
                return _tagName + value;
            }

            public string GetTagName()
            {
                return _tagName;
            }

            public static string ExtractValue(string param)
            {
                // Returns everything after the first "=": user_id=42 gives 42, and ext_id=a=b
                // gives a=b. With no "=", IndexOf returns -1, so the whole string is returned.
                return param.Substring(Convert.ToInt32(param.IndexOf("=") + 1));
            }
        }
        #endregion

        #region Statics/Consts

        public const string WH_APP_ID = "wh"; //The appid that we expect in the first parameter of the tokens created by this helper

        #endregion

        /// <summary>
        /// Separator between token fields; a parameter that contains it is split into extra fields
        /// on decode.
        /// </summary>
        private const string PARAM_SPLIT_STRING = "||";
        /// <summary>
        /// Set once by the static constructor; both the expiry check and the reuse cache use this
        /// window.
        /// </summary>
        private static readonly int SecondsUntilTokenTimeout;
        /// <summary>
        /// Tokens already accepted, keyed by the encrypted token string, with the token's time as
        /// the value. It is only read or changed under a lock on itself, and entries past the
        /// timeout are dropped on each insert.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _threadSafeTokenMruList = new Dictionary<string, DateTime>();

        private static readonly string[] PARAM_SPLIT_STRINGS = new string[] { PARAM_SPLIT_STRING };

        //used to pass tokencontent back from DecodeVendorToken
        public class TokenDataFields
        {
            public int school_id;
            public int user_id;
            /// <summary>
            /// Token fields after user_id, in order and still tagged; empty when the token has
            /// exactly four fields.
            /// </summary>
            public string[] tokenData;
        }

        /// <summary>
        /// A missing setting makes int.Parse throw ArgumentNullException, which falls back to 30
        /// seconds. A non-numeric value throws cBLException, which surfaces on first use of the
        /// class as a TypeInitializationException. A value outside the int range raises
        /// OverflowException, which neither handler catches.
        /// </summary>
        static SsoHelper()
        {
            try
            {
                //add try/catch, as this web.config value may be missing
                SecondsUntilTokenTimeout = int.Parse(ConfigurationManager.AppSettings["ssoTimeoutInSeconds"]);
            }
            catch (FormatException ex) //value wasn't an int at all, throw an error
            {
                throw new cBLException("ssoTimeoutInSeconds not set to an number in web.config under appSettings", ex);
            }
            catch (ArgumentNullException) //setting wasn't found, put in "reasonable" default
            {
               SecondsUntilTokenTimeout = 30;
            }
        }


        #region SSO
        //This is the inverse of EncodeVendorToken
        public static TokenDataFields DecodeVendorToken(string encKey, string token)
        {
            // Checks run in order: the token is present, decryption yields text, there are at
            // least four fields, and app_id equals app_id=wh. Then school_id and user_id must
            // carry their tags and integer values, and exp its tag and a parseable time. Finally
            // the token must not be expired or reused. Any failure throws
            // cBLAuthorizationException. encKey is base64 text decoded to the key bytes, while
            // EncodeVendorToken takes the bytes directly.
            TokenDataFields data = new TokenDataFields();
            if (string.IsNullOrEmpty(token))
            {
                throw new cBLAuthorizationException("No authorization token");
            }
            string _data = cEncryption.DecryptTripleDES(Convert.FromBase64String(encKey), token);
            if (string.IsNullOrEmpty(_data))
            {
                throw new cBLAuthorizationException("Token decryption failed.");
            }

            // StringSplitOptions.None keeps empty fields, so field positions match the order in
            // which EncodeVendorToken wrote them.
            string[] pList = ParamStringSplitIntoList(_data);
            if (pList.Length < 4)
            {
                throw new cBLAuthorizationException(string.Format("Invalid token format, only {0} parts found", pList.Length));
            }

            string appId = pList[0];
            string expire = pList[1];
            string paramString1 = pList[2];
            string paramString2 = pList[3];

            //verify app_id
            if (!appId.Equals(TokenTags.AppId.TagIt(WH_APP_ID)))
            {
                throw new cBLAuthorizationException(
                    string.Format("Invalid app_id: '{0}' expected '{1}'", appId, TokenTags.AppId.TagIt(WH_APP_ID)));
            }

            //expect schoolid followed by userid
            if (!paramString1.StartsWith(TokenTags.SchoolId.GetTagName()))
            {
                throw new cBLAuthorizationException(
                    string.Format("Invalid school_id tag: '{0}'", paramString1));
            }
            paramString1 = TokenHandler.ExtractValue(paramString1);
            if (!int.TryParse(paramString1, out data.school_id))
            {
                throw new cBLAuthorizationException(
                    string.Format("Invalid school_id: '{0}' expected integer", paramString1));
            }

            if (!paramString2.StartsWith(TokenTags.UserId.GetTagName()))
            {
                throw new cBLAuthorizationException(
                    string.Format("Invalid user_id tag: '{0}'", paramString2));
            }
            paramString2 = TokenHandler.ExtractValue(paramString2);
            if (!int.TryParse(paramString2, out data.user_id))
            {
                throw new cBLAuthorizationException(
                    string.Format("Invalid user_id: '{0}' expected integer", paramString2));
            }

            bool isExpired = false;
            DateTime expireDate;
            try
            {
                //diff of expire time from token
                if (!expire.StartsWith(TokenTags.Expire.GetTagName()))
                {
                    throw new cBLAuthorizationException(
                        string.Format("Invalid exp tag: '{0}'", expire));
                }
                string expireDateString = TokenHandler.ExtractValue(expire);
                // Converted to local time so that IsTokenDateExpired compares it with DateTime.Now
                // in the same zone.
                expireDate = DateTime.Parse(expireDateString).ToLocalTime(); //We decide to pass UTC time
                isExpired = IsTokenDateExpired(expireDate);

            }
            catch (FormatException ex)
            {
                throw new cBLAuthorizationException("Invalid expiration date format", ex);
            }

            // The expiry check comes before the reuse check, so expired tokens are never added to
            // the cache.
            if (isExpired)
            {
                string dbgTime = string.Format(" [now: {0} exp: {1}]", DateTime.Now, expireDate);
                throw new cBLAuthorizationException("token expired" + dbgTime);
            }

            // Returns true the first time this exact token string is seen, and records it. A
            // repeat within the timeout window returns false and leads to the reuse exception.
            bool isTokenDataDuplicate = IsFirstTimeUseOfToken(token, expireDate);
            if (isTokenDataDuplicate)
            {
                //handle additional params >= 5
                string[] additionalParams = new string[(pList.Length - 4)];
                for (int i = 4; i < pList.Length; i++)
                {
                    additionalParams[i - 4] = pList[i];
                }
                data.tokenData = additionalParams;
                return data;
            }
            else
            {
                throw new cBLAuthorizationException("token being reused");
            }
        }

        #endregion

        /// <summary>
        /// Uses the absolute difference in seconds, so a time that far in the future also counts as
        /// expired. With the default of 30, a token 29 seconds old passes and one 30 seconds old is
        /// expired.
        /// </summary>
        private static bool IsTokenDateExpired(DateTime tokenDate)
        {
            bool result;
            //This mimics the .net 1.1 datediff function that we all know and love
            long diff = Math.Abs(DateAndTime.DateDiff(DateInterval.Second, tokenDate, DateTime.Now,
                                                FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1));
            result = (diff >= SecondsUntilTokenTimeout);
            return result;
        }

        /// <summary>
        /// Dropping expired entries keeps the cache small without weakening the check: a token old
        /// enough to be dropped already fails IsTokenDateExpired before this method is reached.
        /// </summary>
        private static bool IsFirstTimeUseOfToken(string token, DateTime tokenDate)
        {
            lock (_threadSafeTokenMruList)
            {
                //Simple memory mru list
                if (_threadSafeTokenMruList.ContainsKey(token))
                {
                    return false;
                }

                _threadSafeTokenMruList.Add(token, tokenDate);

                //clean out the expired ones
                List<string> keysToRemove = new List<string>();
                foreach (var pair in _threadSafeTokenMruList)
                {
                    if (IsTokenDateExpired(pair.Value))
                    {
                        keysToRemove.Add(pair.Key);
                    }
                }
                foreach (string key in keysToRemove)
                {
                    _threadSafeTokenMruList.Remove(key);
                }
            }

            return true;
        }


        /// <summary>
        /// The exp field holds the encoding time, not a later deadline; the decoder applies the
        /// timeout window to it. Extra parameters are appended verbatim after user_id, so callers
        /// supply any tag themselves; VendorTokenGetIdentityAsString expects the first one in
        /// tag=value form.
        /// </summary>
        public static string EncodeVendorToken(byte[] vendorEncryptionKey, int schoolId, int userId, List<string> paramList)
        {
            if (vendorEncryptionKey.Length == 0)
            {
                throw new cBLException("Vendor encryption key is not set.");
            }

            StringBuilder tokenBuilder = new StringBuilder();

            tokenBuilder.Append(TokenTags.AppId.TagIt(WH_APP_ID));


            DateTime dtApiServer = GetApiServerTime();
            // The "s" format plus Z gives a sortable UTC time string, which DateTime.Parse reads
            // back on the decoding side.
            string expire = dtApiServer.ToUniversalTime().ToString("s") + "Z";
            tokenBuilder.Append(PARAM_SPLIT_STRING);
            tokenBuilder.Append(TokenTags.Expire.TagIt(expire));

            tokenBuilder.Append(PARAM_SPLIT_STRING);
            tokenBuilder.Append(TokenTags.SchoolId.TagIt(schoolId.ToString()));

            tokenBuilder.Append(PARAM_SPLIT_STRING);
            tokenBuilder.Append(TokenTags.UserId.TagIt(userId.ToString()));

            foreach (string param in paramList)
            {
                tokenBuilder.Append(PARAM_SPLIT_STRING);
                tokenBuilder.Append(param);
            }

            string token = cEncryption.EncryptTripleDES(vendorEncryptionKey, tokenBuilder.ToString());
            return token;
        }

        private static DateTime GetApiServerTime()
        {
            //NOTE: this assumes current machine time is accurate
            return DateTime.Now;
        }

        private static string[] ParamStringSplitIntoList(string _data)
        {
            return _data.Split(PARAM_SPLIT_STRINGS, StringSplitOptions.None);
        }
        #region Token Validation methods

        /// <summary>
        /// Resolves the vendor by school name and key, then applies the shared checks in the
        /// private overload.
        /// </summary>
        public string VendorTokenGetIdentityAsString(string schoolName, string vendorKey, string token)
        {
            var vendorObj = GetVendorFromKey(schoolName, vendorKey);
            return VendorTokenGetIdentityAsString(vendorObj, token);
        }

        public string VendorTokenGetIdentityAsString(int schoolId, string vendorKey, string token)
        {
            var vendorObj = GetVendorFromKey(schoolId, vendorKey);
            return VendorTokenGetIdentityAsString(vendorObj, token);
        }

        /// <summary>
        /// Returns null when the token carries no extra fields or names a different school than the
        /// vendor, and throws if decoding fails or the user lacks a configured role. Otherwise it
        /// returns the value part of the first extra field.
        /// </summary>
        private string VendorTokenGetIdentityAsString(Vendor vendorObj, string token)
        {
            TokenDataFields data = DecodeVendorToken(vendorObj.encryption_key, token);
            if (data.tokenData == null || data.tokenData.Length == 0)
            {
                return null;
            }

            //Was this request meant for this school
            if (vendorObj.school_id != data.school_id)
            {
                return null;
            }

            ValidateUserInToken(vendorObj, data.school_id, data.user_id);

            return TokenHandler.ExtractValue(data.tokenData[0]);
        }


        /// <summary>
        /// Applies the same checks as VendorTokenGetIdentityAsString, but returns every extra field
        /// with its tag still attached.
        /// </summary>
        public string[] VendorTokenGetIdentityAsArray(string schoolName, string vendor_key, string token)
        {
            //Get in Configured Vendor Object
            Vendor vendorObj = GetVendorFromKey(schoolName, vendor_key);

            TokenDataFields data = DecodeVendorToken(vendorObj.encryption_key, token);
            if (data.tokenData == null || data.tokenData.Length == 0)
            {
                return null;
            }

            //Was this request meant for this school
            if (vendorObj.school_id != data.school_id)
            {
                return null;
            }

            ValidateUserInToken(vendorObj, data.school_id, data.user_id);

            return data.tokenData;
        }

        /// <summary>
        /// Collects the role ids configured for this vendor instance and requires at least one of
        /// the user's own role ids to be among them; parent roles are not considered here. Virtual,
        /// so a subclass can replace the check.
        /// </summary>
        protected virtual void ValidateUserInToken(Vendor vendorObj, int schoolId, int userId)
        {
            Authorization auth = new Authorization(schoolId, userId);
            List<int> configuredRoleIds = new List<int>();
            List<Role> configuredRoles = Role.RoleListVendorInstanceGet(schoolId, vendorObj.vendor_id, vendorObj.integration_type_for_api);
            foreach (Role role in configuredRoles)
            {
                configuredRoleIds.Add(role.role_id);
            }

            bool userIsAuthenticated = IsAnyUserRoleInAuthorizedRoleList(configuredRoleIds.ToArray(),
                                                                         auth.Roles,
                                                                         RoleTypeCheck.CheckRoleIds);
            if (!userIsAuthenticated)
            {
                throw new cBLAuthorizationException(
                    string.Format("Unauthorized login roles for: {0}/{1}", schoolId, userId));
            }
        }

        /// <summary>
        /// Stops at the first match, and empty user or authorized lists return false. The switch
        /// sits inside both loops, so an unknown pRoleCheck throws only when both lists are
        /// non-empty.
        /// </summary>
        public static bool IsAnyUserRoleInAuthorizedRoleList(
                                                                int[] pAuthorizedRoles,
                                                                List<Authorization.UserRole> userRoles,
                                                                SsoHelper.RoleTypeCheck pRoleCheck)
        {
            bool result = false;

            foreach (Authorization.UserRole userRole in userRoles)
            {
                foreach (int authorizedRoleID in pAuthorizedRoles)
                {
                    switch (pRoleCheck)
                    {
                        case RoleTypeCheck.CheckParentRoleIds:
                            if (authorizedRoleID == (int)userRole.parent_role_id)
                            {
                                result = true;
                            }
                              
                            break;
                        case RoleTypeCheck.CheckRoleIds:
                            if (authorizedRoleID == (int)userRole.role_id)
                            {
                                result = true;
                            }   
                            break;
                        default:
                            throw new cBLException("Unknown RoleTypeCheck: " + pRoleCheck);
                    }
                    if (result)
                    {
                        break; //stop looping if found
                    }
                }
                if (result)
                {
                    break;
                }
            }
            return result;
        }



        /// <summary>
        /// True when any user role's parent_role_id equals 10108; an empty list gives false.
        /// </summary>
        public static bool IsWSAPIManager( List<Authorization.UserRole> userRoles)
        {
            bool result = false;

            foreach (Authorization.UserRole userRole in userRoles)
            {

                if (10108 == (int)userRole.parent_role_id)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// this is basically a proxy to the wstudio.vendor.vendor_get_by_key method
        /// which gets implemented in a different application, so we need to wrap it into a class
        /// </summary>
        /// <param name="schoolName"></param>
        /// <param name="vendorKey"></param>
        /// <returns></returns>
        protected virtual Vendor GetVendorFromKey(string schoolName, string vendorKey)
        {
            return Vendor.VendorByKeyGet(schoolName, vendorKey);
        }

        /// <summary>
        /// The same lookup keyed by school id instead of school name; virtual, so the vendor source
        /// can be replaced.
        /// </summary>
        protected virtual Vendor GetVendorFromKey(int schoolId, string vendorKey)
        {
            return Vendor.VendorByKeyGet(schoolId, vendorKey);
        }
        #endregion


        // Members that only SsoHelper.2.cs had (that copy stays out of the build).
        protected virtual void LogBLAction(string pMethodName)
        {
            // Logs pMethodName as a READ action, passing 0 for the two leading arguments.
            cLogger.LogBLAction(0, 0, pMethodName, cEnum.ActionType.READ);
        }
    }
}
