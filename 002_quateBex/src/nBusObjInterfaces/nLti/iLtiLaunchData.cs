/*
 * Contract gathering everything one launch of an LTI tool needs: site ids and flags that decide
 * what user data goes out, the version, credential type, shared secret and endpoint, and the
 * launch fields themselves. The lower-case members carry the names of the LTI and OAuth 1.0 form
 * parameters, so each one lines up with a single posted field.
 */
using System;

namespace   quateBex.nBusObjInterfaces.nLti
{

    /// <summary>
    /// Holds the data for a specific LTI launch
    /// </summary>
    public interface ILtiLaunchData : quateBex.nBusObjInterfaces.IBaseObj
    {
        int ToolId { get; set; }
        /// <summary>
        /// Plain ints here, while provider and tool hold the same four SendUser fields as nullable
        /// ints.
        /// </summary>
        int SendUserName { get; set; }
        int SendUserEmail { get; set; }
        int SendUserRole { get; set; }
        int SendUserImage { get; set; }
        int LaunchUserId { get; set; }
        int LaunchContextLabelId { get; set; }
        int LaunchContextValue { get; set; }
        /// <summary>
        /// The only nullable id among the launch ids, so a launch may carry no section.
        /// </summary>
        Nullable<int> LaunchSectionId { get; set; }
        int LtiVersionId { get; set; }
        int CredentialsTypeId { get; set; }
        /// <summary>
        /// Used with oauth_consumer_key when the OAuth signature is computed; under OAuth 1.0 the
        /// secret itself is not sent as a parameter.
        /// </summary>
        string SharedSecret { get; set; }
        string EndPoint { get; set; }
        bool ActiveInd { get; set; }
        bool OutcomesInd { get; set; }
        bool IsOwnerInd { get; set; }
        bool IsContentEditorInd { get; set; }
        bool IsMemberInd { get; set; }
        /// <summary>
        /// Whole hours as an int; for example -5 stands for five hours behind UTC.
        /// </summary>
        int UtcOffsetHours { get; set; }
        /// <summary>
        /// All oauth_ fields are strings, including oauth_timestamp, which OAuth sends as a decimal
        /// count of seconds.
        /// </summary>
        string oauth_consumer_key { get; set; }
        string oauth_signature_method { get; set; }
        string oauth_timestamp { get; set; }
        string oauth_nonce { get; set; }
        string oauth_version { get; set; }
        /// <summary>
        /// The signature covers the other posted parameters, so it has to be set after every other
        /// launch field is final; changing any field later breaks it.
        /// </summary>
        string oauth_signature { get; set; }
        string oauth_callback { get; set; }
        /// <summary>
        /// Text version and message type for the wire, separate from the int LtiVersionId above.
        /// </summary>
        string lti_message_type { get; set; }
        string lti_version { get; set; }
        /// <summary>
        /// LTI requires resource_link_id on a basic launch; its title and description are optional.
        /// </summary>
        string resource_link_id { get; set; }
        string resource_link_title { get; set; }
        string resource_link_description { get; set; }
        string user_id { get; set; }
        string user_image { get; set; }
        /// <summary>
        /// One string; LTI sends several roles as a comma-separated list in this field.
        /// </summary>
        string roles { get; set; }
        string context_id { get; set; }
        Nullable<int> context_type_id { get; set; }
        string context_title { get; set; }
        string context_label { get; set; }
        string launch_presentation_locale { get; set; }
        /// <summary>
        /// Held as a nullable int, like the width and height below, rather than as text.
        /// </summary>
        Nullable<int> launch_presentation_document_target { get; set; }
        Nullable<int> launch_presentation_width { get; set; }
        Nullable<int> launch_presentation_height { get; set; }
        string launch_presentation_return_url { get; set; }
        string tool_consumer_instance_guid { get; set; }
        string tool_consumer_instance_name { get; set; }
        string tool_consumer_instance_description { get; set; }
        string tool_consumer_instance_url { get; set; }
        string tool_consumer_instance_contact_email { get; set; }
        /// <summary>
        /// The URL a tool posts grades back to under LTI outcomes.
        /// </summary>
        string lis_outcome_service_url { get; set; }
        /// <summary>
        /// The lis_person_ fields hold the launching user's names, emails, address and phone
        /// numbers, all as plain strings.
        /// </summary>
        string lis_person_name_given { get; set; }
        string lis_person_name_family { get; set; }
        string lis_person_name_middle { get; set; }
        string lis_person_name_prefix { get; set; }
        string lis_person_name_suffix { get; set; }
        string lis_person_name_full { get; set; }
        string lis_person_email_primary { get; set; }
        string lis_person_email_personal { get; set; }
        string lis_person_address_street1 { get; set; }
        string lis_person_address_street2 { get; set; }
        string lis_person_address_street3 { get; set; }
        string lis_person_address_street4 { get; set; }
        string lis_person_address_locality { get; set; }
        string lis_person_address_statepr { get; set; }
        string lis_person_address_country { get; set; }
        string lis_person_address_postcode { get; set; }
        string lis_person_address_timezone { get; set; }
        string lis_person_phone_mobile { get; set; }
        string lis_person_phone_primary { get; set; }
        string lis_person_phone_home { get; set; }
        string lis_person_phone_work { get; set; }
        string lis_person_webaddress { get; set; }
        string lis_person_sms { get; set; }
        /// <summary>
        /// The offering_, section_, assignment_ and group_ fields are strings except their begin,
        /// end and assignment dates, which are nullable DateTime values.
        /// </summary>
        string offering_source_id { get; set; }
        string offering_label { get; set; }
        string offering_title { get; set; }
        string offering_short_description { get; set; }
        string offering_long_description { get; set; }
        string offering_course_number { get; set; }
        string offering_credits { get; set; }
        string offering_academic_session { get; set; }
        string section_source_id { get; set; }
        string section_label { get; set; }
        string section_title { get; set; }
        string section_short_description { get; set; }
        string section_long_description { get; set; }
        string section_course_number { get; set; }
        string section_credits { get; set; }
        string section_max_number_students { get; set; }
        string section_number_students { get; set; }
        string section_dept { get; set; }
        Nullable<DateTime> section_timeframe_begin { get; set; }
        Nullable<DateTime> section_timeframe_end { get; set; }
        string section_enrollcount_accept { get; set; }
        string section_enrollcount_allow { get; set; }
        string section_data_source { get; set; }
        string section_source_section_id { get; set; }
        Nullable<DateTime> assignment_date_assigned { get; set; }
        Nullable<DateTime> assignment_date_due { get; set; }
        Nullable<DateTime> assignment_date_feedback { get; set; }
        string assignment_max_points { get; set; }
        string group_source_id { get; set; }
        string group_type_scheme { get; set; }
        string group_type_value { get; set; }
        string group_type_level { get; set; }
        string group_email { get; set; }
        string group_url { get; set; }
        Nullable<DateTime> group_timeframe_begin { get; set; }
        Nullable<DateTime> group_timeframe_end { get; set; }
        string group_enrollcount_accept { get; set; }
        string group_enrollcount_allow { get; set; }
        string group_short_description { get; set; }
        string group_long_description { get; set; }
        string group_parent_id { get; set; }
        
    }

}
