/*
 * Maps a school's settings row onto one object: identity, time offsets, locale and culture names,
 * portal display and messaging flags, and site identifiers. It then fills in values that don't
 * come from that row. GetSchoolParamP3 and GetSchoolParamsP3 differ only in how MailboxName is
 * filled. One uses the default mailbox, and the other uses a comma-joined list that adds the bulk
 * and message mailboxes when those features are on. Both replace an empty help-link text with a
 * fixed prompt, and the static _istestmode flag, shared by every caller in the process, makes the
 * mailbox lookups skip the email component.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEmail.nEmail;
using clEnum.cEnum;

namespace sellaRel.nP3Engine
{
    [Serializable]
    public class SchoolParamP3
    {

        [DALColumn("school_id")]
        [DataMember]
        [WebApiNotExposed]
        public int SchoolId { get; set; }

        [DALColumn("school_name")]
        [DataMember]
        [WebApiNotExposed]
        public string SchoolName { get; set; }

        [DALColumn("hours_from_server")]
        [DataMember]
        [WebApiNotExposed]
        public int HoursFromServer { get; set; }

        [DALColumn("app_locale_id")]
        [DataMember]
        [WebApiNotExposed]
        public int AppLocaleId { get; set; }

        [DALColumn("locale_id")]
        [DataMember]
        [WebApiNotExposed]
        public int LocaleId { get; set; }

        [DALColumn("timezone")]
        [DataMember]
        [WebApiNotExposed]
        public string Timezone { get; set; }

        [DALColumn("live_url")]
        [DataMember]
        [WebApiNotExposed]
        public string LiveUrl { get; set; }
               
        [DALColumn("username")]
        [DataMember]
        [WebApiNotExposed]
        public string Username { get; set; }
        
        [DALColumn("portal_my_before_school")]
        [DataMember]
        [WebApiNotExposed]
        public bool PortalMyBeforeSchool { get; set; }

        [DALColumn("portal_display_label")]
        [DataMember]
        [WebApiNotExposed]        
        public string PortalDisplayLabel { get; set; }

        /// <summary>
        /// MailboxName has no DALColumn, so the row mapping leaves it unset; only the two
        /// single-object loaders fill it afterwards, and GetSchoolParamListP3 does not.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public string MailboxName { get; set; }

        /// <summary>
        /// The single-object loaders pass this through DefaultLink, so after them it is never null
        /// or empty; the list loader leaves it as read.
        /// </summary>
        [DALColumn("helplink_text")]
        [DataMember]
        [WebApiNotExposed]
        public string HelplinkText { get; set; }

        [DALColumn("sign_in_option")]
        [DataMember]
        [WebApiNotExposed]
        public int SignInOption { get; set; }
   
        /// <summary>
        /// LocalDateTime and ServerDateTime are nullable, so callers must check for a value before
        /// using them.
        /// </summary>
        [DALColumn("local_datetime")]
        [DataMember]
        public DateTime? LocalDateTime { get; set; }
        [DALColumn("server_datetime")]
        [DataMember]
        public DateTime? ServerDateTime { get; set; }

        [DALColumn("individual_message_enabled")]
        [DataMember]
        public bool IndividualMessageEnabled { get; set; }

        [DALColumn("bulk_message_enabled")]
        [DataMember]
        public bool BulkMessageEnabled { get; set; }

        [DALColumn("bulk_email_enabled")]
        [DataMember]
        public bool BulkEmailEnabled { get; set; }

        [DALColumn("has_podium_site")]
        [DataMember]
        public bool HasPodiumSite { get; set; }

        [DALColumn("podium_frontend_status")]
        [DataMember]
        public int PodiumFrontendStatus { get; set; }

        [DALColumn("name_format")]
        [DataMember]
        public string NameFormat { get; set; }

        /// <summary>
        /// These Show settings are ints rather than bools; nothing in this class reads or
        /// interprets them.
        /// </summary>
        [DALColumn("show_featured_content")]
        [DataMember]
        public int ShowFeaturedContent { get; set; }

        [DALColumn("show_recent_activity")]
        [DataMember]
        public int ShowRecentActivity { get; set; }

        [DALColumn("show_scoreboard")]
        [DataMember]
        public int ShowScoreboard { get; set; }

        [DALColumn("show_archived_content")]
        [DataMember]
        public int ShowArchivedContent { get; set; }

        [DALColumn("app_culture_name")]
        [DataMember]
        public string AppCultureName { get; set; }

        [DALColumn("culture_name")]
        [DataMember]
        public string CultureName { get; set; }

        [DALColumn("hours_from_central")]
        [DataMember]
        public int HoursFromCentral { get; set; }

        [DALColumn("enc_cookie_site_url")]
        [DataMember]
        public string EncCookieSiteUrl { get; set; }

        /// <summary>
        /// ShowAttendance stores OnCampus's Attendance flag.  Setting is determined
        /// by OnCampus databases so, if on OnCampus, should only display if true.
        /// </summary>
        [DALColumn("oncampus_attendance_active")]
        [DataMember]
        public int ShowAttendance { get; set; }

        [DALColumn("saved_login_personas")]
        [DataMember]
        public string SavedLoginPersonas { get; set; }

        /// <summary>
        /// BBSiteID stores P3's site ID.  Setting is determined
        /// per school.
        /// </summary>
        [DALColumn("bb_site_id")]
        [DataMember]
        [WebApiNotExposed]
        public string BBSiteID { get; set; }

        /// <summary>
        /// UnitTest bool flag
        /// </summary>
        public static bool _istestmode=false;

        /// <summary>
        /// Load school parameter object for P3Engine
        /// </summary>
        /// <param name="schoolId">int Id for a specific school</param>
        /// <returns>SchoolParamP3 object</returns>
        public static SchoolParamP3 GetSchoolParamP3(int schoolId)
        {

            // The provider is chosen by the schoolId argument, while the mailbox lookup on the
            // next line uses the SchoolId read from the row.
            SchoolParamP3 temp = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
            // Here MailboxName gets only the school's default mailbox.
            temp.MailboxName = SchoolEmail(temp.SchoolId);
            temp.HelplinkText = DefaultLink(temp.HelplinkText);
               
            return temp;
        }

        /// <summary>
        /// Load school parameter object for P3Engine
        /// </summary>
        /// <param name="schoolId">int Id for a specific school</param>
        /// <returns>SchoolParamP3 object</returns>
        public static SchoolParamP3 GetSchoolParamsP3(int schoolId)
        {
            SchoolParamP3 temp = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
            // Unlike GetSchoolParamP3, this mailbox string may hold up to three addresses, and
            // SchoolEmails reads the same parameter row a second time to get the messaging flags.
            temp.MailboxName = SchoolEmails(temp.SchoolId);
            temp.HelplinkText = DefaultLink(temp.HelplinkText);
               
            return temp;
        }
        /// <summary>
        /// Sends the culture, server hour offset, time zone and site id in one provider call, along
        /// with the acting user's id, and returns the provider's int result unchanged.
        /// </summary>
        public static int SetSchoolCulture(int schoolId, int loggedInUserId, int culture, int hoursFromServer, string timezone, string bbSiteID)
        {
            return DbProviderFactory.GetDbProvider(schoolId).SetSchoolCulture(loggedInUserId, culture, hoursFromServer, timezone, bbSiteID);
        }


        public static List<SchoolParamP3> GetSchoolParamListP3(int schoolId)
        {
            // Maps every row the provider returns, without the mailbox and help-link steps that
            // the single-object loaders apply.
            return cCBO.FillList<SchoolParamP3>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolParamP3());
        }
 
        #region Schools with Email
        /// <summary>
        /// returns the school email of a given school id
        /// </summary>
        /// <param name="SchoolId">school id</param>
        /// <returns>string</returns>
        public static string SchoolEmail(int SchoolId)
       {
            // In test mode the email component is never called, so tests need no mailbox setup.
            if (_istestmode) return "UnitTesting";
            return cSendEmail.GetMailbox(SchoolId, cSendEmail.EmailTypes.SchoolDefault);
        }

       /// <summary>
       /// For a given school,returns emails
       /// </summary>
       /// <param name="SchoolId">school id</param>
       /// <returns>list of emails for the give school</returns>
       public static string SchoolEmails(int SchoolId)
       {  
           if (_istestmode) return "UnitTesting";
           // A second read of the parameter row, made only to get BulkEmailEnabled and
           // IndividualMessageEnabled.
           SchoolParamP3 StuPr = cCBO.FillType<SchoolParamP3>(DbProviderFactory.GetDbProvider(SchoolId).GetSchoolParamP3());
           string schoolEmails = cSendEmail.GetMailbox(SchoolId, cSendEmail.EmailTypes.SchoolDefault);

           // The order is fixed: default, then bulk, then message mailbox. With bulk email on and
           // individual messages off, the result is the default mailbox, a comma and a space, then
           // the bulk mailbox. With both off it is just the default mailbox.
           if (StuPr.BulkEmailEnabled)
           {
               schoolEmails = schoolEmails + ", " + cSendEmail.GetMailbox(SchoolId, cSendEmail.EmailTypes.Bulk);
           }
           if (StuPr.IndividualMessageEnabled)
           {
               schoolEmails = schoolEmails + ", " + cSendEmail.GetMailbox(SchoolId, cSendEmail.EmailTypes.EmailMessage);
           }
           return schoolEmails;
       }
       #endregion
       /// <summary>
       /// Set it to a value
       /// </summary>
       /// <param name="HelplinkText">string value</param>
       public static string DefaultLink(string HelplinkText)
       {
           // Null and empty both get the default prompt; a string of spaces does not, and is kept
           // as is.
           if (string.IsNullOrEmpty(HelplinkText))
               HelplinkText = "Forgot login or First time logging in?";
           return HelplinkText;
       }

        // Members that only SchoolParamP3.2.cs had (that copy stays out of the build).
        public static SchoolCulture GetSchoolCulture(Int32 schoolId)
        {
            SchoolCulture schoolCulture = cCBO.FillType<SchoolCulture>(DbProviderFactory.GetDbProvider(schoolId).GetSchoolCulture());
            return schoolCulture;
        }
        public static int SetSchoolCulture(int schoolId, int loggedInUserId, int culture, int hoursFromServer, string timezone)
        {
            var rtn = DbProviderFactory.GetDbProvider(schoolId).SetSchoolCulture(loggedInUserId, culture, hoursFromServer, timezone);

            return rtn;
        }
    }  
}
