/*
 * Holds one schedule set as a data-contract business object: scalar columns, weekday flags, and
 * three child lists for meeting patterns, role access and rotation weeks. Before a create or
 * update, each child list is flattened into its own XML string property. The object is then handed
 * to the per-school database provider's ScheduleSetSave. ScheduleSetDetail does the reverse,
 * rebuilding the nested lists from a three-table DataSet by grouping flat rows. ScheduleSetList
 * and ScheduleSetCopy are static entry points that go straight to the provider chosen by school
 * id.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nDalInterfaces;
using sellaRel;

namespace sellaRel.nScheduleSet
{
    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, so the three *ListXml
    /// string properties are not part of the contract while their list counterparts are.
    /// </summary>
    [DataContract]
    public class ScheduleSet : BaseObj, IScheduleSet
    {
        int mScheduleSetId;
        string mScheduleSetDescription;
        string mShortDescription;
        int mOfferingType;
        string mSchoolYearLabel;
        int mLevelNum;
        /// <summary>
        /// Backs the Enddate property, which maps to the "enddate" column.
        /// </summary>
        DateTime mEffdate;
        DateTime mEffenddate;
        int mStartDay;
        int mStartWeek;
        int mMaxDay;
        int mMaxWeek;
        /// <summary>
        /// Filled only by GenerateMeetingXml from mMeetingList; like the other two *ListXml fields,
        /// it has no column mapping.
        /// </summary>
        string mMeetingTimeListXml;
        List<ScheduleSetMettingPattern> mMeetingList;
        string mAccessListXml;
        List<ScheduleSetAccess> mAccessList;
        string mRotationListXml;
        List<ScheduleSetRotation> mRotationList;
        bool mDefinedRotationPattern;
        bool mMeetingTimeCreated;
        bool mBlockRotationCreated;
        /// <summary>
        /// One flag per weekday, each bound to the column of the same name.
        /// </summary>
        bool mSun;
        bool mMon;
        bool mTue;
        bool mWed;
        bool mThu;
        bool mFri;
        bool mSat;
        /// <summary>
        /// A second set of weekday flags, each bound to its own "_in_use" column and kept separate
        /// from the plain day flags above.
        /// </summary>
        bool mSunInUse;
        bool mMonInUse;
        bool mTueInUse;
        bool mWedInUse;
        bool mThuInUse;
        bool mFriInUse;
        bool mSatInUse;
        int mBlockGroupId;
        int mMeetingTimeId;

        [DataMember()]
        [DALColumn("schedule_set_id")]
        public int ScheduleSetId
        {
            get { return mScheduleSetId; }
            set { mScheduleSetId = value; }
        }

        [DataMember()]
        [DALColumn("schedule_set_description")]
        public string ScheduleSetDescription
        {
            get { return mScheduleSetDescription; }
            set { mScheduleSetDescription = value; }
        }

        [DataMember()]
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get { return mShortDescription; }
            set { mShortDescription = value; }
        }

        [DataMember()]
        [DALColumn("offering_type")]
        public int OfferingType
        {
            get { return mOfferingType; }
            set { mOfferingType = value; }
        }

        [DataMember()]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get { return mSchoolYearLabel; }
            set { mSchoolYearLabel = value; }
        }

        [DataMember()]
        [DALColumn("level_num")]
        public int LevelNum
        {
            get { return mLevelNum; }
            set { mLevelNum = value; }
        }

        [DataMember()]
        [DALColumn("effdate")]
        public DateTime Effdate
        {
            get { return mEffdate; }
            set { mEffdate = value; }
        }

        /// <summary>
        /// The property name, the column name and the backing field name differ; the column mapping
        /// comes from the attribute, not from the field name.
        /// </summary>
        [DataMember()]
        [DALColumn("enddate")]
        public DateTime Enddate
        {
            get { return mEffenddate; }
            set { mEffenddate = value; }
        }

        [DataMember()]
        [DALColumn("start_day")]
        public int StartDay
        {
            get { return mStartDay; }
            set { mStartDay = value; }
        }

        [DataMember()]
        [DALColumn("start_week")]
        public int StartWeek
        {
            get { return mStartWeek; }
            set { mStartWeek = value; }
        }

        [DataMember()]
        [DALColumn("max_day")]
        public int MaxDay
        {
            get { return mMaxDay; }
            set { mMaxDay = value; }
        }

        [DataMember()]
        [DALColumn("max_week")]
        public int MaxWeek
        {
            get { return mMaxWeek; }
            set { mMaxWeek = value; }
        }

        /// <summary>
        /// Holds whatever GenerateMeetingXml last produced; setting MeetingList alone does not
        /// refresh it.
        /// </summary>
        public string MeetingTimeListXml
        {
            get { return mMeetingTimeListXml; }
            set { mMeetingTimeListXml = value; }
        }

        /// <summary>
        /// May be null; the XML generators treat a null list as "write nothing" and store an empty
        /// string.
        /// </summary>
        [DataMember()]
        public List<ScheduleSetMettingPattern> MeetingList
        {
            get { return mMeetingList; }
            set { mMeetingList = value; }
        }

        public string AccessListXml
        {
            get { return mAccessListXml; }
            set { mAccessListXml = value; }
        }

        [DataMember()]
        public List<ScheduleSetAccess> AccessList
        {
            get { return mAccessList; }
            set { mAccessList = value; }
        }

        public string RotationListXml
        {
            get { return mRotationListXml; }
            set { mRotationListXml = value; }
        }

        [DataMember()]
        public List<ScheduleSetRotation> RotationList
        {
            get { return mRotationList; }
            set { mRotationList = value; }
        }

        [DataMember()]
        [DALColumn("defined_rotation_pattern")]
        public bool DefinedRotationPattern
        {
            get { return mDefinedRotationPattern; }
            set { mDefinedRotationPattern = value; }
        }

        [DataMember()]
        [DALColumn("meeting_time_created")]
        public bool MeetingTimeCreated
        {
            get { return mMeetingTimeCreated; }
            set { mMeetingTimeCreated = value; }
        }

        [DataMember()]
        [DALColumn("block_rotation_created")]
        public bool BlockRotationCreated
        {
            get { return mBlockRotationCreated; }
            set { mBlockRotationCreated = value; }
        }

        [DataMember()]
        [DALColumn("sun")]
        public bool Sun
        {
            get { return mSun; }
            set { mSun = value; }
        }

        [DataMember()]
        [DALColumn("mon")]
        public bool Mon
        {
            get { return mMon; }
            set { mMon = value; }
        }

        [DataMember()]
        [DALColumn("tue")]
        public bool Tue
        {
            get { return mTue; }
            set { mTue = value; }
        }

        [DataMember()]
        [DALColumn("wed")]
        public bool Wed
        {
            get { return mWed; }
            set { mWed = value; }
        }

        [DataMember()]
        [DALColumn("thu")]
        public bool Thu
        {
            get { return mThu; }
            set { mThu = value; }
        }

        [DataMember()]
        [DALColumn("fri")]
        public bool Fri
        {
            get { return mFri; }
            set { mFri = value; }
        }

        [DataMember()]
        [DALColumn("sat")]
        public bool Sat
        {
            get { return mSat; }
            set { mSat = value; }
        }

        [DataMember()]
        [DALColumn("sun_in_use")]
        public bool SunInUse
        {
            get { return mSunInUse; }
            set { mSunInUse = value; }
        }

        [DataMember()]
        [DALColumn("mon_in_use")]
        public bool MonInUse
        {
            get { return mMonInUse; }
            set { mMonInUse = value; }
        }

        [DataMember()]
        [DALColumn("tue_in_use")]
        public bool TueInUse
        {
            get { return mTueInUse; }
            set { mTueInUse = value; }
        }

        [DataMember()]
        [DALColumn("wed_in_use")]
        public bool WedInUse
        {
            get { return mWedInUse; }
            set { mWedInUse = value; }
        }

        [DataMember()]
        [DALColumn("thu_in_use")]
        public bool ThuInUse
        {
            get { return mThuInUse; }
            set { mThuInUse = value; }
        }

        [DataMember()]
        [DALColumn("fri_in_use")]
        public bool FriInUse
        {
            get { return mFriInUse; }
            set { mFriInUse = value; }
        }

        [DataMember()]
        [DALColumn("sat_in_use")]
        public bool SatInUse
        {
            get { return mSatInUse; }
            set { mSatInUse = value; }
        }

        [DataMember()]
        [DALColumn("block_group_id")]
        public int BlockGroupId
        {
            get { return mBlockGroupId; }
            set { mBlockGroupId = value; }
        }

        [DataMember()]
        [DALColumn("meeting_time_id")]
        public int MeetingTimeId
        {
            get { return mMeetingTimeId; }
            set { mMeetingTimeId = value; }
        }

        /// <summary>
        /// Serializes AccessList as &lt;access&gt;&lt;role id=".." date=".."/&gt;...&lt;/access&gt;
        /// into AccessListXml. A null list gives an empty string, while an empty list still gives
        /// an empty access element.
        /// </summary>
        public void GenerateAccessXml()
        {
            StringBuilder sb = new StringBuilder();
            if (AccessList != null)
            {
                XmlWriterSettings xmlWriterSettingsEntry = new XmlWriterSettings();
                // With CheckCharacters on, characters that are invalid in XML cause the writer to
                // throw instead of producing bad output.
                xmlWriterSettingsEntry.CheckCharacters = true;
                xmlWriterSettingsEntry.CloseOutput = true;
                // With the declaration omitted, WriteStartDocument below adds no text, so the
                // string begins directly with the root element.
                xmlWriterSettingsEntry.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettingsEntry);

                writer.WriteStartDocument();
                writer.WriteStartElement("access");
                foreach (ScheduleSetAccess access in AccessList)
                {
                    writer.WriteStartElement("role");
                    writer.WriteAttributeString("id", access.RoleId.ToString());
                    // DateTime.ToString() without a format follows the current thread culture, so
                    // the text stored for the date depends on the server's culture settings.
                    writer.WriteAttributeString("date", access.PublishDate.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Close flushes the writer into the StringBuilder; reading sb before this could
                // return incomplete XML.
                writer.Close();
            }
            // Runs even when the list is null, so any XML left from an earlier call is overwritten
            // with an empty string.
            AccessListXml = sb.ToString();
        }

        /// <summary>
        /// Writes one meeting_time element per pair of pattern and meeting time under an MT root,
        /// repeating the pattern's seven day flags and PatternNum on every element. For example,
        /// pattern 2 with two times yields two elements, both with pattern_num="2" and with
        /// daily_ordinal 1 and 2. A pattern with an empty MeetingTimeList contributes nothing.
        /// </summary>
        public void GenerateMeetingXml()
        {
            StringBuilder sb = new StringBuilder();
            if (MeetingList != null)
            {
                XmlWriterSettings xmlWriterSettingsEntry = new XmlWriterSettings();
                xmlWriterSettingsEntry.CheckCharacters = true;
                xmlWriterSettingsEntry.CloseOutput = true;
                xmlWriterSettingsEntry.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettingsEntry);

                writer.WriteStartDocument();
                writer.WriteStartElement("MT");
                foreach (ScheduleSetMettingPattern pattern in MeetingList)
                {
                    // Each pattern's MeetingTimeList must be non-null here; ScheduleSetDetail
                    // always assigns one.
                    foreach (ScheduleSetMettingPattern.ScheduleSetMettingTime mettingTime in pattern.MeetingTimeList)
                    {
                        writer.WriteStartElement("meeting_time");
                        // bool.ToString() yields "True" or "False", so the day attributes carry
                        // those words rather than 1 or 0.
                        writer.WriteAttributeString("sun", pattern.Sun.ToString());
                        writer.WriteAttributeString("mon", pattern.Mon.ToString());
                        writer.WriteAttributeString("tue", pattern.Tue.ToString());
                        writer.WriteAttributeString("wed", pattern.Wed.ToString());
                        writer.WriteAttributeString("thu", pattern.Thu.ToString());
                        writer.WriteAttributeString("fri", pattern.Fri.ToString());
                        writer.WriteAttributeString("sat", pattern.Sat.ToString());
                        writer.WriteAttributeString("pattern_num", pattern.PatternNum.ToString());
                        writer.WriteAttributeString("daily_ordinal", mettingTime.DailyOrdinal.ToString());
                        // ToLongTimeString uses the current culture's long time pattern, so the
                        // stored text follows the server culture.
                        writer.WriteAttributeString("begin_time", mettingTime.BeginTime.ToLongTimeString());
                        writer.WriteAttributeString("end_time", mettingTime.EndTime.ToLongTimeString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            MeetingTimeListXml = sb.ToString();
        }

        /// <summary>
        /// Flattens the three-level rotation tree (week, then day, then meeting) into cycle
        /// elements under a BS root. Each element carries its week and day position, the day label,
        /// the daily ordinal and the block id. For example, week 1, day 3, with meetings holding
        /// block ids 0 and 7, produces a single element, the one for block 7.
        /// </summary>
        public void GenerateRotationXml()
        {
            StringBuilder sb = new StringBuilder();
            if (RotationList != null)
            {
                XmlWriterSettings xmlWriterSettingsEntry = new XmlWriterSettings();
                xmlWriterSettingsEntry.CheckCharacters = true;
                xmlWriterSettingsEntry.CloseOutput = true;
                xmlWriterSettingsEntry.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettingsEntry);

                writer.WriteStartDocument();
                writer.WriteStartElement("BS");
                foreach (ScheduleSetRotation rotation in RotationList)
                {
                    foreach (ScheduleSetRotation.ScheduleSetRotationDay day in rotation.WeekDayList)
                    {
                        foreach (ScheduleSetRotation.ScheduleSetRotationDay.ScheduleSetRotationDayMeeting meeting in day.RotaionDayMeetingList)
                        {
                            // Meetings with a BlockId of zero or less are absent from
                            // RotationListXml, so they are not part of what gets saved.
                            if (meeting.BlockId > 0)
                            { // added check as data is not correct
                                writer.WriteStartElement("cycle");
                                writer.WriteAttributeString("week_in_cycle", rotation.WeekInCycle.ToString());
                                writer.WriteAttributeString("day_in_cycle", day.DayInCycle.ToString());
                                writer.WriteAttributeString("day_label", day.DayLabel);
                                writer.WriteAttributeString("daily_ordinal", meeting.DailyOrdinal.ToString());
                                writer.WriteAttributeString("block_id", meeting.BlockId.ToString());
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            RotationListXml = sb.ToString();
        }

        /// <summary>
        /// Picks the provider for the given school and maps each returned row to a ScheduleSet. The
        /// child lists are assembled only by ScheduleSetDetail.
        /// </summary>
        public static List<ScheduleSet> ScheduleSetList(int schoolId, string schoolYearLabel, int offeringType, int levelNum)
        {
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).ScheduleSetList(schoolYearLabel, offeringType, levelNum);
            return cCBO.FillList<ScheduleSet>(dataReader);
        }

        /// <summary>
        /// Clears ScheduleSetId to 0 so that the shared ScheduleSetSave call receives a new record
        /// rather than an existing one. Apart from that step and the log text, it matches
        /// UpdateObject. It returns 0 whatever the outcome.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            ScheduleSetId = 0;
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ScheduleSetEdit.CreateObject", clEnum.cEnum.ActionType.CallBL);
            // All three XML strings are rebuilt before the save, so the provider sees XML matching
            // the current lists rather than stale text.
            GenerateAccessXml();
            GenerateMeetingXml();
            GenerateRotationXml();
            DbProviderFactory.GetDbProvider(school_id.Value).ScheduleSetSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Keeps the existing ScheduleSetId and follows the same regenerate-then-save order as
        /// CreateObject. It always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ScheduleSetEdit.UpdateObject", clEnum.cEnum.ActionType.CallBL);
            GenerateAccessXml();
            GenerateMeetingXml();
            GenerateRotationXml();
            DbProviderFactory.GetDbProvider(school_id.Value).ScheduleSetSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Does not rebuild the XML strings; the object is passed to ScheduleSetDelete as it
        /// stands. It always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ScheduleSetEdit.DeleteObject", clEnum.cEnum.ActionType.CallBL);
            DbProviderFactory.GetDbProvider(school_id.Value).ScheduleSetDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Expects the provider's DataSet to hold at least three tables. Table 0 is the header row,
        /// table 1 holds flat meeting-time rows and table 2 holds flat rotation rows. Tables 1 and
        /// 2 are each read more than once, as different types, and then regrouped into the nested
        /// lists.
        /// </summary>
        public static ScheduleSet ScheduleSetDetail(int schoolId, int scheduleSetId)
        {
            ScheduleSet scheduleSet;
            // The using block disposes the DataSet on exit. Every LINQ query inside ends in
            // ToList, so the rows are fully read before disposal.
            using (DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).ScheduleSetDetail(scheduleSetId))
            {
                scheduleSet = cCBO.FillType<ScheduleSet>(dataSet.Tables[0].CreateDataReader());
                // Distinct patterns are taken from table 1 by keeping the first row of each
                // PatternNum, with GroupBy preserving first-seen order. For example, rows (pattern
                // 1, ordinal 1), (1, 2) and (2, 1) give patterns [1, 2], each using the day flags
                // from its first row.
                scheduleSet.MeetingList = cCBO.FillList<ScheduleSetMettingPattern>(dataSet.Tables[1].CreateDataReader()).GroupBy(x => x.PatternNum).Select(x => x.First()).ToList();
                List<ScheduleSetMettingPattern.ScheduleSetMettingTime> mettingTimeList =
                    cCBO.FillList<ScheduleSetMettingPattern.ScheduleSetMettingTime>(dataSet.Tables[1].CreateDataReader());
                foreach (ScheduleSetMettingPattern pattern in scheduleSet.MeetingList)
                {
                    pattern.MeetingTimeList = mettingTimeList.Where(x => x.PatternNum == pattern.PatternNum).ToList();
                }
                // Rotation weeks are table 2 rows reduced to one per WeekInCycle, keeping the
                // first row of each.
                scheduleSet.RotationList = cCBO.FillList<ScheduleSetRotation>(dataSet.Tables[2].CreateDataReader()).GroupBy(x => x.WeekInCycle).Select(x => x.First()).ToList();
                List<ScheduleSetRotation.ScheduleSetRotationDay> weekDayList =
                    cCBO.FillList<ScheduleSetRotation.ScheduleSetRotationDay>(dataSet.Tables[2].CreateDataReader()).GroupBy(x => new { x.WeekInCycle, x.DayInCycle }).Select(x => x.First()).ToList();
                List<ScheduleSetRotation.ScheduleSetRotationDay.ScheduleSetRotationDayMeeting> mettingList =
                    cCBO.FillList<ScheduleSetRotation.ScheduleSetRotationDay.ScheduleSetRotationDayMeeting>(dataSet.Tables[2].CreateDataReader());
                foreach (ScheduleSetRotation week in scheduleSet.RotationList)
                {
                    week.WeekDayList = weekDayList.Where(x => x.WeekInCycle == week.WeekInCycle).ToList();
                    foreach (ScheduleSetRotation.ScheduleSetRotationDay day in week.WeekDayList)
                    {
                        // The filter matches on both week and day because DayInCycle values can
                        // repeat across weeks.
                        day.RotaionDayMeetingList = mettingList.Where(x => x.WeekInCycle == day.WeekInCycle && x.DayInCycle == day.DayInCycle).ToList();
                    }
                }
            }
            return scheduleSet;
        }

        /// <summary>
        /// Builds &lt;sets&gt;&lt;set id=".." dscrp=".."/&gt;...&lt;/sets&gt; from the given sets
        /// and passes it, with the school year label and user id, to the provider's
        /// ScheduleSetCopy.
        /// </summary>
        public static void ScheduleSetCopy(int schoolId, string schoolYearLabel, List<ScheduleSet> scheduleSetList, int masterUserId)
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.CheckCharacters = true;
            xmlWriterSettings.CloseOutput = true;
            xmlWriterSettings.OmitXmlDeclaration = true;

            // Starts empty, so a null scheduleSetList still leads to a provider call, this time
            // with an empty string.
            StringBuilder xml = new StringBuilder(string.Empty);

            if (scheduleSetList != null)
            {
                XmlWriter writer = XmlWriter.Create(xml, xmlWriterSettings);
                writer.WriteStartElement("sets");
                foreach (ScheduleSet scheduleSet in scheduleSetList)
                {
                    writer.WriteStartElement("set");
                    writer.WriteAttributeString("id", scheduleSet.ScheduleSetId.ToString());
                    // ScheduleSetDescription must be non-null for every set, since ToString is
                    // called on it directly.
                    writer.WriteAttributeString("dscrp", scheduleSet.ScheduleSetDescription.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Close flushes the writer into xml before it is read below. No WriteStartDocument
                // call is made here; sets is written as the root directly.
                writer.Close();
            }

            DbProviderFactory.GetDbProvider(schoolId).ScheduleSetCopy(schoolYearLabel, xml.ToString(), masterUserId);
        }
    }
}
