/*
 * Loads one school's parameter row through the database provider picked by the school id and
 * copies its columns onto the properties named in each DALColumn attribute. After the load, two
 * fields are fixed up: MailboxName has no column and is filled from mailbox lookups, and an empty
 * HelplinkText is replaced with default text. The two single-row loaders differ only in the
 * mailbox text: one stores the help-link mailbox, and the other joins several mailboxes chosen by
 * the row's messaging flags. Culture reads and writes pass straight through to the same provider,
 * and the static test flag skips the mailbox lookups.
 */
#region

using System;
using System.Collections.Generic;
using quateBex;
using clEmail.nEmail;
using clEnum.cEnum;

#endregion

namespace sellaRel.nP3Engine
{
    public class SchoolParamP3
    {
        /// <summary>
        /// The properties from here through SignInOption are marked WebApiNotExposed; those from
        /// LocalDateTime onward are not.
        /// </summary>
        [DALColumn("school_id")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Int32 SchoolId { get; set; }

        [DALColumn("school_name")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String SchoolName { get; set; }

        [DALColumn("hours_from_server")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Int32 HoursFromServer { get; set; }

        [DALColumn("app_locale_id")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Int32 AppLocaleId { get; set; }

        [DALColumn("locale_id")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Int32 LocaleId { get; set; }

        [DALColumn("timezone")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String Timezone { get; set; }

        [DALColumn("live_url")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String LiveUrl { get; set; }
        
        [DALColumn("username")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String Username { get; set; }

        [DALColumn("portal_my_before_school")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Boolean PortalMyBeforeSchool { get; set; }

        [DALColumn("portal_display_label")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String PortalDisplayLabel { get; set; }

        /// <summary>
        /// This has no DALColumn, so the load leaves it unset; GetSchoolParamP3 or
        /// GetSchoolParamsP3 fills it afterward.
        /// </summary>
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String MailboxName { get; set; }

        [DALColumn("helplink_text")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public String HelplinkText { get; set; }

        [DALColumn("sign_in_option")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember]
        public Int32 SignInOption { get; set; }

        [DALColumn("local_datetime")]
        [System.Runtime.Serialization.DataMember]
        public DateTime? LocalDateTime { get; set; }

        [DALColumn("server_datetime")]
        [System.Runtime.Serialization.DataMember]
        public DateTime? ServerDateTime { get; set; }

        [DALColumn("individual_message_enabled")]
        [System.Runtime.Serialization.DataMember]
        public Boolean IndividualMessageEnabled { get; set; }

        [DALColumn("bulk_message_enabled")]
        [System.Runtime.Serialization.DataMember]
        public Boolean BulkMessageEnabled { get; set; }

        [DALColumn("bulk_email_enabled")]
        [System.Runtime.Serialization.DataMember]
        public Boolean BulkEmailEnabled { get; set; }

        [DALColumn("has_podium_site")]
        [System.Runtime.Serialization.DataMember]
        public Boolean HasPodiumSite { get; set; }

        [DALColumn("podium_frontend_status")]
        [System.Runtime.Serialization.DataMember]
        public Int32 PodiumFrontendStatus { get; set; }

        [DALColumn("name_format")]
        [System.Runtime.Serialization.DataMember]
        public String NameFormat { get; set; }

        [DALColumn("show_featured_content")]
        [System.Runtime.Serialization.DataMember]
        public Int32 ShowFeaturedContent { get; set; }

        [DALColumn("show_recent_activity")]
        [System.Runtime.Serialization.DataMember]
        public Int32 ShowRecentActivity { get; set; }

        [DALColumn("show_scoreboard")]
        [System.Runtime.Serialization.DataMember]
        public Int32 ShowScoreboard { get; set; }

        [DALColumn("show_archived_content")]
        [System.Runtime.Serialization.DataMember]
        public Int32 ShowArchivedContent { get; set; }

        [DALColumn("app_culture_name")]
        [System.Runtime.Serialization.DataMember]
        public String AppCultureName { get; set; }

        [DALColumn("culture_name")]
        [System.Runtime.Serialization.DataMember]
        public String CultureName { get; set; }

        [DALColumn("hours_from_central")]
        [System.Runtime.Serialization.DataMember]
        public Int32 HoursFromCentral { get; set; }


        [DALColumn("enc_cookie_site_url")]
        [System.Runtime.Serialization.DataMember]
        public String EncCookieSiteUrl { get; set; }

        /// <summary>
        /// This property is filled from the oncampus_attendance_active column even though its name
        /// differs from the column's.
        /// </summary>
        [DALColumn("oncampus_attendance_active")]
        [System.Runtime.Serialization.DataMember]
        public Int32 ShowAttendance { get; set; }

        [DALColumn("saved_login_personas")]
        [System.Runtime.Serialization.DataMember]
        public String SavedLoginPersonas { get; set; }

        /// <summary>
        /// This flag is static, so one setting applies to every caller in the process. When it is
        /// true, SchoolEmail and SchoolEmails return "UnitTesting" without any mailbox lookup or
        /// database read.
        /// </summary>
        public static bool _istestmode = false;

        public static SchoolParamP3 GetSchoolParamP3(Int32 schoolId)
        {
            SchoolParamP3 schoolParamP3 = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
            // The mailbox lookup uses the SchoolId read from the row, not the schoolId argument
            // that chose the provider.
            schoolParamP3.MailboxName = SchoolEmail(schoolParamP3.SchoolId);
            schoolParamP3.HelplinkText = DefaultLink(schoolParamP3.HelplinkText);
            return schoolParamP3;
        }

        public static SchoolParamP3 GetSchoolParamsP3(Int32 schoolId)
        {
            SchoolParamP3 schoolParamP3 = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
            // SchoolEmails queries the provider for the parameter row again to read its flags, so
            // this loader reads the same data twice.
            schoolParamP3.MailboxName = SchoolEmails(schoolParamP3.SchoolId);
            schoolParamP3.HelplinkText = DefaultLink(schoolParamP3.HelplinkText);
            return schoolParamP3;
        }


        public static SchoolCulture GetSchoolCulture(Int32 schoolId)
        {
            SchoolCulture schoolCulture = cCBO.FillType<SchoolCulture>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolCulture());
            return schoolCulture;
        }


        public static int SetSchoolCulture(int schoolId, int loggedInUserId, int culture, int hoursFromServer, string timezone)
        {
            // The provider's return value is passed back unchanged, and its meaning is set by the
            // provider.
            var rtn = DbProviderFactory.GetDbProvider(schoolId).SetSchoolCulture(loggedInUserId, culture, hoursFromServer, timezone);

            return rtn;
        }

        public static List<SchoolParamP3> GetSchoolParamListP3(Int32 schoolId)
        {
            // This runs the same provider query as the single-row loaders but maps every row.
            // MailboxName and the help-link default are not applied to the list.
            List<SchoolParamP3> schools = cCBO.FillList<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
            return schools;

        }

        public static String SchoolEmail(Int32 SchoolId)
        {
            if (_istestmode)
                return "UnitTesting";
            // Only the help-link mailbox is returned, whatever the messaging flags say.
            return cSendEmail.GetMailbox(SchoolId, cSendEmail.SendEmailType.HelpLink);
        }

        public static String SchoolEmails(Int32 SchoolId)
        {
            if (_istestmode)
                return "UnitTesting";
            // The flags come from a fresh read, not from any instance the caller already holds.
            var schoolParamP3 = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(SchoolId).GetSchoolParamP3());

            var email = cSendEmail.GetMailbox(SchoolId, cSendEmail.SendEmailType.HelpLink);
            // Mailboxes are appended in a fixed order: help link, then bulk mail, then individual
            // email. For example, with both flags true the result is "help, bulk, email", where
            // each part is the matching mailbox. With both flags false, only the help-link mailbox
            // is returned.
            if (schoolParamP3.BulkEmailEnabled) email += ", " + cSendEmail.GetMailbox(SchoolId, cSendEmail.SendEmailType.BulkMail);
            if (schoolParamP3.IndividualMessageEnabled) email += ", " + cSendEmail.GetMailbox(SchoolId, cSendEmail.SendEmailType.Email);
            return email;
        }

        public static String DefaultLink(String HelplinkText)
        {
            // Only an exact empty string gets the default text. A null or whitespace value is
            // returned unchanged.
            if (HelplinkText == String.Empty)
            {
                HelplinkText = "Forgot login or First time logging in?";
            }

            return HelplinkText;
        }
    }
}
