/*
 * Records, updates, lists, searches and details student absences. Query rows are mapped onto this
 * type, and several properties accept either of two column names so that different result sets can
 * fill them. A new absence is saved for a whole list of students at once: their ids are turned
 * into an XML string that is sent with the object. An update saves the object without rebuilding
 * that XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using System.Xml;
using quateBex.nBusObjInterfaces.nAttendance;

namespace sellaRel.nAttendance
{
    [DataContract]
    public class AttendanceStudent : BaseObj, IAttendanceStudent
    {
        [DataMember]
        [DALColumn("absence_id")]
        public int AbsenceId { get; set; }

        /// <summary>
        /// Two column names map to this property, so rows that call the student id pk or
        /// student_user_id both fill it.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("student")]
        [DALColumn("Full Name")]
        public string StudentName { get; set; }

        [DataMember]
        [DALColumn("Nick Name")]
        public string NickName { get; set; }

        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        [DataMember]
        [DALColumn("grade")]
        public string Grade { get; set; }

        [DataMember]
        [DALColumn("lead_section_id")]
        public int LeadSectionId { get; set; }

        [DataMember]
        [DALColumn("course_title")]
        [DALColumn("group_name")]
        public string GroupName { get; set; }

        [DataMember]
        [DALColumn("teacher")]
        public string TeacherName { get; set; }

        [DataMember]
        [DALColumn("excuse_description")]
        public string ExcuseDescription { get; set; }

        [DataMember]
        [DALColumn("excuse")]
        public int Excuse { get; set; }

        [DataMember]
        [DALColumn("excuse_type_id")]
        public int ExcuseTypeId { get; set; }

        [DataMember]
        [DALColumn("block_name")]
        public string BlockName { get; set; }

        [DataMember]
        [DALColumn("excuse_comment")]
        [DALColumn("comment")]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("photo_filename")]
        public string PhotoFilename { get; set; }

        [DataMember]
        [DALColumn("calendar_date")]
        public DateTime CalendarDate { get; set; }

        [DataMember]
        [DALColumn("excused")]
        public int Excused { get; set; }

        [DataMember]
        [DALColumn("attendance_type")]
        public bool AttendanceType { get; set; }

        /// <summary>
        /// These date, time, list and label properties have no DALColumn mapping; they are set by
        /// the caller.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public List<string> StudentList { get; set; }

        /// <summary>
        /// Filled only by GenerateStudentXml, and CreateObject calls that before saving.
        /// </summary>
        public string StudentListXml { get; set; }

        [DataMember]
        public string SchoolYearLabel { get; set; }

        public int UserId { get; set; }

        [DALColumn("grade_level_sort")]
        [DataMember]
        public int GradeLevelSort { get; set; }

        [DALColumn("excuse_category_id")]
        [DataMember]
        public int ExcuseCategoryId { get; set; }

        [DALColumn("category_description")]
        [DataMember]
        public string ExcuseCategoryDescription { get; set; }

        [DALColumn("attendance_of_record")]
        [DataMember]
        public bool AttendanceOfRecord { get; set; }

        /// <summary>
        /// Writes one D element per student id with rs fixed at 1; ids 12 and 15 give
        /// &lt;List&gt;&lt;D pk="12" rs="1" /&gt;&lt;D pk="15" rs="1" /&gt;&lt;/List&gt;.
        /// </summary>
        public void GenerateStudentXml()
        {
            StringBuilder sb = new StringBuilder();
            // A null list leaves the result as an empty string, while an empty list still writes
            // an empty List element.
            if (StudentList != null)
            {
                System.Xml.XmlWriterSettings xmlSettings = new System.Xml.XmlWriterSettings();
                // With CheckCharacters on, an id holding characters invalid in XML makes the
                // writer throw instead of writing bad output.
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                // WriteStartDocument is still called, but no declaration is written because of
                // this setting.
                xmlSettings.OmitXmlDeclaration = true;
                using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("List");

                    foreach (string s in StudentList)
                    {
                        xmlWriter.WriteStartElement("D");
                        xmlWriter.WriteAttributeString("pk", s);
                        xmlWriter.WriteAttributeString("rs", "1");
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    // Closing flushes the writer into the StringBuilder, and that must happen
                    // before ToString reads it.
                    xmlWriter.Close();

                }
            }
            StudentListXml = sb.ToString();
        }

        public static List<AttendanceStudent> AttendanceStudentList(int schoolId, int loggedInUserId, int levelNum, 
            int viewerId, DateTime useDate, string offeringType, int? excuseTypeId)
        {            
            // excuseTypeId may be null and is passed through unchanged; no checks or filtering
            // happen here.
            return cCBO.FillList<AttendanceStudent>(DbProviderFactory.GetDbProvider(schoolId).AttendanceStudentList(levelNum, viewerId, useDate, offeringType, excuseTypeId));
        }



        protected override int CreateObject(int loggedInUserId)
        {            
                GenerateStudentXml();
                // Uses the record save, which receives the student list XML built just above; the
                // result is discarded and 0 is always returned.
                DbProviderFactory.GetDbProvider(school_id.Value).AttendanceStudentRecordSave(this);
                return 0;
            
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Calls a different save than create and does not rebuild StudentListXml, so any XML
            // left from an earlier call goes with the object unchanged.
            DbProviderFactory.GetDbProvider(school_id.Value).AttendanceStudentSave(this);
            return 0;
        }

        public static List<AttendanceStudent> AttendanceStudentSearch(int schoolId, int loggedInUserId,
            string schoolYear, int offeringType, int levelNum, int durationId,
            int? gradeId, int? sectionId, string searchType, string search)
        {
            // searchType and search are passed as given along with the other filters; nullable
            // grade and section ids pass through as null.
            return cCBO.FillList<AttendanceStudent>(DbProviderFactory.GetDbProvider(schoolId).AttendanceStudentSearch(schoolYear, 
                offeringType, levelNum, durationId, gradeId, sectionId, searchType, search));
            
        }

        public static List<AttendanceStudent> AttendanceStudentRecordDetail(int schoolId, int loggedInUserId,
            int userId, int excuseCategoryId, string schoolYear)
        {
            // Returns absence rows for one student in one excuse category and school year.
            return cCBO.FillList<AttendanceStudent>(DbProviderFactory.GetDbProvider(schoolId).AttendanceStudentRecordDetail(userId, excuseCategoryId, schoolYear));

        }


    }
}
