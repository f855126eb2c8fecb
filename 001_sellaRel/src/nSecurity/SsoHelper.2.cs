/*
 * Builds and checks short-lived encrypted single sign-on tokens exchanged with vendors.
 * EncodeVendorToken joins tagged fields (app_id, exp, school_id, user_id, then any extra
 * parameters) with "||" and encrypts the result with TripleDES. DecodeVendorToken reverses this,
 * validating each tag and the time window, and uses a process-wide record of tokens already seen
 * so a token is accepted at most once while it is valid. The instance methods look up the vendor
 * by key, decode its token, and require that the token's school matches the vendor's and that the
 * user holds one of the vendor's roles. The timeout comes from the ssoTimeoutInSeconds app
 * setting, read once when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using sellaRel.nAuthorization;
using quateBex;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using clEnum;
using System.Web;
using Microsoft.VisualBasic;
using sellaRel.nUserManagement;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// Virtual lookup, logging and role-check methods let subclasses replace data access. The
    /// static members hold token state shared by all instances.
    /// </summary>
    public class SsoHelper
    {
        public const string WH_APP_ID = "wh";
        /// <summary>
        /// Separator between token fields. Fields must not contain it, since decoding splits on
        /// every occurrence.
        /// </summary>
        private const string PARAM_SPLIT_STRING = "||";
        /// <summary>
        /// Largest allowed gap, in seconds and in either direction, between a token's exp time and
        /// the current time.
        /// </summary>
        private static readonly int SecondsUntilTokenTimeout;
        /// <summary>
        /// Tokens accepted so far, keyed by the encrypted token string, with their timestamps so
        /// expired entries can be purged. Access is guarded by locking the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _threadSafeTokenMruList;
        private static readonly string[] PARAM_SPLIT_STRINGS = new string[]{PARAM_SPLIT_STRING};
        /// <summary>
        /// Runs once per AppDomain. A missing setting makes int.Parse(null) throw
        /// ArgumentNullException, which falls back to 30 seconds. A non-numeric value throws
        /// instead, and the type then fails to initialize for every later use.
        /// </summary>
        static SsoHelper()
        {
            _threadSafeTokenMruList = new Dictionary<string, DateTime>();
            try
            {
                SecondsUntilTokenTimeout = int.Parse(System.Configuration.ConfigurationManager.AppSettings["ssoTimeoutInSeconds"]);
            }
            catch (FormatException ex)
            {
                //squawk if this belongs in a config file as is is not set.
                throw new cBLException("ssoTimeoutInSeconds not set to an number in web.config under appSettings", ex);
            }
            catch (ArgumentNullException)
            {
                //not set and we can go with a default
                SecondsUntilTokenTimeout = 30;
            }
        }

        /// <summary>
        /// Result of DecodeVendorToken. It holds the numeric school and user ids from the fixed
        /// fields, plus the extra parameters after them, still in tag=value form.
        /// </summary>
        public class TokenDataFields
        {
            public int school_id = 0;
            public int user_id = 0;
            public string[] tokenData = null;
        }
        
        /// <summary>
        /// Decrypts token with the base64-decoded encKey and splits it on "||". It checks, in
        /// order: at least four parts; part 0 equal to app_id=wh; parts 2 and 3 carrying school_id=
        /// and user_id= tags with integer values; and part 1 carrying an exp= time within
        /// SecondsUntilTokenTimeout of now. Every failure throws cBLAuthorizationException. Only
        /// then is the token recorded as used, and a second call with the same token string throws
        /// as a replay.
        /// </summary>
        public static TokenDataFields DecodeVendorToken(string encKey, string token)
        {
            TokenDataFields tokenFields = new TokenDataFields();
            if (string.IsNullOrEmpty(token))
                throw new cBLAuthorizationException("No authorization token");

            string tokenDecrypted = cEncryption.DecryptTripleDES(Convert.FromBase64String(encKey), token);
            if (string.IsNullOrEmpty(tokenDecrypted))
                throw new cBLAuthorizationException("Token decryption failed.");

            // StringSplitOptions.None keeps empty fields, so a||b|||| counts as four parts: a, b,
            // empty, empty.
            string[] tokenData = ParamStringSplitIntoList(tokenDecrypted);
            if (tokenData.Length < 4)
                throw new cBLAuthorizationException(
                    string.Format("Invalid token format, only {0} parts found", tokenData.Length));

            // Fixed positions written by EncodeVendorToken. Everything from index 4 onward is
            // defined by the caller.
            const int TOKEN_INDEX_APP_ID = 0;
            const int TOKEN_INDEX_EXPIRATION = 1;
            const int TOKEN_INDEX_SCHOOL_ID = 2;
            const int TOKEN_INDEX_USER_ID = 3;

            string tokenAppId = tokenData[TOKEN_INDEX_APP_ID];
            string tokenExpireString = tokenData[TOKEN_INDEX_EXPIRATION];
            string tokenSchoolIDString = tokenData[TOKEN_INDEX_SCHOOL_ID];
            string tokenUserIDString = tokenData[TOKEN_INDEX_USER_ID];

            if (!tokenAppId.Equals(TokenTags.AppId.TagIt(WH_APP_ID.ToString())))
                throw new cBLAuthorizationException(
                    string.Format("Invalid app_id: '{0}' expected '{1}'", tokenAppId, TokenTags.AppId.TagIt(WH_APP_ID.ToString())));

            //make sure this is a sanitized string before passing it to methods of this BL
            if (!tokenSchoolIDString.StartsWith(TokenTags.SchoolId.GetTagName()))
                throw new cBLAuthorizationException(
                    string.Format("Invalid school_id tag: '{0}'", tokenSchoolIDString));

            // ExtractValue keeps the text after the first '=', so school_id=12 gives 12. TryParse
            // then writes straight into tokenFields.
            tokenSchoolIDString = TokenHandler.ExtractValue(tokenSchoolIDString);
            if (!int.TryParse(tokenSchoolIDString, out tokenFields.school_id))
                throw new cBLAuthorizationException(
                    string.Format("Invalid school_id: '{0}' expected integer", tokenSchoolIDString));

            //make sure this is a sanitized string before passing it to methods of this BL
            if (!tokenUserIDString.StartsWith(TokenTags.UserId.GetTagName()))
                throw new cBLAuthorizationException(
                    string.Format("Invalid user_id tag: '{0}'", tokenUserIDString));

            tokenUserIDString = TokenHandler.ExtractValue(tokenUserIDString);
            if (!int.TryParse(tokenUserIDString, out tokenFields.user_id))
                throw new cBLAuthorizationException(
                    string.Format("Invalid user_id: '{0}' expected integer", tokenUserIDString));

            bool isTokenExpired = false;
            DateTime dateToken;
                        
            // Only a FormatException from DateTime.Parse is converted here. The missing-tag
            // exception thrown inside the try passes through unchanged.
            try
            {                
                bool hasExpireDate = tokenExpireString.StartsWith(TokenTags.Expire.GetTagName());
                if (!hasExpireDate)
                    throw new cBLAuthorizationException(string.Format("Invalid exp tag: '{0}'", tokenExpireString));

                string expDate = TokenHandler.ExtractValue(tokenExpireString);
                // The encoder writes UTC with a trailing Z. Converting to local time lets
                // IsTokenDateExpired compare the value with DateTime.Now.
                dateToken = DateTime.Parse(expDate).ToLocalTime();
                isTokenExpired = IsTokenDateExpired(dateToken);
            }
            catch (FormatException ex)
            {
                throw new cBLAuthorizationException("Invalid expiration date format", ex);
            }

            if (isTokenExpired)
            {
                string extendedException = string.Format(" [now: {0} exp: {1}]", DateTime.Now, dateToken);
                throw new cBLAuthorizationException("token expired - possible replay attack" + extendedException);
            }

            // The replay check runs last, so malformed or expired tokens never enter the
            // dictionary.
            if (IsFirstTimeUseOfToken(token, dateToken))
            {
                // Copies parts 4 through n-1; for example, six parts give a buffer of two. A
                // four-part token yields an empty array, which the identity methods treat as no
                // result.
                int tokenParamBufferSize = tokenData.Length - 4;
                string[] paramBuffer = new string[tokenParamBufferSize];
                for (int i = 4; i <= tokenData.Length - 1; ++i)
                {
                    paramBuffer[i - 4] = tokenData[i];
                }
                tokenFields.tokenData = paramBuffer;
                return tokenFields;
            }
            throw new cBLAuthorizationException("token being reused - possible replay attack");
        }

        /// <summary>
        /// Counts whole seconds between tokenDate and now with the Visual Basic DateDiff and takes
        /// the absolute value, so a clock that is ahead and one that is behind are treated alike.
        /// With the default of 30, a 29-second gap is accepted and a gap of 30 or more is expired.
        /// </summary>
        private static bool IsTokenDateExpired(DateTime tokenDate)
        {
            bool isExpired;
            long timeSpanDiff = Math.Abs(DateAndTime.DateDiff(DateInterval.Second, tokenDate, DateTime.Now, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1));
            isExpired = timeSpanDiff >= SsoHelper.SecondsUntilTokenTimeout;
            return isExpired;
        }

        /// <summary>
        /// Returns false if this exact token string was seen before. Otherwise it records the token
        /// and, under the same lock, removes every entry whose timestamp now falls outside the
        /// window, so after each insert the dictionary holds only tokens still inside it. Keys are
        /// first gathered into a separate list because a Dictionary cannot be changed while it is
        /// being enumerated.
        /// </summary>
        private static bool IsFirstTimeUseOfToken(string token, DateTime tokenDate)
        {
            lock (_threadSafeTokenMruList)
            {
                if (_threadSafeTokenMruList.ContainsKey(token))
                    return false;

                _threadSafeTokenMruList.Add(token, tokenDate);

                List<string> expiredTokenList = new List<string>();
                foreach (KeyValuePair<string, DateTime> entry in _threadSafeTokenMruList)
                {
                    if (SsoHelper.IsTokenDateExpired(entry.Value))
                        expiredTokenList.Add(entry.Key);
                }

                foreach (string expiredKey in expiredTokenList)
                {
                    _threadSafeTokenMruList.Remove(expiredKey);
                }
                
                return true;
            }
        }

        /// <summary>
        /// Builds app_id=wh||exp=&lt;UTC
        /// time&gt;Z||school_id=&lt;schoolId&gt;||user_id=&lt;userId&gt;, followed by each
        /// paramList item appended verbatim, and encrypts the result with vendorEncryptionKey.
        /// Example: school 12, user 34 and the single item x=1 give
        /// app_id=wh||exp=…Z||school_id=12||user_id=34||x=1 before encryption. An empty key throws
        /// cBLException.
        /// </summary>
        public static string EncodeVendorToken(byte[] vendorEncryptionKey, int schoolId, int userId, List<string> paramList)
        {
            if (vendorEncryptionKey.Length == 0)
                throw new cBLException("Vendor encryption key is not set.");

            StringBuilder tokenSB = new StringBuilder();
            tokenSB.Append(TokenTags.AppId.TagIt(WH_APP_ID.ToString()));
            DateTime apiServerTime = GetApiServerTime();
            apiServerTime = apiServerTime.ToUniversalTime();
                    
            // Format "s" gives yyyy-MM-ddTHH:mm:ss with no zone. The appended Z marks the value as
            // UTC, so the decoder's DateTime.Parse converts it back correctly.
            string tokenTimeIso8601 = apiServerTime.ToString("s") + "Z";

            tokenSB.Append(PARAM_SPLIT_STRING).Append(TokenTags.Expire.TagIt(tokenTimeIso8601));
            tokenSB.Append(PARAM_SPLIT_STRING).Append(TokenTags.SchoolId.TagIt(schoolId.ToString()));
            tokenSB.Append(PARAM_SPLIT_STRING).Append(TokenTags.UserId.TagIt(userId.ToString()));

            foreach (string paramItem in paramList)
            {
                tokenSB.Append(PARAM_SPLIT_STRING);
                tokenSB.Append(paramItem);
            }
                
            string tokenEncrypted = cEncryption.EncryptTripleDES(vendorEncryptionKey, tokenSB.ToString());
            return tokenEncrypted;
        }

        /// <summary>
        /// Token times come from this machine's clock, so the encoding and decoding clocks must
        /// agree to within SecondsUntilTokenTimeout.
        /// </summary>
        private static System.DateTime GetApiServerTime()
        {
                return System.DateTime.Now;
        }

        private static string[] ParamStringSplitIntoList(string _data)
        {
            return _data.Split(PARAM_SPLIT_STRINGS, StringSplitOptions.None);
        }

        

        /// <summary>
        /// Known field tags. The private constructor leaves only the static handlers usable.
        /// </summary>
        public class TokenTags
        {
            private TokenTags()
            {

            }   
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

        public class TokenHandler
        {
            private readonly string _tagName;
            public TokenHandler(string tagName)
            {
                // Stores the tag with its '=', so GetTagName doubles as the prefix
                // DecodeVendorToken checks for; for example, new TokenHandler("exp").TagIt("x")
                // gives exp=x.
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

            /// <summary>
            /// Returns everything after the first '='. With no '=', IndexOf returns -1 and the
            /// whole string comes back. A value may itself contain '=', since only the first one is
            /// cut.
            /// </summary>
            public static string ExtractValue(string param)
            {
                return param.Substring(Convert.ToInt32(param.IndexOf("=") + 1));
            }
        }

        /// <summary>
        /// Resolves the vendor by school name and key, then shares the private overload's checks.
        /// </summary>
        public string VendorTokenGetIdentityAsString(string schoolName, string vendorKey, string token)
        {
            LogBLAction("VendorTokenGetIdentityAsString(string, string, string)");
            Vendor vendorObj = GetVendorFromKey(schoolName, vendorKey);
            return VendorTokenGetIdentityAsString(vendorObj, token);
        }

        /// <summary>
        /// Same as the name-based overload, but resolves the vendor by numeric school id.
        /// </summary>
        public string VendorTokenGetIdentityAsString(int schoolId, string vendorKey, string token)
        {
            LogBLAction("VendorTokenGetIdentityAsString(int, string, string");
            Vendor vendorObj = GetVendorFromKey(schoolId, vendorKey);
            return VendorTokenGetIdentityAsString(vendorObj, token);
        }

        /// <summary>
        /// Returns the value part of the first extra parameter, so login=jdoe gives jdoe. It
        /// returns null when the token has no extra parameters, or when the vendor has no school or
        /// a different one from the token. A user lacking the vendor's roles throws from
        /// ValidateUserInToken. Decoding happens before these checks, so even a token that is
        /// rejected here is recorded as used.
        /// </summary>
        private string VendorTokenGetIdentityAsString(Vendor vendorObj, string token)
        {
            const int TOKEN_INDEX_IDENTITY = 0;

            TokenDataFields dataFields = DecodeVendorToken(vendorObj.encryption_key, token);
            string[] tokenData = dataFields.tokenData;

            if (tokenData == null || tokenData.Length == 0)
                return null;

            //Validate the school_id in the token
            if ((vendorObj.school_id != dataFields.school_id) || !vendorObj.school_id.HasValue)
                return null;
            
            ValidateUserInToken(vendorObj, dataFields.school_id, dataFields.user_id);

            return TokenHandler.ExtractValue(tokenData[TOKEN_INDEX_IDENTITY]);
        }

        /// <summary>
        /// Take the token and return the user identification
        /// </summary>
        /// <param name="schoolName">The school's name,
        /// this is the form of the url that the user goes to</param>
        /// <param name="vendor_key">A key representing the requesting vendor</param>
        /// <param name="token">the Token generated by the vendor</param>
        /// The result has two pieces of information (in order): 
        /// 1) way to login - user name, family name, email address, etc...
        /// 2) value to lookup (fill this in based on what they logged in with)
        /// <returns></returns>
        public string[] VendorTokenGetIdentityAsArray(string schoolName, string vendor_key, string token)
        {
            // Runs the same vendor, school and role checks as the string form, but returns every
            // extra parameter unchanged, tags included.
            LogBLAction("VendorTokenGetIdentityAsArray");

            Vendor vendorObj = GetVendorFromKey(schoolName, vendor_key);
            TokenDataFields dataFields = DecodeVendorToken(vendorObj.encryption_key, token);
            string[] tokenData = dataFields.tokenData;

            if (tokenData == null || tokenData.Length == 0)
                return null;

            int? vendorSchoolId = vendorObj.school_id;
            int tokenSchoolId = dataFields.school_id;

            //Validate the school_id in the token
            if ((vendorSchoolId != tokenSchoolId) || !vendorSchoolId.HasValue)
                return null;
            
            ValidateUserInToken(vendorObj, dataFields.school_id, dataFields.user_id);

            return tokenData;
        }

        /// <summary>
        /// Throws cBLAuthorizationException unless the token's user holds at least one role id
        /// configured for this vendor instance at this school. Both the user's roles and the
        /// vendor's roles are loaded on each call.
        /// </summary>
        protected virtual void ValidateUserInToken(Vendor vendorObj, int schoolId, int userId)
        {
            Authorization tokenUser = new Authorization(schoolId, userId);  //derived class can eliminate reload of roles
            List<int> vendorRoleIdsList = new List<int>();
            List<sellaRel.nUserManagement.Role> vendorRoles = sellaRel.nUserManagement.Role.RoleListVendorInstanceGet(schoolId, vendorObj.vendor_id, vendorObj.integration_type_for_api);

            foreach (sellaRel.nUserManagement.Role role in vendorRoles)
                vendorRoleIdsList.Add(role.role_id);

            bool isUserValid = IsAnyUserRoleInAuthorizedRoleList(vendorRoleIdsList.ToArray(), 
                                                                 tokenUser.Roles, 
                                                                 RoleTypeCheck.CheckRoleIds);
            if (!isUserValid)
                throw new cBLAuthorizationException(string.Format("Unauthorized login roles for: {0}/{1}", schoolId, userId));
        }

        public enum RoleTypeCheck
        {
            CheckRoleIds = 0,
            CheckParentRoleIds
        };

        /// <summary>
        /// Returns true at the first pair where an authorized id equals the user role's role_id or
        /// parent_role_id, depending on pRoleCheck. For example, authorized {5,7} and user roles 3
        /// and 7 match on the second role. Empty inputs give false. Because the switch runs inside
        /// the loops, an unknown pRoleCheck throws only when both lists are non-empty.
        /// </summary>
        public static bool IsAnyUserRoleInAuthorizedRoleList(int[] pAuthorizedRoles, 
                                                             List<Authorization.UserRole> userRoles, 
                                                             RoleTypeCheck pRoleCheck)
        { 
            bool matchFound = false;
            foreach(Authorization.UserRole userRole in userRoles)
            {              
                foreach(int i in pAuthorizedRoles)
                {
                    switch(pRoleCheck)
                    {
                        case RoleTypeCheck.CheckParentRoleIds:
                            if (i == userRole.parent_role_id)
                            {
                                matchFound = true;
                            }
                            break;
                        case RoleTypeCheck.CheckRoleIds:
                            if(i == userRole.role_id)
                            {
                                matchFound = true;
                            }
                            break;
                        default:
                            throw new cBLException("Unknown RoleTypeCheck: " + pRoleCheck);
                    }

                    if(matchFound)
                        break;
                }
                
                if(matchFound)
                    break;
            }
            return matchFound;
        }

        /// <summary>
        /// True when any role has the web service API manager role as its parent. An empty list
        /// gives false.
        /// </summary>
        public static bool IsWSAPIManager(List<Authorization.UserRole> userRoles)
        {
            bool matchFound = false;
            foreach (Authorization.UserRole userRole in userRoles)
            {
                if ((int)cEnum.ParentRoleEnum.WebServiceApiManagerRole == userRole.parent_role_id)
                {
                    matchFound = true;
                    break;
                }
            }
            return matchFound;
        }

        /// <summary>
        /// Overridable lookup; the base version reads through Vendor.VendorByKeyGet.
        /// </summary>
        protected virtual Vendor GetVendorFromKey(string schoolName, string vendorKey)
        {
            return Vendor.VendorByKeyGet(schoolName, vendorKey);
        }

        protected virtual Vendor GetVendorFromKey(int schoolId, string vendorKey)
        {
            return Vendor.VendorByKeyGet(schoolId, vendorKey);
        }

        /// <summary>
        /// Logs a READ action under school 0 and user 0, since the methods calling it log before
        /// any vendor or school has been resolved.
        /// </summary>
        protected virtual void LogBLAction(string pMethodName)
        {
            cLogger.LogBLAction(0, 0, pMethodName, cEnum.ActionType.READ);
        }     
    }
}
