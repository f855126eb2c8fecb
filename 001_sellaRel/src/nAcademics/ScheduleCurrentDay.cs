#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nBlExceptions;
using System.Web.Caching;


#endregion

namespace sellaRel.nAcademics
{
    /// <summary>
    /// The ScheduleCurrentDay class represents the BLL object to be used when
    /// dealing with a users schedule timeline. 
    /// This was originally created for the Next Thirty Days page on the PDA system,
    /// to give parents a overview of the days that are coming up.
    /// </summary>
    [DataContractAttribute(Namespace = "")]
    public class ScheduleCurrentDay : BaseObj
    {


        #region Private instance variables
        private DateTime _date;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _datestring;
        #endregion

        #region Public properties
        /// <summary>
        /// The day we are going to try to retrieve. This is invalid if it is in the past.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("today")]
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }        
        }

        [DataMemberAttribute]
        public string TodaysDate
        {
            get 
            { 
                if (_date == DateTime.MinValue)
                    return "";
                else
                    return _datestring = _date.ToLongDateString(); 
            }
            set
            {
                _datestring = value;
            }
        }

        /// <summary>
        /// The corresponding day label for this day. 
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("day_label")]
        public string DayLabel { get; set; }

        /// <summary>
        /// The level that the calendar applies to.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("school_level")]
        public string SchoolLevel { get; set; }

        /// <summary>
        /// The announcement, if any.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("announcement")]
        public string Announcement { get; set; }

        /// <summary>
        /// Which of the schedules (if more than one) should be displayed first
        /// -1 Way one prefered
        /// 0 No Preference
        /// 1 Way two prefered
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("schedule_view_preference")]
        public int ScheduleViewPreference { get; set; }


        #endregion

        /// <summary>
        /// get available current day in advance for the schedule of user
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="mydayDate"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<ScheduleCurrentDay> ScheduleCurrentDayAnnouncment(int schoolId, int userId, DateTime? mydayDate, int loggedInUserId)
        {
            IDbDataProviderForSchedule dp = DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = dp.ScheduleCurrentDayAnnouncment(userId, mydayDate, loggedInUserId);
            cList<ScheduleCurrentDay> sschedule = cCBO.FillList<ScheduleCurrentDay>(rdr) as cList<ScheduleCurrentDay>;
            return sschedule;
        }

        /// <summary>
        ///  get available current day in advance for the schedule of user for parent student
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="mydayDate"></param>
        /// <param name="viewerId"></param>
        /// <param name="viewerPersonaId"></param>
        /// <returns></returns>
        public static List<ScheduleCurrentDay> ScheduleCurrentDayAnnouncmentParentStudent(int schoolId, int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId)
        {
            if (viewerPersonaId == (int)ePersonas.Student)
            {
                if (userId != viewerId)
                    throw new cBLAuthorizationException("Invalid Access");
            }
            IDbDataProviderForSchedule dp = DbProviderFactory.GetDbProvider(schoolId);

            IDataReader rdr = dp.ScheduleCurrentDayAnnouncmentParentStudent(userId, mydayDate, viewerId, viewerPersonaId);
            cList<ScheduleCurrentDay> es = cCBO.FillList<ScheduleCurrentDay>(rdr) as cList<ScheduleCurrentDay>;

            return es;
        }

    }
}
