using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex;
using sellaRel.nTools;

namespace sellaRel.niCalRSS
{
    public class iCalRSS : BaseObj, IBaseObj
    {
        #region Function to build the ical RSS links

        public string iCalLink { get; set; }
        public string Desc { get; set; }
        public bool Grp { get; set; }

        /// <summary>
        /// Our queryString will contain the following 'key' values such as ?id=24&f=12&ot=3
        /// 
        /// Key things to REMEMBER:
        /// ct	-	Needed to determine how to filter the content/query string.
        /// ot	-	Needed for sections, section assignments
        /// 
        /// sid		-	school donam id
        /// ct		-	content type (assignments, schedules, folders, lessons)
        /// ci		-	specific content id (ex. folder pk)
        /// ot		-	owner type (individual/team - section, class - course, school - school)
        /// oi		-	owner id (ex: section id, course id, school id)
        /// ae		-	association enum - part of owner type - used for doing either/or queries with section/assignments
        /// vId		-	viewer id (aka. login userId)
        /// uid		-	user id (aka. the content owner)
        /// 
        /// s		-	sectionId (used only from the course default page and top right dropdown)
        /// ml		-	member level enum (0 - bim isMember or owner, See MemberLevelEnum for values)
        /// </summary>
        /// <returns></returns>
        public static iCalRSS iCalScheduleGet(
            int schoolId,
            int viewerId,
            int userId,
            int personaId,
            int viewerPersonaId
            )
        {
            StringBuilder qs =
                new StringBuilder()
                .Append("sid=").Append(schoolId)
                .Append("&webapp=1")
                .Append("&ct=").Append(Convert.ToString((int)ContentEnum.SchedClassAssignment))
                .Append("&vid=").Append(viewerId)
                .Append("&uid=").Append(userId)
                .Append("&persona=").Append(personaId)
                .Append("&viewerPersonaId=").Append(viewerPersonaId)
                ;

            iCalRSS rss = new iCalRSS();
            rss.iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString());
            return rss;
        }

        public static iCalRSS iCalScheduleSectionGet(
            int schoolId,
            int viewerId,
            int sectionId,
            int viewerPersonaId
            )
        {
            StringBuilder qs =
                new StringBuilder()
                .Append("sid=").Append(schoolId)
                .Append("&webapp=1")
                .Append("&ct=").Append(Convert.ToString((int)ContentEnum.SchedClassAssignment))
                .Append("&vid=").Append(viewerId)                
                .Append("&s=").Append(sectionId)
                .Append("&viewerPersonaId=").Append(viewerPersonaId)
                ;

            iCalRSS rss = new iCalRSS();
            rss.iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString());
            return rss;
        }

        public static iCalRSS iCalAssignmentsGet(
            int schoolId,
            int viewerId,
            int userId,
            int personaId,
            int sectionId,
            string schoolYearLabel,
            DateTime sDate,
            DateTime eDate
            )
        {
            StringBuilder queryString =
                new StringBuilder()
                .Append("sid=").Append(schoolId)
                .Append("&ct=").Append(Convert.ToString((int)ContentEnum.SectionOrFolder))
                .Append("&ot=").Append(Convert.ToString((int)AssociationEnum.Section))
                .Append("&vid=").Append(viewerId)
                .Append("&uid=").Append(userId)
                .Append("&s=").Append(sectionId)
                .Append("&sy=").Append(schoolYearLabel)
                ;

            iCalRSS rss = new iCalRSS();
            rss.iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(queryString.ToString());
            return rss;
        }

        public static iCalRSS iCalTeamScheduleGet(
            int schoolId,
            int userId,
            int sectionId,
            string schoolYearLabel
            )
        {
            StringBuilder qs =
                new StringBuilder()
                .Append("sid=").Append(schoolId)
                .Append("&webapp=1")
                .Append("&ae=1")   //added for team schedules, scheduling calls for only teams/individual sections.  showEverythingNotRelatedToMe bit can bypass that
                .Append("&ct=").Append(Convert.ToString((int)ContentEnum.TeamScheduleGeneral)) //for team schedules
                .Append("&uid=").Append(userId.ToString())
                .Append("&ot=").Append(Convert.ToString((int)AssociationEnum.Team))
                .Append("&s=").Append(sectionId.ToString())
                .Append("&ml=-1")
                .Append("&sy=").Append(schoolYearLabel)
                ;

            iCalRSS rss = new iCalRSS();
            rss.iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString());
            return rss;
        }
        #endregion

        #region Manage ical context. Create links
        public static iCalRSS iCalAdmissionsGet(int schoolId, DateTime sDate, DateTime eDate)
        {
            StringBuilder queryString =
                new StringBuilder()
                .Append("sid=").Append(schoolId)
                .Append("&webapp=1")
                .Append("&ct=").Append(Convert.ToString((int)ContentEnum.Admissions))
                .Append("&sdate=").Append(sDate.ToShortDateString())
                .Append("&edate=").Append(eDate.ToShortDateString())
                ;
                
            iCalRSS rss = new iCalRSS();
            rss.iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(queryString.ToString());
            return rss;
        }

        public static List<iCalRSS> iCalMyCalendarsGet(int schoolId, int viewerId)
        {
            //some of this is irrelevant, but i had to use a pre-existing function so we could know what calendars are active
            IDataReader result;
            DateTime stDate = DateTime.Today.AddMonths(-3);
            DateTime endDate = DateTime.Today.AddMonths(12);
            result = DbProviderFactory.GetDbProvider(schoolId).CalendarViewListGet(
                viewerId,
                stDate,
                endDate,
                null, // weekMode
                null, // personaId
                null); // includeUserId

            List<sellaRel.nCalendar.CalendarView> calendarList = cCBO.FillList<sellaRel.nCalendar.CalendarView>(result);
            //loop through the list we got back, build a link for each calendar and add them all to a list that we send to the client side
            List<iCalRSS> returnList = new List<iCalRSS>();
            StringBuilder qs = new StringBuilder();
            List<string> zoneIdList = new List<string>();    //to inform us if it's a group cal or not.
            int calCount = 0;

            foreach (sellaRel.nCalendar.CalendarView view in calendarList)
            {
                if (!zoneIdList.Contains(view.ZoneId))    //if this is a group calendar
                {
                    calCount += 1;
                    zoneIdList.Add(view.ZoneId);

                    qs.Append("sid=").Append(schoolId).Append("&vid=").Append(viewerId).Append("&zid=").Append(view.ZoneId.Trim('[', ']').Split('|')[0]).Append("&uid=").Append(view.UserId);
                    returnList.Add(new iCalRSS() { iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString()), Desc = view.ZoneDesc, Grp = true }); //the zoneId contains more than the GroupId, so cut it before @"" in zoneId, there is a {} and the group id.
                    qs.Length = 0;

                    //do a second iteration that is group AND person filtered
                    qs.Append("sid=").Append(schoolId).Append("&vid=").Append(viewerId).Append("&zid=").Append(view.ZoneId.Trim('[', ']').Split('|')[0]).Append("&psid=").Append(view.PresetId).Append("&uid=").Append(view.UserId);
                    returnList.Add(new iCalRSS() { iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString()), Desc = view.Calendar, Grp = false }); //the zoneId contains more than the GroupId, so cut it before @"" in zoneId, there is a {} and the group id.
                    qs.Length = 0;                    
                }
                else
                {
                    qs.Append("sid=").Append(schoolId).Append("&vid=").Append(viewerId).Append("&zid=").Append(view.ZoneId.Trim('[', ']').Split('|')[0]).Append("&psid=").Append(view.PresetId).Append("&uid=").Append(view.UserId);
                    returnList.Add(new iCalRSS() { iCalLink = "/podium/feed/iCal.aspx?q=" + cEncryption.EncryptQueryString(qs.ToString()), Desc = view.Calendar, Grp = false }); //the zoneId contains more than the GroupId, so cut it before @"" in zoneId, there is a {} and the group id.
                    qs.Length = 0;
                }
            }

            return returnList;
        }
        #endregion
        #region iCal context
	   public static List<sellaRel.nContent.EventCategory> iCalRefreshEventCategoryList(int schoolId, int loggedInUserId, int? eventsGroupId)
        {
            IDataReader result;
            result = DbProviderFactory.GetDbProvider(schoolId).iCalRefreshEventCategoryList(loggedInUserId, eventsGroupId);

            List<sellaRel.nContent.EventCategory> returningList;

            returningList = cCBO.FillList<sellaRel.nContent.EventCategory>(result);

            return returningList;
        }

        public static List<sellaRel.nContent.Event> iCalRefreshEventList(int schoolId, int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate)
        {
            IDataReader result;
            result = DbProviderFactory.GetDbProvider(schoolId).iCalRefreshEventList(loggedInUserId, eventsGroupId, stDate, endDate);

            List<sellaRel.nContent.Event> returningList;

            returningList = cCBO.FillList<sellaRel.nContent.Event>(result);

            return returningList;
        }

        public static string iCalGetSchoolTimeZone(int schoolId, int loggedInUserId)
        {
			string zone = null;
            IDataReader result;
            result = DbProviderFactory.GetDbProvider(schoolId).iCalGetSchoolTimeZone(loggedInUserId);

            using (result)
            {
                while(result.Read())
                {
				    zone = result.GetString(0);
                }
            }

            return zone;
        }

        public static void iCalRefreshAuditLogEntry(int schoolId, int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success)
        {
            DbProviderFactory.GetDbProvider(schoolId).ICalRefreshAuditLogEntry(loggedInUserId, direction, eventsGroupId, feedStart, feedEnd, notes, success);
        }

        public static int iCalRefreshStatusSave(int schoolId, int loggedInUserId, int eventCategoryId, bool completed, string refreshStatus)
        {
            int wasCompleted = DbProviderFactory.GetDbProvider(schoolId).iCalRefreshStatusSave(loggedInUserId, eventCategoryId, completed, refreshStatus);

            return wasCompleted;
        }
        #endregion
    }
}
