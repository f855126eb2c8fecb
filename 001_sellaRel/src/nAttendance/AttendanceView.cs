/*
 * Carries one row of class attendance that combines schedule, student, excuse and section details,
 * and loads such rows from the school's data provider. The list overload writes the requested
 * sections and their times as XML and fetches the rows for one date. It then attaches the user's
 * excuse list and the school id to every row. The other two loaders pass ids and dates straight
 * through and return the mapped rows as they come.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Xml;

using System.Data.Common;
using quateBex;
using sellaRel.nBlExceptions;

namespace sellaRel.nAttendance
{
    [DataContract(Namespace = "")]
    public class AttendanceView : BaseObj
    {
        [DataMember]
        [DALColumn("start_time")]
        public DateTime StartTime { get; set; }

        [DataMember]
        [DALColumn("end_time")]
        public DateTime EndTime { get; set; }

        [DataMember]
        [DALColumn("calendar_date")]
        public DateTime CalendarDate { get; set; }

        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string Lastname { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string Firstname { get; set; }

        [DataMember]
        [DALColumn("nickname")]
        public string Nickname { get; set; }

        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        [DataMember]
        [DALColumn("grade")]
        public string Grade { get; set; }

        [DataMember]
        [DALColumn("excuse_type_id")]
        public int ExcuseTypeId { get; set; }

        [DataMember]
        [DALColumn("excuse_description")]
        public string ExcuseDescription { get; set; }

        [DataMember]
        [DALColumn("excuse_comment")]
        public string ExcuseComment { get; set; }

        [DataMember]
        [DALColumn("ac_absence_record_exists")]
        public bool AbsenceRecordExists { get; set; }
        

        [DataMember]
        [DALColumn("did_not_meet")]
        public bool DidNotMeet { get; set; }

        [DataMember]
        [DALColumn("calendar_section_id")]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("block_id")]
        public int BlockId { get; set; }

        [DataMember]
        [DALColumn("attendance")]
        public string Attendance { get; set; }
        
        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DataMember]
        [DALColumn("section_identifier")]
        public string SectionIdentifier { get; set; }

        [DataMember]
        [DALColumn("faculty_firstname")]
        public string FacultyFirstname { get; set; }

        [DataMember]
        [DALColumn("faculty_lastname")]
        public string FacultyLastname { get; set; }

        [DataMember]
        [DALColumn("dropped")]
        public bool Dropped { get; set; }

        [DataMember]
        [DALColumn("changed_sections")]
        public bool ChangedSections { get; set; }

        [DataMember]
        [DALColumn("isMgr")]
        public int IsMgr { get; set; }
        
        [DataMember]
        [DALColumn("absence")]
        public string Absence { get; set; }
        
        [DataMember]
        [DALColumn("created_date")]
        public string CreatedDate { get; set; }
        
        [DataMember]
        [DALColumn("block_name")]
        public string BlockName { get; set; }

        [DataMember]
        [DALColumn("head")]
        public bool Head { get; set; }

        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename { get; set; }

        [DataMember]
        [DALColumn("student_name")]
        public string StudentName { get; set; }

        /// <summary>
        /// ExcuseList has no column mapping. Only the section-list AttendanceGet fills it, and
        /// every row that call returns shares one list instance.
        /// </summary>
        [DataMember]
        public List<AttendanceExcuse> ExcuseList { get; set; }

        [DataMember]
        [DALColumn("teacher_can_edit")]
        public bool TeacherCanEdit { get; set; }

        [DataMember]
        [DALColumn("cancelled")]
        public bool Cancelled { get; set; }

        [DataMember]
        [DALColumn("attendance_date")]
        public DateTime AttendanceDate { get; set; }
        /// <summary>
        /// The getter formats AttendanceDate with the current culture's short date pattern. The
        /// empty setter lets deserialization run without changing anything, so the value always
        /// follows AttendanceDate.
        /// </summary>
        [DataMember]
        public string AttendanceDateDisplay
        {
            get
            {
                return AttendanceDate.ToShortDateString();
            }
            set { }
        }
        /// <summary>
        /// Same as AttendanceDateDisplay, but with the current culture's long date pattern.
        /// </summary>
        [DataMember]
        public string AttendanceDateDisplayLong
        {
            get
            {
                return AttendanceDate.ToLongDateString();
            }
            set { }
        }

        [DataMember]
        [DALColumn("attendance_taken")]
        public bool AttendanceTaken { get; set; }

        [DataMember]
        [DALColumn("allow_edit")]
        public bool? AllowEdit { get; set; }


        /// <summary>
        /// Writes a sections element with one section per entry: its id, its start time, and its
        /// end time when one is present. A null list sends an empty string, and duplicate entries
        /// are written as they come.
        /// </summary>
        public static List<AttendanceView> AttendanceGet(int schoolId, int userId, List<AttendanceView> sectionList, DateTime attendanceDate)
        {
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder(string.Empty);

            if (sectionList != null)
            {
                using (XmlWriter objWriter = XmlWriter.Create(sb, settings))
                {
                    objWriter.WriteStartElement("sections");
                    foreach (AttendanceView section in sectionList)
                    {
                        objWriter.WriteStartElement("section");
                        objWriter.WriteAttributeString("id", section.SectionId.ToString());
                        objWriter.WriteAttributeString("s_time", section.StartTime.ToShortTimeString());
                        // e_time is written only when EndTime's string form differs from this
                        // fixed literal; otherwise the element carries just id and s_time.
                        if (section.EndTime.ToString(System.Globalization.CultureInfo.InvariantCulture) != "01/01/0001 00:00:00")
                        {
                            objWriter.WriteAttributeString("e_time", section.EndTime.ToShortTimeString());
                        }
                        objWriter.WriteEndElement();
                    }
                    objWriter.WriteEndElement();
                    objWriter.Close();
                }
            }

            // The excuse list is loaded once per call and reused for every row.
            List<AttendanceView> viewList = cCBO.FillList<AttendanceView>(DbProviderFactory.GetDbProvider(schoolId).AttendanceGet(sb.ToString(), attendanceDate));
            var excuse = AttendanceExcuse.AttendanceExcuseGet(schoolId, userId);
            // Setting school_id on each row gives later instance operations on these rows the
            // school they need to reach the provider.
            viewList.ForEach(item => { item.school_id = schoolId; item.ExcuseList = excuse; });

            return viewList;
        }

        /// <summary>
        /// Passes today's date, the class date and the class time to the provider as separate
        /// values.
        /// </summary>
        public static List<AttendanceView> AttendanceGet(int schoolId, int loggedInUserId, int sectionId, DateTime dateToday, DateTime classDatetime, DateTime classTime)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).AttendanceGet(loggedInUserId, sectionId,
                dateToday, classDatetime, classTime);

            cList<AttendanceView> retList = cCBO.FillList<AttendanceView>(rdr);
            return retList;
        }

        /// <summary>
        /// Returns section details as AttendanceView rows; this path sets neither the excuse list
        /// nor the school id.
        /// </summary>
        public static List<AttendanceView> SectionDetailGet(int schoolId, int sectionId)
        {
            IDataReader rdr =  DbProviderFactory.GetDbProvider(schoolId).SectionDetailGet(sectionId);
            cList<AttendanceView> retList = cCBO.FillList<AttendanceView>(rdr);

            return retList;
        }
    }
}
