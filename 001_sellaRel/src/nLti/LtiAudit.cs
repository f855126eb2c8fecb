/*
 * Records learning-tool activity in an audit log through the school's data provider, and turns a
 * log id into an encrypted, URL-safe token and back. A launch creates the row and returns it as an
 * LtiAudit. The caller later reports how the landing went through the instance method
 * LtiAuditUpdate, which needs the auditLogId that the launch returned. Grade exchanges are logged
 * separately from an LtiOutcome, and every database call picks its provider by school id.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

using System.Web;



using quateBex;
using quateBex.nBusObjInterfaces.nLti;

using sellaRel.nTools;


using quateBex.nDalInterfaces;

namespace sellaRel.nLti {
    [DataContract]
    public class LtiAudit : BaseObj, ILtiAudit {
        #region Columns
        [DataMember, DALColumn("lti_auditlog_id")]
        public int auditLogId { get; set; }
        [DataMember, DALColumn("lti_tool_index_id")]
        public int toolIndexId { get; set; }
        [DataMember, DALColumn("presentation_target")]
        public int presentationTarget { get; set; }
        [DataMember, DALColumn("nav")]
        public bool nav { get; set; }
        [DataMember, DALColumn("return_url")]
        public string returnUrl { get; set; }
        [DataMember, DALColumn("messages_ind")]
        public bool messagesInd { get; set; }
        [DataMember, DALColumn("updated")]
        public int updated { get; set; }
        #endregion

        /// <summary>
        /// Leaves auditLogId at -1, which the update and land methods treat as no log row, so
        /// nothing is written for an object that was never filled from a launch.
        /// </summary>
        public LtiAudit() {
            this.auditLogId = -1;
            this.nav = false;
            this.returnUrl = null;
            this.updated = -1;
        }

        #region Static Db Methods
        public static LtiAudit LtiAuditLaunch(int schoolId, int userId, int toolIndexId, int contextLabelId, int contextValue, int pt, bool nav, string url) {
            IDataReader rdr = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiAuditLaunch(userId, toolIndexId, contextLabelId, contextValue, pt, nav, url);
            LtiAudit item = cCBO.FillType<LtiAudit>(rdr, true);
            return item;
        }

        /// <summary>
        /// Writes nothing unless auditLogId is positive. A non-empty errorMessage is stored
        /// flagged, with an "[X] " prefix. An empty string records the success marker, so pass an
        /// empty string rather than null for success.
        /// </summary>
        public void LtiAuditUpdate(int schoolId, int userId, string errorMessage) {
            if (this.auditLogId > 0) {
                if (errorMessage.Length > 0) {
                    ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiAuditLand(userId, this.auditLogId, true, "[X] " + errorMessage).Close();
                } else {
                    ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiAuditLand(userId, this.auditLogId, false, "[BBK12_LAUNCH_SUCCESS]").Close();
                }
            }
        }

        public static LtiAudit LtiAuditLand(int schoolId, int userId, int auditLogId, string notes) {
            LtiAudit launch = new LtiAudit();
            // A non-positive id skips the database and returns a default object with auditLogId
            // -1.
            if (auditLogId > 0) {
                IDataReader rdr = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiAuditLand(userId, auditLogId, false, notes);
                launch = cCBO.FillType<LtiAudit>(rdr, true);
            } else {
                launch = new LtiAudit();
            }
            return launch;
        }

        public static LtiAudit LtiAuditOutcome(LtiOutcome outcome) {
            LtiAudit launch = new LtiAudit();
            
            // A non-positive schoolId logs nothing and returns a default object.
            if (outcome.schoolId > 0) {
                // Notes take the form type|status. Outcome type 1 appends |grade, and a null or
                // empty grade leaves a trailing bar. When statusCode isn't 1, the notes get an
                // "[X] " prefix, then a space and logData at the end.
                string notes = ((LtiOutcome.OutcomeType)outcome.outcomeType).ToString() + "|" + ((LtiOutcome.OutcomeStatus)outcome.statusCode).ToString();
                if (outcome.outcomeType == 1) {
                    notes = notes + "|" + (outcome.grade != null ? (outcome.grade.Length > 0 ? outcome.grade : "") : "");
                }
                if (outcome.statusCode != 1) {
                    notes = "[X] " + notes + ' ' + outcome.logData;
                }
                IDataReader rdr = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(outcome.schoolId)).LtiAuditOutcome(outcome.userId, outcome.ltiToolIndexId, outcome.contextLabelId, outcome.contextValue, notes, outcome.requestXml, outcome.responseXml);
                launch = cCBO.FillType<LtiAudit>(rdr, true);
            }
            return launch;
        }
        #endregion

        #region Methods
        public static string Encode(int schoolId, int auditLogId) {
            // The plain text is schoolId|auditLogId; for example, school 12 and log 345 give
            // "12|345". It is encrypted under the "LtiAuditLogId" purpose for that school and then
            // URL-encoded.
            return System.Web.HttpUtility.UrlEncode(cEncryption.EncryptAPIParameter("LtiAuditLogId", schoolId, schoolId.ToString() + '|' + auditLogId.ToString()));
        }

        public static int Decode(int schoolId, string encParameter) {
            char[] delimeter = {'|'};
            string[] parsed;
            int auditLogId = -1;

            // Decrypts the string as given, with no URL decoding, and treats null as empty. The
            // result is -1 unless the text splits into exactly two parts whose first equals
            // schoolId, so a token made for another school yields -1.
            string unencParameter = cEncryption.DecryptAPIParameter("LtiAuditLogId", schoolId, (encParameter == null ? "" : encParameter));
            parsed = unencParameter.Split(delimeter);
            if (parsed.Length == 2) {
                if (parsed[0] == schoolId.ToString()) {
                    // TryParse sets the out value to 0 on failure, so -1 is restored to keep the
                    // not-found value.
                    if (!int.TryParse(parsed[1], out auditLogId)) {
                        auditLogId = -1;
                    }
                }
            }
            return auditLogId;
        }

        /// <summary>
        /// Returns 0 when messagesInd is false. When it is true, returns 2 if the presentation
        /// target is Embed (4) and 1 for any other target.
        /// </summary>
        public int GetMessageTypeId() {
            int messageTypeId = 0;
            if (this.messagesInd) {
                messageTypeId = 1;
                if (this.presentationTarget == (int)LtiLaunchData.LaunchPresentationTarget.Embed) {
                    messageTypeId = 2;
                }
            }
            return messageTypeId;

        }
        #endregion
    }
}
