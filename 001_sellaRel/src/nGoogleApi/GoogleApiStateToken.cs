/*
 * Packs a school id, user id, mode and redirect host, together with the current local time, into a
 * pipe-delimited string and encrypts it with a caller-supplied key. Decode later decrypts it and
 * checks it back into a token object. Encode and Decode must use the same codeKey and the same
 * fixed literal passed to the encryption helper, or the decrypted text will not split and parse as
 * expected. Decode walks a chain of checks and records the first failure in StatusCode. It sets
 * StateValid only when every check passes and the token is under 30 minutes old.
 */
using System;
using System.Text;
using System.Web;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nGoogleApi
{
    [DataContract()]
    public class GoogleApiStateToken : BaseObj
    {
        /// <summary>
        /// Values stored in StatusCode. Decode always sets exactly one of them, chosen by the first
        /// failed check in its if-else chain, so the order of checks decides which code a token
        /// with several problems gets.
        /// </summary>
        public enum StatusCodes
        {
            None = 0,
            Success = 1,
            Missing = 2,
            Invalid = 3,
            MissingComponents = 4,
            InvalidTimestamp = 5,
            MissingMode = 6,
            InvalidMode = 7,
            MissingSchoolId = 8,
            InvalidSchoolId = 9,
            MissingUserId = 10,
            InvalidUserId = 11,
            MissingRedirectHost = 12,
            InvalidRedirectHost = 13,
            ExpiredTimestamp = 14
        }

        [DataMember()]
        public Nullable<int> SchoolId { get; set; }
        [DataMember()]
        public Nullable<int> UserId { get; set; }
        [DataMember()]
        public string Mode { get; set; }
        [DataMember()]
        public Nullable<DateTime> DateStamp { get; set; }
        [DataMember()]
        public string RedirectHost { get; set; }
        [DataMember()]
        public bool StateValid { get; set; }
        [DataMember()]
        public bool StateExpired { get; set; }
        [DataMember()]
        public int StatusCode { get; set; }

        /// <summary>
        /// The defaults describe an unsuccessful decode: ids are 0 rather than null, strings are
        /// empty and both flags are false. Decode's failure paths overwrite only StatusCode and, on
        /// expiry, StateExpired.
        /// </summary>
        public GoogleApiStateToken()
        {
            this.SchoolId = 0;
            this.UserId = 0;
            this.Mode = "";
            this.DateStamp = null;
            this.RedirectHost = "";
            this.StateValid = false;
            this.StateExpired = false;
            this.StatusCode = 0;
        }

        /// <summary>
        /// Builds the plain text as time|mode|userId|schoolId|redirectHost, where time is
        /// DateTime.Now in the en-US "F" full date-time pattern, and then encrypts it. The field
        /// order and the culture must match Decode, which splits on '|' and parses the time with
        /// the same pattern and culture.
        /// </summary>
        public static string Encode(int schoolId, int userId, string mode, int codeKey, string redirectHost)
        {
            string Encoding = null;
            string OriginalValue = null;

            // Null is normalised to empty. An empty host still encodes, but Decode then reports
            // MissingRedirectHost.
            redirectHost = redirectHost != null && redirectHost.Length > 0 ? redirectHost : "";

            // An empty mode likewise encodes but fails Decode as MissingMode. Any value other than
            // the two GoogleApiAuth mode constants fails Decode as InvalidMode.
            mode = mode != null && mode.Length > 0 ? mode : "";

            // No field is escaped, so a '|' inside mode or redirectHost gives six or more parts,
            // and Decode reports MissingComponents. The "F" pattern keeps whole seconds, so
            // fractions of a second are lost before the age check.
            OriginalValue = DateTime.Now.ToString("F", new System.Globalization.CultureInfo("en-US")) + '|' + mode + '|' + userId.ToString() + '|' + schoolId.ToString() + '|' + redirectHost;
            Encoding = nTools.cEncryption.EncryptAPIParameter("OfficialNoteInboxDetail", codeKey, OriginalValue);

            return Encoding;
        }

        /// <summary>
        /// Decrypts tokenEncVal with codeKey and checks the result against the expected userId and
        /// schoolId. The result is always a new token object, and callers read the outcome through
        /// StatusCode, StateValid and StateExpired.
        /// </summary>
        public static GoogleApiStateToken Decode
            (
            int schoolId,
            int userId,
            int codeKey,
            string tokenEncVal
            )
        {
            GoogleApiStateToken tokenDecVal = new GoogleApiStateToken();
            // Variables
            string OriginalValue;
            char[] Delimiter = { '|' };
            string[] Delimited;
            DateTime DateStamp;
            TimeSpan DateDiff;
            int TokenUserId = -1;
            int TokenSchoolId = -1;

            // A null token is treated as empty, which ends with StatusCode Missing.
            tokenEncVal = tokenEncVal == null ? ("") : tokenEncVal;

            // The token is URL-encoded here, before it reaches DecryptAPIParameter along with the
            // same fixed literal that Encode uses.
            tokenEncVal = HttpUtility.UrlEncode(tokenEncVal);

            OriginalValue = nTools.cEncryption.DecryptAPIParameter("OfficialNoteInboxDetail", codeKey, tokenEncVal);

            // The split happens before any check, but the else-if chain below indexes Delimited
            // only after it has confirmed there are exactly five parts.
            Delimited = OriginalValue.Split(Delimiter);

            // Checks run in this order and stop at the first failure: empty input, empty plain
            // text, part count, timestamp, mode, user id, school id, redirect host, then age.
            if (tokenEncVal.Length == 0)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.Missing;
            }
            else if (OriginalValue.Length == 0)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.Invalid;
            }
            else if (Delimited.Length != 5)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.MissingComponents;
            }
            else if (!DateTime.TryParseExact(Delimited[0], "F", new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out DateStamp))
            {
                tokenDecVal.StatusCode = (int)StatusCodes.InvalidTimestamp;
            }
            else if (Delimited[1].Length <= 0)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.MissingMode;
            }
            else if (Delimited[1] != GoogleApiAuth.SSO && Delimited[1] != GoogleApiAuth.Group)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.InvalidMode;
            }
            else if (!int.TryParse(Delimited[2], out TokenUserId))
            {
                tokenDecVal.StatusCode = (int)StatusCodes.MissingUserId;
            }
            else if (TokenUserId != userId)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.InvalidUserId;
            }
            else if (!int.TryParse(Delimited[3], out TokenSchoolId))
            {
                tokenDecVal.StatusCode = (int)StatusCodes.MissingSchoolId;
            }
            else if (TokenSchoolId != schoolId)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.InvalidSchoolId;
            }
            else if (Delimited[4].Length <= 0)
            {
                tokenDecVal.StatusCode = (int)StatusCodes.MissingRedirectHost;
            }
            else
            {
                // The age is local now minus the stamped local time, the same clock Encode used.
                DateDiff = DateTime.Now - DateStamp;
                // The limit is 30 × 60 = 1800 seconds. A token aged 29 minutes 59 seconds passes,
                // while one aged exactly 30 minutes is marked expired.
                if (DateDiff.TotalSeconds >= (double)30 * (double)60)  // 30 minutes
                {
                    tokenDecVal.StatusCode = (int)StatusCodes.ExpiredTimestamp;
                    tokenDecVal.StateExpired = true;
                }
                else
                {
                    // Only this branch copies the decoded values onto the token, so callers must
                    // check StateValid or StatusCode before trusting SchoolId, UserId, Mode or
                    // RedirectHost.
                    tokenDecVal.SchoolId = TokenSchoolId;
                    tokenDecVal.UserId = TokenUserId;
                    tokenDecVal.Mode = Delimited[1];
                    tokenDecVal.DateStamp = DateStamp;
                    tokenDecVal.RedirectHost = Delimited[4];
                    tokenDecVal.StatusCode = (int)StatusCodes.Success;
                    tokenDecVal.StateValid = true;
                }
            }

            return tokenDecVal;
        }

    }
}
