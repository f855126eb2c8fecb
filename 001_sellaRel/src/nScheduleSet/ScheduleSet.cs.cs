/*
 * Holds one schedule set's stored columns, mapped through DALColumn attributes, plus three nested
 * lists: weekday meeting patterns with their times, rotation weeks with days and block meetings,
 * and role access entries. Each list also has a property that turns it into an XML string for the
 * storage provider. Static methods list sets or load one set in full through the provider picked
 * by school id, and the full load rebuilds the nested lists from flat result tables. The create,
 * update and delete overrides hand the whole object to that provider, and the copy method sends
 * chosen sets as XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nDalInterfaces;

namespace sellaRel.nScheduleSet
{
    [DataContract]
    public class ScheduleSet : BaseObj, IScheduleSet
    {
        #region Properties

        [DALColumn("schedule_set_id")]
        [DataMember]
        public int ScheduleSetId { get; set; }

        private string _schedule_set_description;
        /// <summary>
        /// The setter runs every assigned value through StringUtility.ScrubText, so the field only
        /// holds scrubbed text.
        /// </summary>
        [DataMember]
        [DALColumn("schedule_set_description")]
        public string ScheduleSetDescription { get { return _schedule_set_description; } set { _schedule_set_description = StringUtility.ScrubText(value); } }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("offering_type")]
        public int OfferingType { get; set; }

        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }

        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }

        [DataMember]
        [DALColumn("effdate")]
        public DateTime Effdate { get; set; }

        [DataMember]
        [DALColumn("enddate")]
        public DateTime Enddate { get; set; }

        [DataMember]
        [DALColumn("start_day")]
        public int StartDay { get; set; }

        [DataMember]
        [DALColumn("start_week")]
        public int StartWeek { get; set; }

        [DataMember]
        [DALColumn("max_day")]
        public int MaxDay { get; set; }

        [DataMember]
        [DALColumn("max_week")]
        public int MaxWeek { get; set; }

        /// <summary>
        /// Flattens patterns into one meeting_time element per time under an MT root, so each
        /// element repeats its pattern's day flags and number. A day attribute is written only when
        /// true, so a missing one means false. For example, pattern 2 with Mon and Wed and two
        /// times gives two elements, each with mon="1", wed="1" and pattern_num="2" plus its own
        /// ordinal and times. A null MeetingList gives an empty string, and every pattern's
        /// MeetingTimeList must be non-null or SelectMany throws.
        /// </summary>
        public string MeetingTimeListXml
        {
            get
            {
                return MeetingList == null 
                    ? ""
                    : MeetingList
                        .SelectMany(r => r.MeetingTimeList, (Pattern, Meeting) => new { Pattern, Meeting })
                        .ToXml("MT", "meeting_time", (writer, item) =>
                        {
                            if (item.Pattern.Sun)  writer.WriteAttributeString("sun", "1");
                            if (item.Pattern.Mon)  writer.WriteAttributeString("mon", "1");
                            if (item.Pattern.Tue)  writer.WriteAttributeString("tue", "1");
                            if (item.Pattern.Wed)  writer.WriteAttributeString("wed", "1");
                            if (item.Pattern.Thu)  writer.WriteAttributeString("thu", "1");
                            if (item.Pattern.Fri)  writer.WriteAttributeString("fri", "1");
                            if (item.Pattern.Sat)  writer.WriteAttributeString("sat", "1");
                            
                            writer.WriteAttributeString("pattern_num", item.Pattern.PatternNum.ToString());
                            writer.WriteAttributeString("daily_ordinal", item.Meeting.DailyOrdinal.ToString()); 
                            // The "s" format writes the sortable ISO form yyyy-MM-ddTHH:mm:ss with
                            // no time zone.
                            writer.WriteAttributeString("begin_time", item.Meeting.BeginTime.ToString("s"));                              
                            writer.WriteAttributeString("end_time", item.Meeting.EndTime.ToString("s"));                          
                        }
                        );
            }
        }

        /// <summary>
        /// Has no DALColumn; ScheduleSetDetail fills it from result table 1.
        /// </summary>
        [DataMember]
        public List<ScheduleSetMettingPattern> MeetingList { get; set; }

        /// <summary>
        /// Writes one role element per entry under an access root, with date added only when
        /// PublishDate has a value; a null list gives an empty string.
        /// </summary>
        public string AccessListXml
        {
            get
            {
                return AccessList == null 
                    ? ""
                    : AccessList.ToXml("access", "role", (writer, item) =>
                        {
                            writer.WriteAttributeString("id", item.RoleId.ToString());
                            if (item.PublishDate != null)
                                writer.WriteAttributeString("date", item.PublishDate.Value.ToString("s"));
                        });
            }
        }

        [DataMember]
        public List<ScheduleSetAccess> AccessList { get; set; }
        
        /// <summary>
        /// Flattens week, day and meeting into cycle elements under a BS root, one per meeting.
        /// Meetings whose BlockId is null or not above zero are left out, so a day with ordinals 1
        /// to 3 holding blocks 5, null and 7 gives two elements.
        /// </summary>
        public string RotationListXml
        {
            get
            {
                return RotationList == null
                    ? ""
                    : RotationList
                        .SelectMany(r => r.WeekDayList, (Week, Day) => new { Week, Day })
                        .SelectMany(r => r.Day.RotaionDayMeetingList, (r, Meeting) => new { r.Week, r.Day, Meeting })
                        .Where(r=>(r.Meeting.BlockId ?? 0)>0)
                        .ToXml("BS", "cycle", (writer, item) =>
                        {

                            writer.WriteAttributeString("week_in_cycle", item.Week.WeekInCycle.ToString());
                            writer.WriteAttributeString("day_in_cycle", item.Day.DayInCycle.ToString());                            
                            writer.WriteAttributeString("day_label", item.Day.DayLabel);  
                            writer.WriteAttributeString("daily_ordinal", item.Meeting.DailyOrdinal.ToString());  
                            writer.WriteAttributeString("block_id", item.Meeting.BlockId.ToString());                        
                        }
                        ); 
            }
        }
        [DataMember]
        public List<ScheduleSetRotation> RotationList { get; set; }

        [DataMember]
        [DALColumn("defined_rotation_pattern")]
        public bool DefinedRotationPattern { get; set; }

        [DataMember]
        [DALColumn("meeting_time_created")]
        public bool MeetingTimeCreated { get; set; }

        [DataMember]
        [DALColumn("block_rotation_created")]
        public bool BlockRotationCreated { get; set; }

        [DataMember]
        [DALColumn("sun")]
        public bool Sun { get; set; }

        [DataMember]
        [DALColumn("mon")]
        public bool Mon { get; set; }

        [DataMember]
        [DALColumn("tue")]
        public bool Tue { get; set; }

        [DataMember]
        [DALColumn("wed")]
        public bool Wed { get; set; }

        [DataMember]
        [DALColumn("thu")]
        public bool Thu { get; set; }

        [DataMember]
        [DALColumn("fri")]
        public bool Fri { get; set; }

        [DataMember]
        [DALColumn("sat")]
        public bool Sat { get; set; }

        [DataMember]
        [DALColumn("sun_in_use")]
        public bool SunInUse { get; set; }

        [DataMember]
        [DALColumn("mon_in_use")]
        public bool MonInUse { get; set; }

        [DataMember]
        [DALColumn("tue_in_use")]
        public bool TueInUse { get; set; }

        [DataMember]
        [DALColumn("wed_in_use")]
        public bool WedInUse { get; set; }

        [DataMember]
        [DALColumn("thu_in_use")]
        public bool ThuInUse { get; set; }

        [DataMember]
        [DALColumn("fri_in_use")]
        public bool FriInUse { get; set; }

        [DataMember]
        [DALColumn("sat_in_use")]
        public bool SatInUse { get; set; }

        [DataMember]
        [DALColumn("block_group_id")]
        public int BlockGroupId { get; set; }

        [DataMember]
        [DALColumn("meeting_time_id")]
        public int MeetingTimeId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Maps the provider's rows for the given year, offering type and level into sets.
        /// </summary>
        public static List<ScheduleSet> ScheduleSetList(int schoolId, string schoolYearLabel, int offeringType, int levelNum)
        {
            var db = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<ScheduleSet>(db.ScheduleSetList(schoolYearLabel, offeringType, levelNum));
        }

        /// <summary>
        /// Sets ScheduleSetId to 0 before calling the same ScheduleSetSave that UpdateObject uses,
        /// so the provider receives 0 instead of any earlier id, then keeps the id it returns as
        /// the new key. school_id must have a value.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            ScheduleSetId = 0;
            ScheduleSetId = DbProviderFactory.GetDbProvider(school_id.Value)
               .ScheduleSetSave(loggedInUserId, this);
            return ScheduleSetId;
        }

        /// <summary>
        /// Sends the current id through ScheduleSetSave, ignores the provider's result and returns
        /// 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value)
                .ScheduleSetSave(loggedInUserId, this);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value)
                .ScheduleSetDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Expects a dataset with at least three tables: the set row, then flat pattern and time
        /// rows, then flat rotation rows. Returns null, with no lists built, when table 0 maps to
        /// no set.
        /// </summary>
        public static ScheduleSet ScheduleSetDetail(int schoolId, int scheduleSetId)
        {
            var db = DbProviderFactory.GetDbProvider(schoolId);
            using (var ds = db.ScheduleSetDetail(scheduleSetId))
            {
                var par = cCBO.FillType<ScheduleSet>(ds.Tables[0].CreateDataReader());
                if (par != null)
                {
                    // Table 1 holds one row per meeting time. Its rows are read once as patterns,
                    // keeping the first row for each PatternNum, and read again as times that are
                    // then matched back by PatternNum. Rows (1,1), (1,2), (2,1) as (pattern,
                    // ordinal) give two patterns, and pattern 1 gets two times. Each
                    // CreateDataReader call opens a new reader, which lets the same table be read
                    // again.
                    par.MeetingList = cCBO.FillList<ScheduleSetMettingPattern>(ds.Tables[1].CreateDataReader()).GroupBy(x => x.PatternNum).Select(x=>x.First()).ToList();
                    var time = cCBO.FillList<ScheduleSetMettingPattern.ScheduleSetMettingTime>(ds.Tables[1].CreateDataReader());
                    foreach (var pattern in par.MeetingList)
                         pattern.MeetingTimeList = new List<ScheduleSetMettingPattern.ScheduleSetMettingTime>(time.Where(x => x.PatternNum == pattern.PatternNum));

                    // Table 2 is read three times at three levels: weeks kept once per
                    // WeekInCycle, days matched to their week, and meetings matched to both week
                    // and day numbers.
                    par.RotationList = cCBO.FillList<ScheduleSetRotation>(ds.Tables[2].CreateDataReader()).GroupBy(x => x.WeekInCycle).Select(x => x.First()).ToList();
                    var day = cCBO.FillList<ScheduleSetRotation.ScheduleSetRotationDay>(ds.Tables[2].CreateDataReader()).GroupBy(x => new { x.WeekInCycle, x.DayInCycle }).Select(x => x.First()).ToList();
                    var meeting = cCBO.FillList<ScheduleSetRotation.ScheduleSetRotationDay.ScheduleSetRotationDayMeeting>(ds.Tables[2].CreateDataReader());
                    foreach (var week in par.RotationList)
                    {
                        week.WeekDayList = new List<ScheduleSetRotation.ScheduleSetRotationDay>(day.Where(x => x.WeekInCycle == week.WeekInCycle));
                        foreach (var d in week.WeekDayList)
                            d.RotaionDayMeetingList = new List<ScheduleSetRotation.ScheduleSetRotationDay.ScheduleSetRotationDayMeeting>(meeting.Where(x => x.WeekInCycle == d.WeekInCycle && x.DayInCycle == d.DayInCycle));
                    }
                }
                return par;
            }
        }

        /// <summary>
        /// Sends each chosen set's id and description as XML under a sets root, with
        /// schoolYearLabel as the target year. A null list sends an empty string, and an empty list
        /// sends an empty sets element.
        /// </summary>
        public static void ScheduleSetCopy(int schoolId, string schoolYearLabel, List<ScheduleSet> scheduleSetList, int masterUserId)
        {
            var XML = "";
            if (scheduleSetList != null)
            {
                XML = scheduleSetList.ToXml("sets", "set", (writer, item) =>
                {
                    writer.WriteAttributeString("id", item.ScheduleSetId.ToString());
                    writer.WriteAttributeString("dscrp", item.ScheduleSetDescription);
                });
            }
            DbProviderFactory.GetDbProvider(schoolId).ScheduleSetCopy(schoolYearLabel, XML, masterUserId);
        }
        #endregion
        
    }
}
