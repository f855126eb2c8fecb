/*
 * Describes one student's attendance for a class meeting, with schedule, student, course, teacher
 * and excuse details, and loads lists of these rows from the school's database provider. Most
 * properties are tagged with the result column they are filled from, and all are exposed for
 * data-contract serialization. The first AttendanceGet packs the requested sections into an XML
 * string and runs the attendance query with it. It then attaches the school id and the school's
 * excuse list to every returned row. The other two retrievers pass their arguments straight to the
 * provider and map the reader rows without further changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;
using sellaRel.ListManager;
using sellaRel.clHelpers;
using clEnum;

namespace sellaRel.nAttendance
{
	/// <summary>
	/// An empty namespace keeps the serialized elements free of a contract namespace.
	/// </summary>
	[DataContract(Namespace="")]
	public class AttendanceView : BaseObj
	{
        #region Fields

        /// <summary>
        /// Backing fields for the column-mapped properties below; each property only reads and
        /// writes its own field, so setting one has no side effects.
        /// </summary>
        private DateTime StartTime_Renamed;
        private DateTime EndTime_Renamed;
        private DateTime CalendarDate_Renamed;
        private int StudentUserId_Renamed;
        private string Lastname_Renamed;
        private string Firstname_Renamed;
        private string Nickname_Renamed;
        private string GradYear_Renamed;
        private string Grade_Renamed;
        private int ExcuseTypeId_Renamed;
        private string ExcuseDescription_Renamed;
        private string ExcuseComment_Renamed;
        private bool AbsenceRecordExists_Renamed;
        private bool DidNotMeet_Renamed;
        private int BlockId_Renamed;
        private string Attendance_Renamed;
        private string CourseTitle_Renamed;
        private string SectionIdentifier_Renamed;
        private string FacultyFirstname_Renamed;
        private string FacultyLastname_Renamed;
        private bool Dropped_Renamed;
        private bool ChangedSections_Renamed;
        /// <summary>
        /// IsMgr is held as an int rather than a bool.
        /// </summary>
        private int IsMgr_Renamed;
        private string Absence_Renamed;
        /// <summary>
        /// CreatedDate is kept as text, unlike the DateTime fields, so no date parsing or
        /// formatting is applied to it here.
        /// </summary>
        private string CreatedDate_Renamed;
        private string BlockName_Renamed;
        private bool Head_Renamed;
        private string ThumbFilename_Renamed;
        private string StudentName_Renamed;
        /// <summary>
        /// ExcuseList has no column mapping; only the section-based AttendanceGet fills it, and it
        /// uses one list for every row.
        /// </summary>
        private List<AttendanceExcuse> ExcuseList_Renamed;
        private bool TeacherCanEdit_Renamed;
        private bool Cancelled_Renamed;
        private DateTime AttendanceDate_Renamed;
        private bool AttendanceTaken_Renamed;
        /// <summary>
        /// Nullable, so a row can carry no value at all, distinct from an explicit false.
        /// </summary>
        private bool? AllowEdit_Renamed;

        #endregion

        #region Properties

        [DALColumn("start_time"), DataMember]
        public DateTime StartTime
        {
            get { return StartTime_Renamed; }
            set { StartTime_Renamed = value; }
        }

        [DALColumn("end_time"), DataMember]
        public DateTime EndTime
        {
            get { return EndTime_Renamed; }
            set { EndTime_Renamed = value; }
        }

        [DALColumn("calendar_date"), DataMember]
        public DateTime CalendarDate
        {
            get { return CalendarDate_Renamed; }
            set { CalendarDate_Renamed = value; }
        }

        [DALColumn("student_user_id"), DataMember]
        public int StudentUserId
        {
            get { return StudentUserId_Renamed; }
            set { StudentUserId_Renamed = value; }
        }

        [DALColumn("lastname"), DataMember]
        public string Lastname
        {
            get { return Lastname_Renamed; }
            set { Lastname_Renamed = value; }
        }

        [DALColumn("firstname"), DataMember]
        public string Firstname
        {
            get { return Firstname_Renamed; }
            set { Firstname_Renamed = value; }
        }

        [DALColumn("nickname"), DataMember]
        public string Nickname
        {
            get { return Nickname_Renamed; }
            set { Nickname_Renamed = value; }
        }

        [DALColumn("grad_year"), DataMember]
        public string GradYear
        {
            get { return GradYear_Renamed; }
            set { GradYear_Renamed = value; }
        }
        [DALColumn("grade"), DataMember]
        public string Grade
        {
            get { return Grade_Renamed; }
            set { Grade_Renamed = value; }
        }

        [DALColumn("excuse_type_id"), DataMember]
        public int ExcuseTypeId
        {
            get { return ExcuseTypeId_Renamed; }
            set { ExcuseTypeId_Renamed = value; }
        }

        [DALColumn("excuse_description"), DataMember]
        public string ExcuseDescription
        {
            get { return ExcuseDescription_Renamed; }
            set { ExcuseDescription_Renamed = value; }
        }
        [DALColumn("excuse_comment"), DataMember]
        public string ExcuseComment
        {
            get { return ExcuseComment_Renamed; }
            set { ExcuseComment_Renamed = value; }
        }

        [DALColumn("ac_absence_record_exists"), DataMember]
        public bool AbsenceRecordExists
        {
            get { return AbsenceRecordExists_Renamed; }
            set { AbsenceRecordExists_Renamed = value; }
        }

        [DALColumn("did_not_meet"), DataMember]
        public bool DidNotMeet
        {
            get { return DidNotMeet_Renamed; }
            set { DidNotMeet_Renamed = value; }
        }

        /// <summary>
        /// Two column names, section_id and calendar_section_id, are listed for this one property;
        /// the section-based AttendanceGet also reads it to write each section's id attribute.
        /// </summary>
        [DALColumn("section_id"), DALColumn("calendar_section_id"), DataMember]
        public int SectionId { get; set; }

        [DALColumn("block_id"), DataMember]
        public int BlockId
        {
            get { return BlockId_Renamed; }
            set { BlockId_Renamed = value; }
        }

        [DALColumn("attendance"), DataMember]
        public string Attendance
        {
            get { return Attendance_Renamed; }
            set { Attendance_Renamed = value; }
        }

        [DALColumn("course_title"), DataMember]
        public string CourseTitle
        {
            get { return CourseTitle_Renamed; }
            set { CourseTitle_Renamed = value; }
        }

        [DALColumn("section_identifier"), DataMember]
        public string SectionIdentifier
        {
            get { return SectionIdentifier_Renamed; }
            set { SectionIdentifier_Renamed = value; }
        }

        [DALColumn("faculty_firstname"), DataMember]
        public string FacultyFirstname
        {
            get { return FacultyFirstname_Renamed; }
            set { FacultyFirstname_Renamed = value; }
        }

        [DALColumn("faculty_lastname"), DataMember]
        public string FacultyLastname
        {
            get { return FacultyLastname_Renamed; }
            set { FacultyLastname_Renamed = value; }
        }

        [DALColumn("dropped"), DataMember]
        public bool Dropped
        {
            get { return Dropped_Renamed; }
            set { Dropped_Renamed = value; }
        }

        [DALColumn("changed_sections"), DataMember]
        public bool ChangedSections
        {
            get { return ChangedSections_Renamed; }
            set { ChangedSections_Renamed = value; }
        }

        [DALColumn("isMgr"), DataMember]
        public int IsMgr
        {
            get { return IsMgr_Renamed; }
            set { IsMgr_Renamed = value; }
        }

        [DALColumn("absence"), DataMember]
        public string Absence
        {
            get { return Absence_Renamed; }
            set { Absence_Renamed = value; }
        }

        [DALColumn("created_date"), DataMember]
        public string CreatedDate
        {
            get { return CreatedDate_Renamed; }
            set { CreatedDate_Renamed = value; }
        }

        [DALColumn("block_name"), DataMember]
        public string BlockName
        {
            get { return BlockName_Renamed; }
            set { BlockName_Renamed = value; }
        }

        [DALColumn("head"), DataMember]
        public bool Head
        {
            get { return Head_Renamed; }
            set { Head_Renamed = value; }
        }

        [DALColumn("thumb_filename"), DataMember]
        public string ThumbFilename
        {
            get { return ThumbFilename_Renamed; }
            set { ThumbFilename_Renamed = value; }
        }

        [DALColumn("student_name"), DataMember]
        public string StudentName
        {
            get { return StudentName_Renamed; }
            set { StudentName_Renamed = value; }
        }

        [DataMember]
        public List<AttendanceExcuse> ExcuseList
        {
            get { return ExcuseList_Renamed; }
            set { ExcuseList_Renamed = value; }
        }

        [DALColumn("teacher_can_edit"), DataMember]
        public bool TeacherCanEdit
        {
            get { return TeacherCanEdit_Renamed; }
            set { TeacherCanEdit_Renamed = value; }
        }

        [DALColumn("cancelled"), DataMember]
        public bool Cancelled
        {
            get { return Cancelled_Renamed; }
            set { Cancelled_Renamed = value; }
        }

        [DALColumn("attendance_date"), DataMember]
        public DateTime AttendanceDate
        {
            get { return AttendanceDate_Renamed; }
            set { AttendanceDate_Renamed = value; }
        }
        [DALColumn("attendance_taken"), DataMember]
        public bool AttendanceTaken
        {
            get { return AttendanceTaken_Renamed; }
            set { AttendanceTaken_Renamed = value; }
        }

        /// <summary>
        /// Derived from AttendanceDate in the current culture's short date pattern. The setter is
        /// empty so the property can pass through data-contract serialization, while any incoming
        /// value is ignored.
        /// </summary>
        [DataMember]
        public string AttendanceDateDisplay
        {
            get
            {
                return AttendanceDate.ToShortDateString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Same as AttendanceDateDisplay but uses the long date pattern, so the text also varies
        /// with the current culture; assigned values are dropped.
        /// </summary>
        [DataMember]
        public string AttendanceDateDisplayLong
        {
            get
            {
                return AttendanceDate.ToLongDateString();
            }
            set
            {
            }
        }

        [DALColumn("allow_edit"), DataMember]
        public bool? AllowEdit
        {
            get { return AllowEdit_Renamed; }
            set { AllowEdit_Renamed = value; }
        }
        #endregion

        #region Static Methods

        #region Retrievers

        /// <summary>
        /// Section-based lookup: each entry of sectionList contributes only SectionId, StartTime
        /// and EndTime. With a null sectionList no XML is written and an empty string goes to the
        /// provider. Every returned row gets schoolId and the excuse list fetched for userId.
        /// </summary>
        public static List<AttendanceView> AttendanceGet(int schoolId, int userId,
            List<AttendanceView> sectionList, DateTime attendanceDate)
        {
            StringBuilder ss = new StringBuilder(String.Empty);

            if (sectionList != null)
            {
                // No declaration is written, so the string starts directly at the sections
                // element; CheckCharacters makes the writer reject characters that are not valid
                // in XML.
                XmlWriterSettings xmlws = new XmlWriterSettings();
                xmlws.CheckCharacters = true;
                xmlws.CloseOutput = true;
                xmlws.OmitXmlDeclaration = true;
                XmlWriter xw = XmlWriter.Create(ss, xmlws);

                xw.WriteStartElement("sections");
                // Example under a US culture: a section with id 12, start 8:00 and end 8:45
                // becomes <section id="12" s_time="8:00 AM" e_time="8:45 AM" />. The time text
                // follows the current culture's short time format.
                foreach (AttendanceView sec in sectionList)
                {
                    xw.WriteStartElement("section");
                    xw.WriteAttributeString("id", sec.SectionId.ToString());
                    xw.WriteAttributeString("s_time", sec.StartTime.ToShortTimeString());
                    // An EndTime still at its default value, midnight on year 1, counts as unset,
                    // and the e_time attribute is left out. The invariant culture keeps this
                    // comparison independent of the current culture.
                    if (sec.EndTime.ToString(System.Globalization.CultureInfo.InvariantCulture) != "01/01/0001 00:00:00")
                    {
                        xw.WriteAttributeString("e_time", sec.EndTime.ToShortTimeString());
                    }
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                // Closing flushes buffered output into ss; without it ss.ToString() below could
                // miss the written elements.
                xw.Close();
            }
            // Get the attendance list
            List<AttendanceView> list = cCBO.FillList<AttendanceView>(DbProviderFactory.GetDbProvider(schoolId).
                AttendanceGet(ss.ToString(), attendanceDate));
            // Get the excuse list
            List<AttendanceExcuse> excuse = AttendanceExcuse.AttendanceExcuseGet(schoolId, userId);
            // set the properties
            list.ForEach(item => { item.school_id = schoolId; item.ExcuseList = excuse; });

            return list;
        }

        /// <summary>
        /// Loads the rows for one section; the three date values are forwarded unchanged, and the
        /// rows come back without a school id or excuse list.
        /// </summary>
        public static List<AttendanceView> AttendanceGet(int schoolId, int loggedInUserId,
            int sectionId, DateTime dateToday, DateTime classDatetime, DateTime classTime)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).
                AttendanceGet(loggedInUserId, sectionId, dateToday, classDatetime, classTime);
            var tl = cCBO.FillList<AttendanceView>(dr);
            return tl;
        }

        /// <summary>
        /// Uses AttendanceView as the row shape for a section's details, read from the provider and
        /// mapped the same way as the attendance rows.
        /// </summary>
        public static List<AttendanceView> SectionDetailGet(int schoolId, int sectionId)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).SectionDetailGet(sectionId);
            var sections = cCBO.FillList<AttendanceView>(dr);
            return sections;
        }

        #endregion

        #endregion // Static Methods
	}
}
