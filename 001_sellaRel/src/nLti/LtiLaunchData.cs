/*
 * Loads everything needed to launch a learning tool for one user and context, then decides whether
 * the launch may go ahead. LtiLaunchDataGet reads a data set whose first table is the launch row,
 * second the extra parameters and third the provider domains. It runs the checks in a fixed order:
 * endpoint present, version at least v100, then credentials, with a final access check that can
 * override any earlier result. For credentials type 1, LocateDomainCredentials replaces the
 * consumer key and shared secret with those of the domain that best matches the endpoint host.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Collections.Generic;

using quateBex;
using quateBex.nBusObjInterfaces.nLti;

using sellaRel.nTools;

using clEnum;

using quateBex.nDalInterfaces;

using Newtonsoft.Json;

namespace sellaRel.nLti {
    /// <summary>
    /// The lower-case properties are named after LTI launch and LIS fields and map one to one to
    /// columns of the launch row; the others drive the checks in LtiLaunchDataGet.
    /// </summary>
    [DataContract]
    public class LtiLaunchData : BaseObj, ILtiLaunchData {
        #region Columns
        [DataMember, DALColumn("lti_tool_id")]
        public int ToolId { get; set; }
        [DataMember, DALColumn("send_user_name")]
        public int SendUserName { get; set; }
        [DataMember, DALColumn("send_user_email")]
        public int SendUserEmail { get; set; }
        [DataMember, DALColumn("send_user_role")]
        public int SendUserRole { get; set; }
        [DataMember, DALColumn("send_user_image")]
        public int SendUserImage { get; set; }
        /// <summary>
        /// Has no column mapping; LtiLaunchDataGet sets it after its checks, and callers read it to
        /// learn whether the launch may proceed.
        /// </summary>
        [DataMember]
        public LtiStatus LaunchStatus { get; set; }
        [DataMember, DALColumn("launch_user_id")]
        public int LaunchUserId { get; set; }
        [DataMember, DALColumn("launch_context_label_id")]
        public int LaunchContextLabelId { get; set; }
        [DataMember, DALColumn("launch_context_value")]
        public int LaunchContextValue { get; set; }
        [DataMember, DALColumn("launch_section_id")]
        public Nullable<int> LaunchSectionId { get; set; }
        /// <summary>
        /// Compared numerically against LaunchVersion: anything below v100 (100) stops the launch
        /// with LaunchModelVersionError, so 110 passes and 0 fails.
        /// </summary>
        [DataMember, DALColumn("lti_version_id")]
        public int LtiVersionId { get; set; }
        /// <summary>
        /// Value 1 makes the launch look up per-domain credentials; any other value keeps the key
        /// and secret that came with the launch row. Excluded from JSON output.
        /// </summary>
        [DataMember, DALColumn("credentials_type_id"), JsonIgnore()]
        public int CredentialsTypeId { get; set; }
        /// <summary>
        /// Excluded from JSON output; replaced by the matching domain's secret when
        /// LocateDomainCredentials finds one.
        /// </summary>
        [DataMember, DALColumn("shared_secret"), JsonIgnore]
        public string SharedSecret { get; set; }
        /// <summary>
        /// Must be non-empty to launch. For credentials type 1 it must also parse as an absolute
        /// URI, since its host is matched against the domains.
        /// </summary>
        [DataMember, DALColumn("end_point")]
        public string EndPoint { get; set; }
        [DataMember, DALColumn("active_ind")]
        public bool ActiveInd { get; set; }
        [DataMember, DALColumn("outcomes_ind")]
        public bool OutcomesInd { get; set; }
        /// <summary>
        /// Together with IsMemberInd this gates access: if both are false, the launch is
        /// unauthorized whatever the other checks found.
        /// </summary>
        [DataMember, DALColumn("is_owner")]
        public bool IsOwnerInd { get; set; }
        [DataMember, DALColumn("is_content_editor")]
        public bool IsContentEditorInd { get; set; }
        [DataMember, DALColumn("is_member")]
        public bool IsMemberInd { get; set; }
        [DataMember, DALColumn("utc_offset_hours")]
        public int UtcOffsetHours { get; set; }
        /// <summary>
        /// Starts as the row's value and is overwritten with the matching domain's consumer key
        /// during the domain lookup.
        /// </summary>
        [DataMember, DALColumn("oauth_consumer_key")]
        public string oauth_consumer_key { get; set; }
        [DataMember, DALColumn("oauth_signature_method")]
        public string oauth_signature_method { get; set; }
        [DataMember, DALColumn("oauth_timestamp")]
        public string oauth_timestamp { get; set; }
        [DataMember, DALColumn("oauth_nonce")]
        public string oauth_nonce { get; set; }
        [DataMember, DALColumn("oauth_version")]
        public string oauth_version { get; set; }
        [DataMember, DALColumn("oauth_signature")]
        public string oauth_signature { get; set; }
        [DataMember, DALColumn("oauth_callback")]
        public string oauth_callback { get; set; }
        [DataMember, DALColumn("lti_message_type")]
        public string lti_message_type { get; set; }
        [DataMember, DALColumn("lti_version")]
        public string lti_version { get; set; }
        [DataMember, DALColumn("resource_link_id")]
        public string resource_link_id { get; set; }
        [DataMember, DALColumn("resource_link_title")]
        public string resource_link_title { get; set; }
        [DataMember, DALColumn("resource_link_description")]
        public string resource_link_description { get; set; }
        [DataMember, DALColumn("user_id")]
        public string user_id { get; set; }
        [DataMember, DALColumn("user_image")]
        public string user_image { get; set; }
        [DataMember, DALColumn("roles")]
        public string roles { get; set; }
        [DataMember, DALColumn("context_id")]
        public string context_id { get; set; }
        [DataMember, DALColumn("context_type_id")]
        public Nullable<int> context_type_id { get; set; }
        [DataMember, DALColumn("context_title")]
        public string context_title { get; set; }
        [DataMember, DALColumn("context_label")]
        public string context_label { get; set; }
        [DataMember, DALColumn("launch_presentation_document_target")]
        public Nullable<int> launch_presentation_document_target { get; set; }
        [DataMember, DALColumn("launch_presentation_locale")]
        public string launch_presentation_locale { get; set; }
        [DataMember, DALColumn("launch_presentation_width")]
        public Nullable<int> launch_presentation_width { get; set; }
        [DataMember, DALColumn("launch_presentation_height")]
        public Nullable<int> launch_presentation_height { get; set; }
        [DataMember, DALColumn("launch_presentation_return_url")]
        public string launch_presentation_return_url { get; set; }
        [DataMember, DALColumn("tool_consumer_instance_guid")]
        public string tool_consumer_instance_guid { get; set; }
        [DataMember, DALColumn("tool_consumer_instance_name")]
        public string tool_consumer_instance_name { get; set; }
        [DataMember, DALColumn("tool_consumer_instance_description")]
        public string tool_consumer_instance_description { get; set; }
        [DataMember, DALColumn("tool_consumer_instance_url")]
        public string tool_consumer_instance_url { get; set; }
        [DataMember, DALColumn("tool_consumer_instance_contact_email")]
        public string tool_consumer_instance_contact_email { get; set; }
        [DataMember, DALColumn("tool_consumer_info_family")]
        public string tool_consumer_info_family { get; set; }
        [DataMember, DALColumn("tool_consumer_info_version")]
        public string tool_consumer_info_version { get; set; }
        [DataMember, DALColumn("lis_outcome_service_url")]
        public string lis_outcome_service_url { get; set; }
        [DataMember, DALColumn("lis_person_name_given")]
        public string lis_person_name_given { get; set; }
        [DataMember, DALColumn("lis_person_name_family")]
        public string lis_person_name_family { get; set; }
        [DataMember, DALColumn("lis_person_name_middle")]
        public string lis_person_name_middle { get; set; }
        [DataMember, DALColumn("lis_person_name_prefix")]
        public string lis_person_name_prefix { get; set; }
        [DataMember, DALColumn("lis_person_name_suffix")]
        public string lis_person_name_suffix { get; set; }
        [DataMember, DALColumn("lis_person_name_full")]
        public string lis_person_name_full { get; set; }
        [DataMember, DALColumn("lis_person_email_primary")]
        public string lis_person_email_primary { get; set; }
        [DataMember, DALColumn("lis_person_email_personal")]
        public string lis_person_email_personal { get; set; }
        [DataMember, DALColumn("lis_person_address_street1")]
        public string lis_person_address_street1 { get; set; }
        [DataMember, DALColumn("lis_person_address_street2")]
        public string lis_person_address_street2 { get; set; }
        [DataMember, DALColumn("lis_person_address_street3")]
        public string lis_person_address_street3 { get; set; }
        [DataMember, DALColumn("lis_person_address_street4")]
        public string lis_person_address_street4 { get; set; }
        [DataMember, DALColumn("lis_person_address_locality")]
        public string lis_person_address_locality { get; set; }
        [DataMember, DALColumn("lis_person_address_statepr")]
        public string lis_person_address_statepr { get; set; }
        [DataMember, DALColumn("lis_person_address_country")]
        public string lis_person_address_country { get; set; }
        [DataMember, DALColumn("lis_person_address_postcode")]
        public string lis_person_address_postcode { get; set; }
        [DataMember, DALColumn("lis_person_address_timezone")]
        public string lis_person_address_timezone { get; set; }
        [DataMember, DALColumn("lis_person_phone_mobile")]
        public string lis_person_phone_mobile { get; set; }
        [DataMember, DALColumn("lis_person_phone_primary")]
        public string lis_person_phone_primary { get; set; }
        [DataMember, DALColumn("lis_person_phone_home")]
        public string lis_person_phone_home { get; set; }
        [DataMember, DALColumn("lis_person_phone_work")]
        public string lis_person_phone_work { get; set; }
        [DataMember, DALColumn("lis_person_webaddress")]
        public string lis_person_webaddress { get; set; }
        [DataMember, DALColumn("lis_person_sms")]
        public string lis_person_sms { get; set; }
        [DataMember, DALColumn("offering_source_id")]
        public string offering_source_id { get; set; }
        [DataMember, DALColumn("offering_label")]
        public string offering_label { get; set; }
        [DataMember, DALColumn("offering_title")]
        public string offering_title { get; set; }
        [DataMember, DALColumn("offering_short_description")]
        public string offering_short_description { get; set; }
        [DataMember, DALColumn("offering_long_description")]
        public string offering_long_description { get; set; }
        [DataMember, DALColumn("offering_course_number")]
        public string offering_course_number { get; set; }
        [DataMember, DALColumn("offering_credits")]
        public string offering_credits { get; set; }
        [DataMember, DALColumn("offering_academic_session")]
        public string offering_academic_session { get; set; }
        [DataMember, DALColumn("section_source_id")]
        public string section_source_id { get; set; }
        [DataMember, DALColumn("section_label")]
        public string section_label { get; set; }
        [DataMember, DALColumn("section_title")]
        public string section_title { get; set; }
        [DataMember, DALColumn("section_short_description")]
        public string section_short_description { get; set; }
        [DataMember, DALColumn("section_long_description")]
        public string section_long_description { get; set; }
        [DataMember, DALColumn("section_course_number")]
        public string section_course_number { get; set; }
        [DataMember, DALColumn("section_credits")]
        public string section_credits { get; set; }
        [DataMember, DALColumn("section_max_number_students")]
        public string section_max_number_students { get; set; }
        [DataMember, DALColumn("section_number_students")]
        public string section_number_students { get; set; }
        [DataMember, DALColumn("section_dept")]
        public string section_dept { get; set; }
        [DataMember, DALColumn("section_timeframe_begin")]
        public Nullable<DateTime> section_timeframe_begin { get; set; }
        [DataMember, DALColumn("section_timeframe_end")]
        public Nullable<DateTime> section_timeframe_end { get; set; }
        [DataMember, DALColumn("section_enrollcount_accept")]
        public string section_enrollcount_accept { get; set; }
        [DataMember, DALColumn("section_enrollcount_allow")]
        public string section_enrollcount_allow { get; set; }
        [DataMember, DALColumn("section_data_source")]
        public string section_data_source { get; set; }
        [DataMember, DALColumn("section_source_section_id")]
        public string section_source_section_id { get; set; }
        [DataMember, DALColumn("assignment_date_assigned")]
        public Nullable<DateTime> assignment_date_assigned { get; set; }
        [DataMember, DALColumn("assignment_date_due")]
        public Nullable<DateTime> assignment_date_due { get; set; }
        [DataMember, DALColumn("assignment_date_feedback")]
        public Nullable<DateTime> assignment_date_feedback { get; set; }
        [DataMember, DALColumn("assignment_max_points")]
        public string assignment_max_points { get; set; }
        [DataMember, DALColumn("group_source_id")]
        public string group_source_id { get; set; }
        [DataMember, DALColumn("group_type_scheme")]
        public string group_type_scheme { get; set; }
        [DataMember, DALColumn("group_type_value")]
        public string group_type_value { get; set; }
        [DataMember, DALColumn("group_type_level")]
        public string group_type_level { get; set; }
        [DataMember, DALColumn("group_email")]
        public string group_email { get; set; }
        [DataMember, DALColumn("group_url")]
        public string group_url { get; set; }
        [DataMember, DALColumn("group_timeframe_begin")]
        public Nullable<DateTime> group_timeframe_begin { get; set; }
        [DataMember, DALColumn("group_timeframe_end")]
        public Nullable<DateTime> group_timeframe_end { get; set; }
        [DataMember, DALColumn("group_enrollcount_accept")]
        public string group_enrollcount_accept { get; set; }
        [DataMember, DALColumn("group_enrollcount_allow")]
        public string group_enrollcount_allow { get; set; }
        [DataMember, DALColumn("group_short_description")]
        public string group_short_description { get; set; }
        [DataMember, DALColumn("group_long_description")]
        public string group_long_description { get; set; }
        [DataMember, DALColumn("group_parent_id")]
        public string group_parent_id { get; set; }
        /// <summary>
        /// Filled from the third table and read by LocateDomainCredentials; stays null when the
        /// data set has fewer than three tables. Kept out of JSON output.
        /// </summary>
        [DataMember, JsonIgnore]
        public List<LtiDomain> Domains { get; set; }
        /// <summary>
        /// Filled from the second table when present; kept out of JSON output.
        /// </summary>
        [DataMember, JsonIgnore]
        public List<LtiParameter> Parameters { get; set; }
        #endregion

        #region Static Db Methods
        /// <summary>
        /// Returns null when the provider's data set has no tables. Otherwise the first table is
        /// read into the result, and the status checks run on it.
        /// </summary>
        public static LtiLaunchData LtiLaunchDataGet(int schoolId, int userId, int toolIndexId, int contextLabelId, int contextValue, string returnUrl) {
            LtiLaunchData data = null;

            // The data set is disposed when the block ends, after every table has been read into
            // objects.
            using (DataSet ds = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiLaunchDataGet(userId, toolIndexId, contextLabelId, contextValue, returnUrl)) {
                if (ds.Tables.Count > 0) {
                    data = cCBO.FillType<LtiLaunchData>(ds.Tables[0].CreateDataReader());
                }
                // Each extra table is read only once a launch row exists, so Parameters and
                // Domains are never set on a null result.
                if (data != null && ds.Tables.Count > 1) {
                    data.Parameters = cCBO.FillList<LtiParameter>(ds.Tables[1].CreateDataReader());
                }

                if (data != null && ds.Tables.Count > 2) {
                    data.Domains = cCBO.FillList<LtiDomain>(ds.Tables[2].CreateDataReader());
                }

                // The checks run in this order and the first failure wins: empty endpoint, version
                // below v100, then the domain lookup for credentials type 1. If none of these
                // fails, the launch is a Success.
                if (data != null) {
                    // An empty endpoint stops here, before any URI parsing in the domain lookup.
                    if (data.EndPoint.Length == 0) {
                        data.LaunchStatus = LtiStatus.LaunchModelUrlError;
                    } else if (data.LtiVersionId < (int)LaunchVersion.v100) {
                        data.LaunchStatus = LtiStatus.LaunchModelVersionError;
                    } else if (data.CredentialsTypeId == 1) {
                        // The lookup both decides the status and, on success, overwrites
                        // oauth_consumer_key and SharedSecret on this object.
                        data.LaunchStatus = data.LocateDomainCredentials();
                    } else {
                        data.LaunchStatus = LtiStatus.Success;
                    }

                    // Runs last and overrides any status set above. A user who is neither owner
                    // nor member always gets UnauthorizedLaunch, even when the endpoint or version
                    // also failed.
                    if (data.IsOwnerInd == false && data.IsMemberInd == false) {
                        data.LaunchStatus = LtiStatus.UnauthorizedLaunch;
                    }
                }
            }
            return data;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts from LaunchModelCredentialsError and keeps it when the list is empty or nothing
        /// matches. An endpoint that doesn't parse as an absolute URI gives LaunchModelURIError
        /// instead.
        /// </summary>
        private LtiStatus LocateDomainCredentials() {
            LtiStatus launchStatus = LtiStatus.LaunchModelCredentialsError;
            bool foundDomain = false;
            // Length of the best suffix match so far; 0 means none yet, so the first matching
            // domain always beats it.
            int domainLength = 0;

            if (this.Domains != null && this.Domains.Count > 0) {
                try {
                    // Parsing throws UriFormatException for input that isn't a well-formed
                    // absolute URI; it is caught below.
                    Uri uri = new Uri(this.EndPoint);
                    // Host and domain are both lower-cased before comparing, so letter case never
                    // affects a match.
                    string endPointDomain = uri.Host.ToLower();
                    string providerDomain = null;

                    foreach (LtiDomain domain in this.Domains) {
                        // Once an exact match is found the remaining domains are skipped. An exact
                        // match later in the list still replaces an earlier suffix match, because
                        // suffix matches don't set foundDomain.
                        if (!foundDomain) {
                            providerDomain = domain.Domain.ToLower();
                            if (providerDomain == endPointDomain) {
                                launchStatus = LtiStatus.Success;
                                // Sets foundDomain so the loop ignores the rest of the list.
                                foundDomain = true;
                                this.oauth_consumer_key = domain.ConsumerKey;
                                this.SharedSecret = domain.SharedSecret;
                            } else {
                                // Suffix match: leading dots are trimmed from the stored domain,
                                // which must not be empty after trimming, and the host must end
                                // with a dot plus that domain. For host lti.tools.example.com,
                                // both example.com and .tools.example.com match. ple.com doesn't,
                                // because the character before it in the host is not a dot.
                                if (providerDomain.TrimStart('.').Length > 0 && endPointDomain.EndsWith("." + providerDomain.TrimStart('.'), StringComparison.Ordinal)) {
                                    // The longest matching domain wins, measured before trimming,
                                    // and a tie keeps the earlier one. For example, example.com
                                    // (11) is replaced by .tools.example.com (18), but not the
                                    // other way round.
                                    if (providerDomain.Length > domainLength) {
                                        launchStatus = LtiStatus.Success;
                                        domainLength = providerDomain.Length;
                                        this.oauth_consumer_key = domain.ConsumerKey;
                                        this.SharedSecret = domain.SharedSecret;
                                    }
                                }
                            }
                        }
                    }
                } catch (System.UriFormatException) {
                    launchStatus = LtiStatus.LaunchModelURIError;
                }
            }

            return launchStatus;
        }
        #endregion

        #region Enums
        /// <summary>
        /// Values are compared directly with LtiVersionId; v100 is the lowest accepted.
        /// </summary>
        public enum LaunchVersion : int {
            v100 = 100,
            v110 = 110,
            v111 = 111,
            v120 = 120,
            v200 = 200
        }

        public enum LaunchContextType : int {
            CourseOffering = 0,
            CourseSection = 1,
            CourseTemplate = 2,
            Group = 3
        }

        /// <summary>
        /// Embed (4) is the target for which LtiAudit.GetMessageTypeId returns 2.
        /// </summary>
        public enum LaunchPresentationTarget {
            Redirect = 1,
            New = 2,
            Popup = 3,
            Embed = 4,
        }

        public enum LaunchSendUserData {
            Never = 0,
            Always = 1,
            Secure = 2
        }

        /// <summary>
        /// LtiLaunchDataGet sets Success, UnauthorizedLaunch, LaunchModelUrlError,
        /// LaunchModelVersionError, LaunchModelCredentialsError or LaunchModelURIError; the numbers
        /// are fixed, so existing values keep their meaning only if these stay unchanged.
        /// </summary>
        public enum LtiStatus {
            NotLoaded = 0,
            Success = 1,
            ToolError = 2,
            UserError = 3,
            UnauthorizedLaunch = 4,
            EmailError = 5,
            SignatureError = 6,
            LaunchModelError = 7,
            LaunchModelUrlError = 8,
            LaunchModelCredentialsError = 9,
            LaunchModelURIError = 10,
            LaunchModelVersionError = 11,
            LaunchModelInactiveError = 12,
            LaunchModelSubstitutionError = 13,
            LaunchModelParameterError = 14,
        }

        public enum LtiResult {
            NotEnabled = 0,
            Success = 1,
            Fail = 2
        }
        #endregion 
    }
}
