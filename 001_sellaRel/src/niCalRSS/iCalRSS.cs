/*
 * Builds links to the iCal feed page by writing the feed's parameters into a plain query string,
 * encrypting it with cEncryption.EncryptQueryString and appending the result as the q parameter of
 * /podium/feed/iCal.aspx. The single-feed methods each set a content type (ct) and their own ids.
 * iCalMyCalendarsGet reads the viewer's calendar views from the calendar provider and turns them
 * into a list of group and calendar links. The remaining methods pass through to that provider for
 * the desktop refresh process: they list event categories and events, read the school time zone,
 * log a refresh and save its status. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nContent;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nCalendar;
using CalendarView = sellaRel.nCalendar.CalendarView;

namespace sellaRel.niCalRSS
{
    /// <summary>
    /// Carries one feed link for the client; Desc, Grp and CalId are set only by
    /// iCalMyCalendarsGet.
    /// </summary>
    [DataContract]
    public class iCalRSS : BaseObj
    {

        #region Propeties

        /// <summary>
        /// Link for iCal
        /// </summary>
        [DataMember]
        public string iCalLink { get; set; }
        [DataMember]
        public string Desc { get; set; }
        /// <summary>
        /// True for the zone-level group feed entry and false for the feed of a single calendar.
        /// </summary>
        [DataMember]
        public bool Grp { get; set; }
        /// <summary>
        /// Copied from the CalendarView the link was built from, so the client can match the link
        /// to its calendar.
        /// </summary>
        [DataMember]
        public string CalId { get; set; }

        #endregion



        #region Methods

        /// <summary>
        /// Get iCal Link for the user's schedule
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static iCalRSS iCalScheduleGet(int schoolId, int viewerId, int userId, int personaId, int viewerPersonaId)
        {
            // Parameters are joined before encryption, so the link exposes them only in encrypted
            // form. The content type enum is written with format D, which gives its plain decimal
            // number.
            StringBuilder qString = new StringBuilder();
            qString.Append("sid=").Append(schoolId);            
            qString.Append("&webapp=1");
            qString.Append("&ct=" + ((int)cEnum.ContentEnum.GROUP_SCHEDULE).ToString("D"));
            qString.Append("&vid=").Append(viewerId);
            qString.Append("&uid=").Append(userId);
            qString.Append("&persona=").Append(personaId);
            qString.Append("&viewerPersonaId=").Append(viewerPersonaId);
            string strLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString());
            iCalRSS ret = new iCalRSS { iCalLink = strLink };
            return ret;
        }

        /// <summary>
        /// Get iCal Link for the selected section
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static iCalRSS iCalScheduleSectionGet(int schoolId, int viewerId, int sectionId, int viewerPersonaId)
        {
            StringBuilder qString = new StringBuilder();
            qString.Append("sid=").Append(schoolId);            
            qString.Append("&webapp=1");
            // Carries the section id as s instead of uid and persona, so the link points at one
            // section rather than the user's whole schedule.
            qString.Append("&ct=" + ((int)cEnum.ContentEnum.GROUP_SCHEDULE).ToString("D"));
            qString.Append("&vid=").Append(viewerId);
            qString.Append("&s=").Append(sectionId);
            qString.Append("&viewerPersonaId=").Append(viewerPersonaId);
            string strLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString());
            iCalRSS ret = new iCalRSS { iCalLink = strLink };
            return ret;
        }

        /// <summary>
        /// Get iCal Link for the student's or parent's assignments for the selected section
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static iCalRSS iCalAssignmentsGet(int schoolId, int viewerId, int userId, int personaId, int sectionId, string schoolYearLabel, DateTime sDate, DateTime eDate)
        {
            StringBuilder qString = new StringBuilder();
            qString.Append("sid=").Append(schoolId);            
            qString.Append("&ct=" + ((int)cEnum.ContentEnum.ASSIGNMENTS_FOR_STUDENTS_AND_PARENTS).ToString("D"));
            // ot carries the StudentScheduleList association number, and sy below carries the
            // school year label exactly as given.
            qString.Append("&ot=" + ((int)cEnum.AssociationEnum.StudentScheduleList).ToString("D"));
            qString.Append("&vid=").Append(viewerId);
            qString.Append("&uid=").Append(userId);
            qString.Append("&s=").Append(sectionId);
            qString.Append("&sy=").Append(schoolYearLabel);
            string strLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString());
            iCalRSS ret = new iCalRSS { iCalLink = strLink };
            return ret;
        }

        /// <summary>
        /// Get iCal Link for the team schedule
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static iCalRSS iCalTeamScheduleGet(int schoolId, int userId, int sectionId, string schoolYearLabel)
        {
            StringBuilder qString = new StringBuilder();
            qString.Append("sid=").Append(schoolId);
            qString.Append("&webapp=1");
            // ae=1 and ml=-1 are fixed values sent with every team link, alongside the
            // GroupMemberPresetList association as ot.
            qString.Append("&ae=1");
            qString.Append("&ct=" + ((int)cEnum.ContentEnum.TEAM_ROSTER).ToString("D"));
            qString.Append("&uid=" + userId.ToString());
            qString.Append("&ot=" + ((int)cEnum.AssociationEnum.GroupMemberPresetList).ToString("D"));
            qString.Append("&s=" + sectionId.ToString());
            qString.Append("&ml=-1");
            qString.Append("&sy=" + schoolYearLabel);            
            string strLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString());
            iCalRSS ret = new iCalRSS { iCalLink = strLink };
            return ret;
        }

        /// <summary>
        /// Get iCal Link for admissions items
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static iCalRSS iCalAdmissionsGet(int schoolId, DateTime sDate, DateTime eDate)
        {
            StringBuilder qString = new StringBuilder();
            qString.Append("sid=").Append(schoolId);
            qString.Append("&webapp=1");
            qString.Append("&ct=" + ((int)cEnum.ContentEnum.ADMISSIONS_ITEM_LIST).ToString("D"));            
            // ToShortDateString follows the current thread culture, so the format of the date text
            // depends on the culture of the thread that builds the link.
            qString.Append("&sdate=" + sDate.ToShortDateString());
            qString.Append("&edate=" + eDate.ToShortDateString());
            string strLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString());
            iCalRSS ret = new iCalRSS { iCalLink = strLink };
            return ret;
        }

        /// <summary>
        /// Get iCal Links for the viewer's calendars
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static List<iCalRSS> iCalMyCalendarsGet(int schoolId, int viewerId)
        {
            //to start just grab 15 months of content
            DateTime sDate = DateTime.Today;
            // eDate, three months before today, is passed as the start of the window, and st_date,
            // twelve months after today, is passed as its end.
            DateTime eDate = sDate.AddMonths(-3);
            DateTime st_date = DateTime.Today.AddMonths(12);
            
            var reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewListGet(viewerId, eDate, st_date, null, null, null);
            List<CalendarView> ret = cCBO.FillList<CalendarView>(reader);

            #region Generate Return Value List and Necessary Tags

            // usedZones holds the raw ZoneId strings already seen. qString is a single builder,
            // reused for each link and cleared after each one so no parameters carry over.
            List<iCalRSS> returnVal = new List<iCalRSS>();
            StringBuilder qString = new StringBuilder();
            List<string> usedZones = new List<string>();
            
            int zgCount = 0;

            // Example: views with zones [5|1], [5|1], [8|2] give five links. Zone 5 gets a group
            // link and a calendar link, then one more calendar link, and zone 8 gets a group link
            // and a calendar link.
            foreach (CalendarView cv in ret)
            {
                //only interested in the group calendar if not already present
                if (!usedZones.Contains(cv.ZoneId))
                {
                    zgCount++;

                    usedZones.Add(cv.ZoneId);

                    // The group link carries no psid, so it names the whole zone rather than one
                    // preset calendar; its Desc comes from ZoneDesc.
                    qString.Append("sid=").Append(schoolId);
                    qString.Append("&vid=").Append(viewerId);
                    char[] trims = { '[', ']' };
                    // The zone id is trimmed of square brackets and cut at the first '|'. For
                    // example, '[12|3]' gives zid=12.
                    qString.Append("&zid=").Append(cv.ZoneId.Trim(trims).Split(new char[] { '|' })[0]);
                    qString.Append("&uid=").Append(cv.UserId);

                    //add this item to the returnVal list as a group calendar item separate from other calenars
                    returnVal.Add(new iCalRSS { CalId = cv.CalId, iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString()), Desc = cv.ZoneDesc, Grp = true });

                    //empty the query string value
                    qString.Length = 0;
                    //start building for the calendar item
                    qString.Append("sid=").Append(schoolId);
                    // The builder was cleared just above, so this calendar link starts fresh and
                    // adds psid from the view's PresetId. Its Desc is the view's Calendar text.
                    qString.Append("&vid=").Append(viewerId);
                    qString.Append("&zid=").Append(cv.ZoneId.Trim(trims).Split(new char[] { '|' })[0]);
                    qString.Append("&psid=").Append(cv.PresetId);
                    qString.Append("&uid=").Append(cv.UserId);

                    //add this item to the returnVal list as a calendar item where Grp = false
                    returnVal.Add(new iCalRSS { CalId = cv.CalId, iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString()), Desc = cv.Calendar, Grp = false });

                    //empty the query string value
                    qString.Length = 0;

                }
                else //just add this to the list as a individual calendar item
                {
                    char[] trims = { '[', ']' };

                    // These are the same calendar-link parameters as in the first branch. The
                    // builder is empty on entry because every branch clears it after use.
                    qString.Append("sid=").Append(schoolId);
                    qString.Append("&vid=").Append(viewerId);
                    qString.Append("&zid=").Append(cv.ZoneId.Trim(trims).Split(new char[] { '|' })[0]);
                    qString.Append("&psid=").Append(cv.PresetId);
                    qString.Append("&uid=").Append(cv.UserId);

                    returnVal.Add(new iCalRSS { CalId = cv.CalId, iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qString.ToString()), Desc = cv.Calendar, Grp = false });

                    //empty the query string value
                    qString.Length = 0;

                }
            }

            #endregion

            // Returns an empty list when the provider yields no views.
            return returnVal;

        }




        /// <summary>
        /// Get a list of calendars for the desktop client refreshiCal process.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<EventCategory> iCalRefreshEventCategoryList(int schoolId, int loggedInUserId, int? eventsGroupId)
        {
            // eventsGroupId may be null and is handed to the provider unchanged.
            System.Data.IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).iCalRefreshEventCategoryList(loggedInUserId,eventsGroupId);
            List<EventCategory> ret = cCBO.FillList<EventCategory>(reader);
            return ret;
        }

        /// <summary>
        /// Get a list of events for the desktop client refreshiCal process.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<Event> iCalRefreshEventList(int schoolId, int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate)
        {
            System.Data.IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).iCalRefreshEventList(loggedInUserId, eventsGroupId, stDate, endDate);
            List<Event> ret = cCBO.FillList<Event>(reader);
            return ret;
        }

        /// <summary>
        /// Get current school time zone information.  Result is expected to be blank in that we are not yet using the time zone information.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static string iCalGetSchoolTimeZone(int schoolId, int loggedInUserId)
        {
            string ret = null;
            using (IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).iCalGetSchoolTimeZone(loggedInUserId))
            {
                // Every row overwrites ret, so the first column of the last row wins; with no rows the
                // result stays null.
                while (reader.Read())
                {
                    ret = reader.GetString(0);
                }
            }
            return ret;
        }

        /// <summary>
        /// Document a refresh for the desktop client refreshiCal process.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public static void iCalRefreshAuditLogEntry(int schoolId, int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success)
        {
            ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).ICalRefreshAuditLogEntry(loggedInUserId, direction, eventsGroupId, feedStart, feedEnd, notes, success);
        }

        /// <summary>
        /// Save the calendar status for the desktop client refreshiCal process.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public static int iCalRefreshStatusSave(int schoolId, int loggedInUserId, int eventCategoryId, bool completed, string refreshStatus)
        {
            // Returns the provider's integer result unchanged.
            int ret = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).iCalRefreshStatusSave(loggedInUserId, eventCategoryId, completed, refreshStatus);
            return ret;
        }
        #endregion
    }
}
