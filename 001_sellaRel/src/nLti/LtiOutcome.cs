/*
 * Carries one incoming grade request through decoding and verification, and records in statusCode
 * the step that failed. The caller sets schoolId through ParseSchoolArg, then sets sourcedId and
 * calls ParseSourcedId, which splits it into user, tool index and context ids and checks its
 * school against schoolId. VerifyRequest then looks up those ids together with consumerKey and, if
 * the row is verified, copies its shared secret onto this object. The static helpers pass values
 * through cEncryption with one fixed name and number in both directions, so text made by
 * EncodeString or EncodeInt decodes with DecodeString or DecodeInt.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using NLog;

namespace sellaRel.nLti
{
    [DataContract]
    public class LtiOutcome : BaseObj
    {
        /// <summary>
        /// Codes written to statusCode, grouped by step in tens: 11 to 18 per operation, 21 to 23
        /// arguments, 31 and 32 stream, 41 to 47 sourcedId fields, 51 to 53 verification, 61 to 63
        /// request.
        /// </summary>
        public enum OutcomeStatus
        {
            NotInitialized = 0,
            Success = 1,

            NotSupported = 2,
            NotSupportedReplace = 11,
            NotSupportedDelete = 12,
            NotSupportedRead = 13,

            InvalidReplace = 14,
            InvalidDelete = 15,
            InvalidRead = 16,

            FailureReplace = 17,
            FailureDelete = 18,

            AuthParameters = 21,
            ConsumerKey = 22,
            ParseSchoolArg = 23,

            StreamRead = 31,
            StreamParse = 32,

            ParseSourcedId = 41,
            ParseSchool = 42,
            ParseSchoolMismatch = 43,
            ParseUser = 44,
            ParseToolIndex = 45,
            ParseContextLabel = 46,
            ParseContextValue = 47,

            VerifyRequestDb = 51,
            VerifyRequestData = 52,
            VerifySignature = 53,

            RequestObject = 61,
            RequestHeader = 62,
            RequestBody = 63,
        }

        public enum OutcomeType
        {
            NotInitialized = 0,
            Replace = 1,
            Read = 2,
            Delete = 3,
        }

        /// <summary>
        /// The values 0, 1 and 2 match the literal gradeStatus codes LtiResult returns for no
        /// result, success and failure.
        /// </summary>
        public enum GradeStatus
        {
            Invalid = 0,
            Success = 1,
            Failure = 2,
            NotSupported = 3,
        }

        public int statusCode { get; set; }
        public int outcomeType { get; set; }
        
        public string sourcedId { get; set; }
        public string grade { get; set; }

        public int schoolId { get; set; }
        public int userId { get; set; }
        public int ltiToolIndexId { get; set; }
        public int contextLabelId { get; set; }
        public int contextValue { get; set; }

        public string consumerKey { get; set; }

        /// <summary>
        /// sharedSecret and verifiedInd are the only members with column mappings, and they are the
        /// two values VerifyRequest reads from its verification row.
        /// </summary>
        [DataMember]
        [DALColumn("shared_secret")]
        public string sharedSecret { get; set; }

        [DataMember]
        [DALColumn("verified_ind")]
        public int verifiedInd { get; set; }

        public string requestXml { get; set; }
        public string responseXml { get; set; }

        public string logData { get; set; }
        public string signatureBase { get; set; }
        public string parmList { get; set; }

        /// <summary>
        /// Starts with no status and no operation type; the signature base and parameter list start
        /// as empty strings rather than null.
        /// </summary>
        public LtiOutcome()
        {
            statusCode = (int) LtiOutcome.OutcomeStatus.NotInitialized;
            outcomeType = (int) LtiOutcome.OutcomeType.NotInitialized;
            responseXml = null;
            requestXml = null;
            signatureBase = "";
            parmList = "";
        }

        /// <summary>
        /// DecodeInt gives 0 for anything that doesn't decode to an integer, so a bad argument,
        /// zero or a negative school all fail here and set ParseSchoolArg.
        /// </summary>
        public bool ParseSchoolArg(string schoolArg)
        {
            bool isValid = false;

            schoolId = DecodeInt(schoolArg);

            if (schoolId > 0)
            {
                isValid = true;
            }
            else
            {
                statusCode = (int)LtiOutcome.OutcomeStatus.ParseSchoolArg;
            }

           return isValid;
        }

        /// <summary>
        /// Requires schoolId from ParseSchoolArg first. Example: a sourcedId that decodes to
        /// "12|345|6|7|89" with schoolId 12 sets userId 345, ltiToolIndexId 6, contextLabelId 7 and
        /// contextValue 89 and returns true.
        /// </summary>
        public bool ParseSourcedId()
        {
            bool isValid = false;

            char[] delimiterChars = { '|' };
            string[] workList;
            int workValue = 0;

            string workSourcedId = DecodeString(sourcedId);

            // The checks run field by field and assign as they go, so after a failure the earlier
            // fields keep their new values and statusCode names the first bad field; a count other
            // than five sets ParseSourcedId, and a school that parses but differs from schoolId
            // sets ParseSchoolMismatch.
            workList = workSourcedId.Split(delimiterChars);

            if (workList.Length == 5)
            {
                if (int.TryParse(workList[0], out workValue))
                {
                    if (workValue == schoolId)
                    {
                        if (int.TryParse(workList[1], out workValue))
                        {
                            userId = workValue;
                            if (int.TryParse(workList[2], out workValue))
                            {
                                ltiToolIndexId = workValue;
                                if (int.TryParse(workList[3], out workValue))
                                {
                                    contextLabelId = workValue;
                                    if (int.TryParse(workList[4], out workValue))
                                    {
                                        contextValue = workValue;
                                        isValid = true;
                                    }
                                    else
                                    {
                                        statusCode = (int) LtiOutcome.OutcomeStatus.ParseContextValue;
                                    }
                                }
                                else
                                {
                                    statusCode = (int)LtiOutcome.OutcomeStatus.ParseContextLabel;
                                }
                            }
                            else
                            {
                                statusCode = (int)LtiOutcome.OutcomeStatus.ParseToolIndex;
                            }
                        }
                        else
                        {
                            statusCode = (int)LtiOutcome.OutcomeStatus.ParseUser;
                        }
                    }
                    else
                    {
                        statusCode = (int)LtiOutcome.OutcomeStatus.ParseSchoolMismatch;
                    }
                }
                else
                {
                    statusCode = (int)LtiOutcome.OutcomeStatus.ParseSchool;
                }
            }
            else
            {
                statusCode = (int)LtiOutcome.OutcomeStatus.ParseSourcedId;
            }

            return isValid;
        }

        public bool VerifyRequest()
        {
            bool isVerified = false;

            LtiOutcome oBO = null;

            // Needs the ids from ParseSourcedId and consumerKey already set. The secret is cleared
            // first so that after any failure, a database exception included, sharedSecret is null
            // rather than left from an earlier call.
            sharedSecret = null;

            try
            {
                using (IDataReader oIDR = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiVerifyOutcome(userId, ltiToolIndexId, contextLabelId, contextValue, consumerKey))
                {
                    oBO = cCBO.FillType<LtiOutcome>(oIDR, true);

                    // Verification needs both a row and verified_ind equal to 1; no row or any
                    // other value sets VerifyRequestData.
                    if (oBO != null && oBO.verifiedInd == 1)
                    {
                        this.sharedSecret = oBO.sharedSecret;
                        isVerified = true;
                    }
                    else
                    {
                        statusCode = (int)LtiOutcome.OutcomeStatus.VerifyRequestData;
                    }
                }
            }
            catch (Exception eX)
            {
                // Exceptions are not rethrown: the message goes to logData and the method returns
                // false with VerifyRequestDb.
                this.logData = eX.Message;
                statusCode = (int)LtiOutcome.OutcomeStatus.VerifyRequestDb;
            }

            return isVerified;
        }

        public static string EncodeInt(int value, bool urlEncode)
        {
            string workValue = value.ToString();

            return EncodeString(workValue, urlEncode);
        }

        /// <summary>
        /// Returns 0 whenever the decoded text isn't an integer; callers such as ParseSchoolArg
        /// treat 0 as invalid.
        /// </summary>
        public static int DecodeInt(string encVal)
        {
            int intVal = 0;

            string decVal = DecodeString(encVal);

            if (!int.TryParse(decVal, out intVal))
            {
                intVal = 0;
            }

            return intVal;
        }

        /// <summary>
        /// DecodeString does no URL decoding, so text encoded with urlEncode true must have its
        /// escaping undone before it is decoded.
        /// </summary>
        public static string EncodeString(string decVal, bool urlEncode)
        {
            string e = cEncryption.EncryptAPIParameter("LtiOutcomeId", APIEncryptionKey.LtiOutcomeKey, decVal);

            if (urlEncode)
            {
                e = System.Web.HttpUtility.UrlEncode(e);
            }

            return e;
        }

        public static string DecodeString(string encValue)
        {
            // A null input is passed on as an empty string.
            return cEncryption.DecryptAPIParameter("LtiOutcomeId", APIEncryptionKey.LtiOutcomeKey, (encValue ?? ""));
        }
    }
}
