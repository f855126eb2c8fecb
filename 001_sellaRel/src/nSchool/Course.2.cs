/*
 * Course is a serializable business object for a course offering: its properties map to database
 * columns through DALColumn and to the wire format through DataMember. Most setters call
 * MakeDirty, while the list columns, the *_exist and can_delete flags and link_next_offering_id
 * are set without it. CourseGet reads a row through the school's data provider and splits the
 * comma-separated list columns into the Departments, Blocks and TiedCourses lists. On create and
 * update, the three Generate…Xml methods turn those lists back into XML strings held in the *Xml
 * properties, and only then is CourseSave called. Delete and status saves pass the object to the
 * provider without that XML step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualBasic;
using System.Runtime.Serialization;
using System.Xml;
using Newtonsoft.Json;
using System.IO;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchool;

namespace sellaRel.nSchool
{
    /// <summary>
    /// Because the class is a DataContract, only members marked DataMember are serialized, so the
    /// three *Xml properties, which have no DataMember, never leave the process this way.
    /// </summary>
    [DataContract()]
    public class Course : BaseObj, ICourse
    {
        private int _offeringId;

        [DataMember()]
        [DALColumn("offering_id")]
        public int OfferingId
        {
            get { return _offeringId; }
            // MakeDirty runs on every assignment, including one that stores the value already
            // held, before the field changes.
            set { MakeDirty(); _offeringId = value; }
        }

        private byte _offeringType;
        [DALColumn("offering_type"), DataMember()]
        public byte OfferingType
        {
            get { return _offeringType; }
            set { MakeDirty(); _offeringType = value; }
        }

        private string _courseTitle;
        [DALColumn("course_title"), DataMember()]
        public string CourseTitle
        {
            get { return _courseTitle; }
            set { MakeDirty(); _courseTitle = value; }
        }

        private float _courseLength;
        [DALColumn("course_length"), DataMember()]
        public float CourseLength
        {
            get { return _courseLength; }
            set { MakeDirty(); _courseLength = value; }
        }

        private int _levelNum;
        [DALColumn("level_num"), DataMember()]
        public int LevelNum
        {
            get { return _levelNum; }
            set { MakeDirty(); _levelNum = value; }
        }

        private string _courseCode;
        [DALColumn("course_code"), DataMember()]
        public string CourseCode
        {
            get { return _courseCode; }
            set { MakeDirty(); _courseCode = value; }
        }

        private bool _publishInd;
        [DALColumn("publish_ind"), DataMember()]
        public bool PublishInd
        {
            get { return _publishInd; }
            set { MakeDirty(); _publishInd = value; }
        }

        private bool _inactive;
        [DALColumn("inactive"), DataMember()]
        public bool Inactive
        {
            get { return _inactive; }
            set { MakeDirty(); _inactive = value; }
        }

        private string _courseDescription;
        [DALColumn("course_description"), DataMember()]
        public string CourseDescription
        {
            get { return _courseDescription; }
            set { MakeDirty(); _courseDescription = value; }
        }

        private string _courseAbbreviation;
        [DALColumn("course_abbreviation"), DataMember()]
        public string CourseAbbreviation
        {
            get { return _courseAbbreviation; }
            set { MakeDirty(); _courseAbbreviation = value; }
        }

        private string _standardCode;
        [DALColumn("standard_code"), DataMember()]
        public string StandardCode
        {
            get { return _standardCode; }
            set { MakeDirty(); _standardCode = value; }
        }

        private float? _compulsoryCredits;
        [DALColumn("compulsory_credits"), DataMember()]
        public float? CompulsoryCredits
        {
            get { return _compulsoryCredits; }
            set { MakeDirty(); _compulsoryCredits = value; }
        }

        private byte? _courseType;
        [DALColumn("course_type"), DataMember()]
        public byte? CourseType
        {
            get { return _courseType; }
            set { MakeDirty(); _courseType = value; }
        }

        private float? _creditsAttempted;
        [DALColumn("credits_attempted"), DataMember()]
        public float? CreditsAttempted
        {
            get { return _creditsAttempted; }
            set { MakeDirty(); _creditsAttempted = value; }
        }

        private bool _specifyCreditPerTerm;
        [DALColumn("specify_credit_per_term"), DataMember()]
        public bool SpecifyCreditPerTerm
        {
            get { return _specifyCreditPerTerm; }
            set { MakeDirty(); _specifyCreditPerTerm = value; }
        }

        private float? _gpaWeight;
        [DALColumn("gpa_weight"), DataMember()]
        public float? GpaWeight
        {
            get { return _gpaWeight; }
            set { MakeDirty(); _gpaWeight = value; }
        }

        private float? _altGpaWeight;
        [DALColumn("alt_gpa_weight"), DataMember()]
        public float? AltGpaWeight
        {
            get { return _altGpaWeight; }
            set { MakeDirty(); _altGpaWeight = value; }
        }

        private float? _gpaPoint;
        [DALColumn("gpa_point"), DataMember()]
        public float? GpaPoint
        {
            get { return _gpaPoint; }
            set { MakeDirty(); _gpaPoint = value; }
        }

        private int? _transcriptCategory;
        [DALColumn("transcript_category"), DataMember()]
        public int? TranscriptCategory
        {
            get { return _transcriptCategory; }
            set { MakeDirty(); _transcriptCategory = value; }
        }

        private int? _standardGradePlanGroupId;
        [DALColumn("standard_grade_plan_group_id"), DataMember()]
        public int? StandardGradePlanGroupId
        {
            get { return _standardGradePlanGroupId; }
            set { MakeDirty(); _standardGradePlanGroupId = value; }
        }

        private int? _assessmentGradePlanGroupId;
        [DALColumn("assessment_grade_plan_group_id"), DataMember()]
        public int? AssessmentGradePlanGroupId
        {
            get { return _assessmentGradePlanGroupId; }
            set { MakeDirty(); _assessmentGradePlanGroupId = value; }
        }

        private bool _attendanceRequired;
        [DALColumn("attendance_required"), DataMember()]
        public bool AttendanceRequired
        {
            get { return _attendanceRequired; }
            set { MakeDirty(); _attendanceRequired = value; }
        }

        private int? _numRequestsMax;
        [DALColumn("num_requests_max"), DataMember()]
        public int? NumRequestsMax
        {
            get { return _numRequestsMax; }
            set { MakeDirty(); _numRequestsMax = value; }
        }

        private int? _numEnrollmentMax;
        [DALColumn("num_enrollment_max"), DataMember()]
        public int? NumEnrollmentMax
        {
            get { return _numEnrollmentMax; }
            set { MakeDirty(); _numEnrollmentMax = value; }
        }

        private int? _preReqOfferingId1;
        [DALColumn("pre_req_offering_id1"), DataMember()]
        public int? PreReqOfferingId1
        {
            get { return _preReqOfferingId1; }
            set { MakeDirty(); _preReqOfferingId1 = value; }
        }

        private int? _preReqOfferingId2;
        [DALColumn("pre_req_offering_id2"), DataMember()]
        public int? PreReqOfferingId2
        {
            get { return _preReqOfferingId2; }
            set { MakeDirty(); _preReqOfferingId2 = value; }
        }

        private bool _andInd;
        [DALColumn("and_ind"), DataMember()]
        public bool AndInd
        {
            get { return _andInd; }
            set { MakeDirty(); _andInd = value; }
        }

        /// <summary>
        /// Comma-separated department ids from the "departments" column; CourseGet turns each entry
        /// into a DepartmentsListItem with RecType 0, and assigning this property does not call
        /// MakeDirty.
        /// </summary>
        private string _departmentList;
        [DataMember(), DALColumn("departments")]
        public string DepartmentList
        {
            get { return _departmentList; }
            set { _departmentList = value; }
        }

        /// <summary>
        /// Comma-separated ids from the "grades" column; CourseGet does not give them a list of
        /// their own but appends them to Departments with RecType 1.
        /// </summary>
        private string _gradeList;
        [DataMember(), DALColumn("grades")]
        public string GradeList
        {
            get { return _gradeList; }
            set { _gradeList = value; }
        }

        /// <summary>
        /// Holds department entries (RecType 0) and grade entries (RecType 1) together in one list;
        /// GenerateLevelXml writes both kinds with their rec_type so the two stay distinguishable
        /// in the saved XML.
        /// </summary>
        private List<DepartmentsListItem> _departments;
        [DataMember(Name = "Departments")]
        public List<DepartmentsListItem> Departments
        {
            get { return _departments; }
            set { _departments = value; }
        }

        /// <summary>
        /// Written only by GenerateLevelXml and has no column or data member mapping; it is an
        /// empty string after that method runs with Departments null.
        /// </summary>
        private string _departmentListXml;
        public string DepartmentListXml
        {
            get { return _departmentListXml; }
            set { _departmentListXml = value; }
        }

        /// <summary>
        /// This flag and the ones down to CanDelete come from columns of the loaded row and are set
        /// without MakeDirty, so assigning them does not go through the dirty tracking the editable
        /// fields use.
        /// </summary>
        private bool _sectionExist;
        [DataMember(), DALColumn("section_exist")]
        public bool SectionExist
        {
            get { return _sectionExist; }
            set { _sectionExist = value; }
        }

        private bool _transferExist;
        [DataMember(), DALColumn("transfer_exist")]
        public bool TransferExist
        {
            get { return _transferExist; }
            set { _transferExist = value; }
        }

        private bool _transcriptExist;
        [DataMember(), DALColumn("transcript_exist")]
        public bool TranscriptExist
        {
            get { return _transcriptExist; }
            set { _transcriptExist = value; }
        }

        private bool _standardGradeExist;
        [DataMember(), DALColumn("standard_grade_exist")]
        public bool StandardGradeExist
        {
            get { return _standardGradeExist; }
            set { _standardGradeExist = value; }
        }

        private bool _assessmentGradeExist;
        [DataMember(), DALColumn("assessment_grade_exist")]
        public bool AssessmentGradeExist
        {
            get { return _assessmentGradeExist; }
            set { _assessmentGradeExist = value; }
        }

        private bool _canDelete;
        [DataMember(), DALColumn("can_delete")]
        public bool CanDelete
        {
            get { return _canDelete; }
            set { _canDelete = value; }
        }

        private int? _numEnrollmentMin;
        [DALColumn("num_enrollment_min"), DataMember()]
        public int? NumEnrollmentMin
        {
            get { return _numEnrollmentMin; }
            set { MakeDirty(); _numEnrollmentMin = value; }
        }

        private int? _blockTypeId;
        [DALColumn("block_type_id"), DataMember()]
        public int? BlockTypeId
        {
            get { return _blockTypeId; }
            set { MakeDirty(); _blockTypeId = value; }
        }

        private int? _roomTypeId;
        [DALColumn("room_type_id"), DataMember()]
        public int? RoomTypeId
        {
            get { return _roomTypeId; }
            set { MakeDirty(); _roomTypeId = value; }
        }

        private int? _buildingId;
        [DALColumn("building_id"), DataMember()]
        public int? BuildingId
        {
            get { return _buildingId; }
            set { MakeDirty(); _buildingId = value; }
        }

        private int? _roomId;
        [DALColumn("room_id"), DataMember()]
        public int? RoomId
        {
            get { return _roomId; }
            set { MakeDirty(); _roomId = value; }
        }

        private int? _sortOrder;
        [DALColumn("sort_order"), DataMember()]
        public int? SortOrder
        {
            get { return _sortOrder; }
            set { MakeDirty(); _sortOrder = value; }
        }

        private bool _electiveInd;
        [DALColumn("elective_ind"), DataMember()]
        public bool ElectiveInd
        {
            get { return _electiveInd; }
            set { MakeDirty(); _electiveInd = value; }
        }

        /// <summary>
        /// Comma-separated block ids from the "blocks" column, parsed by CourseGet into Blocks; any
        /// entry that int.Parse rejects, such as an empty one in "3,,5", throws FormatException
        /// there.
        /// </summary>
        private string _blockList;
        [DataMember(), DALColumn("blocks")]
        public string BlockList
        {
            get { return _blockList; }
            set { _blockList = value; }
        }

        private List<BlocksListItem> _blocks;
        [DataMember(Name = "Blocks")]
        public List<BlocksListItem> Blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        /// <summary>
        /// Filled by GenerateBlockXml just before a create or update save.
        /// </summary>
        private string _blockListXml;
        public string BlockListXml
        {
            get { return _blockListXml; }
            set { _blockListXml = value; }
        }

        private int? _linkNextOfferingId;
        [DataMember(), DALColumn("link_next_offering_id")]
        public int? LinkNextOfferingId
        {
            get { return _linkNextOfferingId; }
            set { _linkNextOfferingId = value; }
        }

        /// <summary>
        /// Comma-separated offering ids; unlike departments and blocks they are kept as strings
        /// rather than parsed to int.
        /// </summary>
        private string _tiedCoursesList;
        [DataMember(), DALColumn("tied_courses")]
        public string TiedCoursesList
        {
            get { return _tiedCoursesList; }
            set { _tiedCoursesList = value; }
        }

        /// <summary>
        /// Raw string entries split from TiedCoursesList; GenerateTiedCourseXml writes each one
        /// unchanged as an offering_id attribute.
        /// </summary>
        private List<string> _tiedCourses;
        [DataMember()]
        public List<string> TiedCourses
        {
            get { return _tiedCourses; }
            set { _tiedCourses = value; }
        }

        private string _tiedCourseListXml;
        public string TiedCourseListXml
        {
            get { return _tiedCourseListXml; }
            set { _tiedCourseListXml = value; }
        }

        /// <summary>
        /// Serializes Departments into DepartmentListXml; for example items {5,0} and {9,1} give
        /// &lt;departments&gt;&lt;department id="5" rec_type="0" /&gt;&lt;department id="9"
        /// rec_type="1" /&gt;&lt;/departments&gt;, since JsonConvert renders an integer as its
        /// plain digits.
        /// </summary>
        public void GenerateLevelXml()
        {
            StringBuilder sb = new StringBuilder();
            // A null list yields an empty string, while an empty list still yields the element
            // <departments />, so callers see two different results for "no departments".
            if (Departments != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // CheckCharacters makes the writer throw on characters not allowed in XML; with
                // OmitXmlDeclaration set, WriteStartDocument emits no declaration, so the string
                // begins directly with the root element.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter xw = XmlWriter.Create(sb, settings);
                xw.WriteStartDocument();
                xw.WriteStartElement("departments");
                foreach (DepartmentsListItem item in Departments)
                {
                    xw.WriteStartElement("department");
                    xw.WriteAttributeString("id", JsonConvert.SerializeObject(item.DepartmentId));
                    xw.WriteAttributeString("rec_type", JsonConvert.SerializeObject(item.RecType));
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                // Close flushes the writer into the StringBuilder; reading sb before this point
                // could return partial output.
                xw.Close();
            }
            // Assigned unconditionally, so a previous XML value is always replaced, even by an
            // empty string.
            this.DepartmentListXml = sb.ToString();
        }

        /// <summary>
        /// Same pattern as GenerateLevelXml with a single id attribute; Blocks holding ids 3 and 8
        /// give &lt;blocks&gt;&lt;block id="3" /&gt;&lt;block id="8" /&gt;&lt;/blocks&gt;, and a
        /// null Blocks gives an empty string.
        /// </summary>
        public void GenerateBlockXml()
        {
            StringBuilder sb = new StringBuilder();
            if (Blocks != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter xw = XmlWriter.Create(sb, settings);
                xw.WriteStartDocument();
                xw.WriteStartElement("blocks");
                foreach (BlocksListItem item in Blocks)
                {
                    xw.WriteStartElement("block");
                    xw.WriteAttributeString("id", JsonConvert.SerializeObject(item.BlockId));
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();
            }
            this.BlockListXml = sb.ToString();
        }

        /// <summary>
        /// Each string is written directly as the attribute value instead of through JsonConvert,
        /// which would wrap a string in quotes; XmlWriter escapes characters such as &amp; or &lt;,
        /// so an entry "12" becomes &lt;course offering_id="12" /&gt;.
        /// </summary>
        public void GenerateTiedCourseXml()
        {
            StringBuilder sb = new StringBuilder();
            if (TiedCourses != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter xw = XmlWriter.Create(sb, settings);
                xw.WriteStartDocument();
                xw.WriteStartElement("courses");
                foreach (string item in TiedCourses)
                {
                    xw.WriteStartElement("course");
                    xw.WriteAttributeString("offering_id", item);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();
            }
            this.TiedCourseListXml = sb.ToString();
        }

        /// <summary>
        /// Logs a View action, then lets cCBO.FillType build the Course from the provider's
        /// CourseGet result before expanding the list columns; for DepartmentList "4,7" and
        /// GradeList "10", Departments ends up as {4,0}, {7,0}, {10,1} in that order.
        /// </summary>
        public static Course CourseGet(int schoolId, int offeringId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Course.CourseGet", cEnum.ActionType.View);
            var course = cCBO.FillType<Course>(((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId)).CourseGet(offeringId));
            // All three lists are created before parsing, so a loaded course has non-null lists
            // even when every list column is null or empty, and a later save emits root elements
            // rather than empty strings.
            course.Departments = new List<DepartmentsListItem>();
            course.Blocks = new List<BlocksListItem>();
            course.TiedCourses = new List<string>();
            if (!string.IsNullOrEmpty(course.DepartmentList))
            {
                // int.Parse accepts surrounding spaces such as "4, 7", but an empty entry (from a
                // trailing comma or ",,") or a non-number throws FormatException and CourseGet
                // returns nothing.
                string[] departments = course.DepartmentList.Split(',');
                foreach (string department in departments)
                {
                    course.Departments.Add(new DepartmentsListItem() { DepartmentId = int.Parse(department), RecType = 0 });
                }
            }
            if (!string.IsNullOrEmpty(course.GradeList))
            {
                string[] grades = course.GradeList.Split(',');
                foreach (string grade in grades)
                {
                    // Grades go into Departments, not a separate list, after all department
                    // entries, with RecType 1 marking them.
                    course.Departments.Add(new DepartmentsListItem() { DepartmentId = int.Parse(grade), RecType = 1 });
                }
            }
            if (!string.IsNullOrEmpty(course.BlockList))
            {
                string[] blocks = course.BlockList.Split(',');
                foreach (string block in blocks)
                {
                    course.Blocks.Add(new BlocksListItem() { BlockId = int.Parse(block) });
                }
            }
            if (!string.IsNullOrEmpty(course.TiedCoursesList))
            {
                // Entries are added as split, without trimming or parsing, so "12, 15" stores "12"
                // and " 15".
                string[] courses = course.TiedCoursesList.Split(',');
                foreach (string _course in courses)
                {
                    course.TiedCourses.Add(_course);
                }
            }
            return (Course)course;
        }


        /// <summary>
        /// Sets OfferingId to 0 through the property, which also runs MakeDirty, so CourseSave
        /// receives 0 whatever id the object held; the XML strings are generated first so the
        /// provider gets the current lists, and the method returns 0 in every case that does not
        /// throw.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.OfferingId = 0;
            // school_id.Value throws InvalidOperationException when school_id is null, so a school
            // must be set before any create, update or delete.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, Conversions.ToString("CourseEdit.CreateObject"), cEnum.ActionType.Edit);
            GenerateLevelXml();
            GenerateBlockXml();
            GenerateTiedCourseXml();
            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).CourseSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Same sequence as CreateObject but keeps the existing OfferingId; both paths call the
        /// same CourseSave, which gets the offering id the object carries.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "CourseEdit.UpdateObject", cEnum.ActionType.Edit);
            // The XML must be regenerated here because Departments, Blocks or TiedCourses may have
            // changed since load, and the *Xml properties are not refreshed anywhere else.
            GenerateLevelXml();
            GenerateBlockXml();
            GenerateTiedCourseXml();
            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).CourseSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Deletes through the provider without regenerating the XML, so the *Xml properties keep
        /// whatever value they last held; it is logged with the Edit action type like the save
        /// paths.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, Conversions.ToString("CourseEdit.DeleteObject"), cEnum.ActionType.Edit);
            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).CourseDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Static and unlogged; it uses the schoolId argument, not course.school_id, to choose the
        /// provider, and it does not regenerate the list XML before passing the course on.
        /// </summary>
        public static void CourseStatusSave(int schoolId, int loggedInUserId, Course course)
        {
            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId)).CourseStatusSave(loggedInUserId, course);
        }
    }
}
