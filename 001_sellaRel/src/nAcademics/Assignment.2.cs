/*
 * Represents one assignment whose properties are filled from database result columns named in
 * DALColumn attributes. The static methods look up the data provider for a school through
 * DbProviderFactory and cast it to IDbDataProviderForAssignment. They then either return the
 * provider's raw DataSet or turn its rows into Assignment lists with cCBO.FillList. The instance
 * methods AssignmentSave and ContentGet read the inherited school_id to find their provider, so
 * that value must be set on the object first; AssignmentGet sets it on every object it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex;
using sellaRel.nContent;
using quateBex.nDalInterfaces;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Marked serializable, so the backing fields below, including the content lists, are part of
    /// the serialized state; school_id and last_modify_user_id used further down are inherited from
    /// BaseObj.
    /// </summary>
    [Serializable()]
    public class Assignment : BaseObj, quateBex.nBusObjInterfaces.nAcademics.IAssignment
    {
        int _AssignmentID;
        int _AssignmentTypeID;
        string _AssignmnetType;
        string _Brief;
        string _Detail;
        int _SectionID;
        string _GroupName;
        DateTime _DateAssigned;
        TimeSpan _TimeAssigned;
        DateTime _DateDue;
        bool _PublishInd;
        bool _PublishOnAssignedInd;
        bool _IncGradeBook;
        string _AbbrDescription;
        decimal _MaxPoints;
        decimal _Factor;
        bool _ExtraCredit;
        bool _IncCumGrade;
        bool _PublishGrade;
        bool _HasGrades;
        string _SchoolYearLabel;
        bool _CurrentYear;
        DateTime _BeginDate;
        DateTime _EndDate;
        bool _DropBoxInd;
        int _DropBoxNumFiles;
        DateTime _DropBoxLateTime;
        bool _DropBoxSubmitted;
        string _GroupsXML;
        string _AssignmentDescription;
        int _AssignmentIndexID;
        bool _Major;

        private string _AssnUserName;

        /// <summary>
        /// Stays null until ContentGet runs or a caller assigns it; ContentGet replaces it with a
        /// new list on every call.
        /// </summary>
        private List<LinkItem> _Links;

        private List<DownloadItem> _Downloads;

        [DALColumn("assignment_id")]
        public int AssignmentID
        {
            get { return _AssignmentID; }
            set { _AssignmentID = value; }
        }

        [DALColumn("assignment_type_id")]
        public int AssignmentTypeID
        {
            get { return _AssignmentTypeID; }
            set { _AssignmentTypeID = value; }
        }

        [DALColumn("assignment_type")]
        public string AssignmnetType
        {
            get { return _AssignmnetType; }
            set { _AssignmnetType = value; }
        }

        /// <summary>
        /// Two column names are declared for Brief, so a result set that names the text column
        /// either way maps onto the same property.
        /// </summary>
        [DALColumn("brief")]
        [DALColumn("short_description")]
        public string Brief
        {
            get { return _Brief; }
            set { _Brief = value; }
        }

        public string Detail
        {
            get { return _Detail; }
            set { _Detail = value; }
        }

        /// <summary>
        /// SectionID is also mapped from a column named primary_key, so results keyed that way fill
        /// this same property.
        /// </summary>
        [DALColumn("section_id")]
        [DALColumn("primary_key")]
        public int SectionID
        {
            get { return _SectionID; }
            set { _SectionID = value; }
        }

        /// <summary>
        /// Both spellings of the group column are declared so either one maps here.
        /// </summary>
        [DALColumn("groupname")]
        [DALColumn("group_name")]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        [DALColumn("date_assigned")]
        public DateTime DateAssigned
        {
            get { return _DateAssigned; }
            set { _DateAssigned = value; }
        }

        /// <summary>
        /// Holds a time of day as a TimeSpan, read from a_time, separately from the DateAssigned
        /// date.
        /// </summary>
        [DALColumn("a_time")]
        public TimeSpan TimeAssigned
        {
            get { return _TimeAssigned; }
            set { _TimeAssigned = value; }
        }

        [DALColumn("date_due")]
        public DateTime DateDue
        {
            get { return _DateDue; }
            set { _DateDue = value; }
        }

        [DALColumn("publish_ind")]
        public bool PublishInd
        {
            get { return _PublishInd; }
            set { _PublishInd = value; }
        }

        [DALColumn("publish_on_assigned_ind")]
        public bool PublishOnAssignedInd
        {
            get { return _PublishOnAssignedInd; }
            set { _PublishOnAssignedInd = value; }
        }

        [DALColumn("inc_grade_book")]
        public bool IncGradeBook
        {
            get { return _IncGradeBook; }
            set { _IncGradeBook = value; }
        }

        [DALColumn("abbr_description")]
        public string AbbrDescription
        {
            get { return _AbbrDescription; }
            set { _AbbrDescription = value; }
        }

        [DALColumn("max_points")]
        public decimal MaxPoints
        {
            get { return _MaxPoints; }
            set { _MaxPoints = value; }
        }

        public decimal Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        [DALColumn("extra_credit")]
        public bool ExtraCredit
        {
            get { return _ExtraCredit; }
            set { _ExtraCredit = value; }
        }

        [DALColumn("inc_cum_grade")]
        public bool IncCumGrade
        {
            get { return _IncCumGrade; }
            set { _IncCumGrade = value; }
        }

        [DALColumn("publish_grade")]
        public bool PublishGrade
        {
            get { return _PublishGrade; }
            set { _PublishGrade = value; }
        }

        [DALColumn("has_grades")]
        public bool HasGrades
        {
            get { return _HasGrades; }
            set { _HasGrades = value; }
        }

        [DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get { return _SchoolYearLabel; }
            set { _SchoolYearLabel = value; }
        }

        [DALColumn("current_year")]
        public bool CurrentYear
        {
            get { return _CurrentYear; }
            set { _CurrentYear = value; }
        }

        [DALColumn("begin_date")]
        public DateTime BeginDate
        {
            get { return _BeginDate; }
            set { _BeginDate = value; }
        }

        [DALColumn("end_date")]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        [DALColumn("drop_box_ind")]
        public bool DropBoxInd
        {
            get { return _DropBoxInd; }
            set { _DropBoxInd = value; }
        }

        [DALColumn("drop_box_num_files")]
        public int DropBoxNumFiles
        {
            get { return _DropBoxNumFiles; }
            set { _DropBoxNumFiles = value; }
        }

        [DALColumn("drop_box_late_time")]
        public DateTime DropBoxLateTime
        {
            get { return _DropBoxLateTime; }
            set { _DropBoxLateTime = value; }
        }

        [DALColumn("drop_box_submitted")]
        public bool DropBoxSubmitted
        {
            get { return _DropBoxSubmitted; }
            set { _DropBoxSubmitted = value; }
        }


        public string GroupsXML
        {
            get { return _GroupsXML; }
            set { _GroupsXML = value; }
        }

        [DALColumn("assignment_description")]
        public string AssignmentDescription
        {
            get { return _AssignmentDescription; }
            set { _AssignmentDescription = value; }
        }

        [DALColumn("assignment_index_id")]
        public int AssignmentIndexID
        {
            get { return _AssignmentIndexID; }
            set { _AssignmentIndexID = value; }
        }

        [DALColumn("major")]
        public bool Major
        {
            get { return _Major; }
            set { _Major = value; }
        }

        [DALColumn("assn_user_name")]
        public string AssnUserName
        {
            get { return _AssnUserName; }
            set { _AssnUserName = value; }
        }

        public List<LinkItem> Links
        {
            get { return this._Links; }
            set { this._Links = value; }
        }

        public List<DownloadItem> Downloads
        {
            get { return this._Downloads; }
            set { this._Downloads = value; }
        }

        /// <summary>
        /// Forwards the assignment and group XML unchanged to the provider and returns whatever
        /// DataSet it produces; no parsing happens here.
        /// </summary>
        public static DataSet AssignmentBulkSave(Int32 schoolId, Int32 loggedInUserId, String assignmentXML, String groupsXML)
        {
            return ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentBulkSave(loggedInUserId, assignmentXML, groupsXML);
        }

        public static DataSet AssignmentSectionSearch(Int32 schoolId, Int32 sectionID, Int32 viewType)
        {
            return ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentSectionSearch(sectionID, viewType);
        }

        /// <summary>
        /// After mapping the rows, stamps each result with the school and assignment id passed in,
        /// so later calls such as ContentGet or AssignmentSave on those objects can resolve the
        /// provider. No rows gives an empty list.
        /// </summary>
        public static List<Assignment> AssignmentGet(int schoolID, int assignmentID)
        {
            cList<Assignment> assignments = cCBO.FillList<Assignment>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentGet(assignmentID));
            
            foreach (Assignment assignment in assignments)
            {
                assignment.school_id = schoolID;
                assignment.AssignmentID = assignmentID;
            }
                
            return assignments;
        }

        /// <summary>
        /// Builds a map from section id to a DateTime on today's date carrying that section's
        /// default time. For example, a row (12, 08:15:00) yields 12 → today at 08:15:00.
        /// </summary>
        public static Dictionary<int, DateTime> AssignmentDefaultTimeGet(int schoolID, int associationID, string schoolYearLabel, string sectionList)
        {
            Dictionary<int, DateTime> schedule = new Dictionary<int, DateTime>();

            // The reader is disposed by the using block once the loop ends; column 0 is read as
            // the section id and column 1 as the time.
            using (IDataReader data = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentDefaultTimeGet(schoolID, associationID, schoolYearLabel, 58, sectionList))
            while (data.Read())
            {
                // Rows without a section id are skipped because they could not be used as a key.
                if (!data.IsDBNull(0))
                {
                    int sectionId = data.GetInt32(0);

                    // Only the first row seen for a section counts; later rows for the same id are
                    // ignored rather than overwriting it or throwing on Add.
                    if (schedule.ContainsKey(sectionId) == false)
                    {
                        // Fallback when the time column is null: midnight of the current day.
                        DateTime time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                        if (!data.IsDBNull(1))
                        {
                            // The cast requires the provider to return a TimeSpan in column 1; any
                            // other type throws InvalidCastException.
                            TimeSpan timeSpan = (TimeSpan)data.GetValue(1);

                            // Only Hours, Minutes and Seconds are copied, so a span of 1.02:30:00
                            // becomes today at 02:30:00, and milliseconds are dropped.
                            time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                        }

                        schedule.Add(sectionId, time);
                    }
                }
            }

            return schedule;
        }

        /// <summary>
        /// Sends this whole object to the provider. school_id is nullable (see ContentGet), so the
        /// cast throws InvalidOperationException if it was never set.
        /// </summary>
        public void AssignmentSave()
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider((int)school_id)).AssignmentSave(this, (Int32)last_modify_user_id);
        }

        /// <summary>
        /// Unlike AssignmentGet, the returned objects are not given a school_id here, so callers
        /// must set it before using ContentGet or AssignmentSave on them.
        /// </summary>
        public static List<Assignment> DropBoxAssignmentsGet(int schoolID, int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int callingAssignmentID, int viewBy)
        {
            return cCBO.FillList<Assignment>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxAssignmentsGet(facultyUserID, schoolYearLabel, Current, sectionID, callingAssignmentID, viewBy));
        }

        /// <summary>
        /// All filters, including the nullable primary key and date range, are passed through
        /// unchanged to the provider.
        /// </summary>
        public static List<Assignment> AssignmentsGet(Int32 schoolId, Int32 userId, Int32? primaryKey, String includeGroups, Boolean showAllUserGroups, Int32 dateFilterType, DateTime? startDate, DateTime? endDate, Int32 loggedInUserId)
        {
            return cCBO.FillList<Assignment>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentsGet(userId, primaryKey, includeGroups, showAllUserGroups, dateFilterType, startDate, endDate, loggedInUserId));
        }

        public static List<Assignment> AssignmentsGetByPresetId(int schoolId, int presetId, int userId, Int32? primaryKey, string includeGroups, bool showAllUserGroups, Int32 viewBy, Int32 groupBy, DateTime? startDate, DateTime? endDate, String customFilter, String schoolYearlabel, Boolean currentEnrollmentOnly, int loggedInUserId)
        {
            // The provider returns several tables for a preset query.
            DataSet ds =  ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentsGetByPresetId(presetId, userId, primaryKey, includeGroups, showAllUserGroups, viewBy, groupBy, startDate, endDate, customFilter, schoolYearlabel, currentEnrollmentOnly, loggedInUserId);

            // Only the second table holds the assignment rows; the first is ignored, and a DataSet
            // with fewer than two tables throws IndexOutOfRangeException.
            return cCBO.FillList<Assignment>(ds.Tables[1].CreateDataReader());
        }

        /// <summary>
        /// Loads the assignment's links and downloadable files into Links and Downloads from one
        /// content query keyed by AssignmentID.
        /// </summary>
        public void ContentGet()
        {
            // The lists are reset before the school check, so without a school_id the caller gets
            // empty lists rather than null or stale content.
            _Links = new List<LinkItem>();
            _Downloads = new List<DownloadItem>();
            if (!this.school_id.HasValue) return;
            DataSet ds = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider((int)this.school_id)).AssignmentContentGet(AssignmentID);

            // Rows with content_enum 2 are web links and rows with 3 are downloads; rows with any
            // other value are left out of both lists.
            DataRow[] drs = ds.Tables[0].Select("content_enum = 2");

            foreach (DataRow dr in drs)
            {
                string url = cNull.CheckNull(dr["url"]);

                if (!url.StartsWith("http"))
                {
                    url = "http://" + url;
                }
                // Each item inherits this assignment's school_id so it can make its own provider
                // calls.
                _Links.Add(new LinkItem()
                {
                    ShortDescription = cNull.CheckNull(dr["short_description"]),
                    Description = cNull.CheckNull(dr["long_description"]),
                    Url = url,
                    school_id = this.school_id
                });
            }

            drs = ds.Tables[0].Select("content_enum = 3");

            foreach (DataRow dr in drs)
            {
                // For downloads the url column holds the file name, which is stored as read with
                // no prefix added.
                string fileName = cNull.CheckNull(dr["url"]);
                _Downloads.Add(new DownloadItem()
                {
                    ShortDescription = cNull.CheckNull(dr["short_description"]),
                    Description = cNull.CheckNull(dr["long_description"]),
                    FileName = fileName,
                    school_id = this.school_id
                });
            }
        }

    }
}
