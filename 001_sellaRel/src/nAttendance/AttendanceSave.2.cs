/*
 * Holds per-student attendance rows and passes attendance saves, checks and absence edits to the
 * school's attendance data provider. AttendanceSaveSubmit and AttendanceValidate pass an XML
 * string built by the caller straight through, and the validation result comes back as
 * AttendanceSave rows. AttendanceSaveMultiple and AttendanceSaveQuick build that XML from a list
 * instead, opening a new section element whenever SectionId differs from the previous row, so rows
 * must arrive grouped by section. Both send the text to the same AttendanceSaveMultiple provider
 * call and return the rows it produces. The two absence methods pass their arguments through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;

namespace sellaRel.nAttendance
{
    [DataContract(Namespace = "")]
    public class AttendanceSave : BaseObj
    {
        #region Properties

        [DataMember, DALColumn("student_user_id", DALColumn.Primary.None)]
        public int StudentUserId { get; set; }

        [DataMember, DALColumn("excuse_type_id", DALColumn.Primary.None)]
        public int ExcuseTypeId { get; set; }

        [DataMember, DALColumn("excuse_description", DALColumn.Primary.None)]
        public string ExcuseDescription { get; set; }

        [DataMember, DALColumn("excuse_comment", DALColumn.Primary.None)]
        public string ExcuseComment { get; set; }

        [DataMember, DALColumn("new_xml_string", DALColumn.Primary.None)]
        public string NewXmlString { get; set; }

        /// <summary>
        /// StartTime has no DALColumn; in the code here it only supplies the section's s_time
        /// attribute when the save XML is built.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember, DALColumn("section_id", DALColumn.Primary.None)]
        public int SectionId { get; set; }

        /// <summary>
        /// DidNotMeet and AllowEdit are nullable, and a null value's ToString() gives an empty
        /// string, so the XML attribute is written empty rather than left out.
        /// </summary>
        [DataMember]
        public bool? DidNotMeet { get; set; }

        [DataMember]
        public bool? AllowEdit { get; set; }

        /// <summary>
        /// OldExcuseTypeId and OldExcuseComment reach the XML only when set, meaning greater than 0
        /// or not null or empty.
        /// </summary>
        [DataMember]
        public int OldExcuseTypeId { get; set; }

        [DataMember]
        public string OldExcuseComment { get; set; }

        #endregion

        #region Business methods

        public static void AttendanceSaveSubmit(int schoolId, int loggedInUserId, int masterUserId, int sectionId, DateTime calDate,
                                         bool didNotMeet, int blockId, string xmlString)
        {
            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            // No XML is built here; xmlString and every other argument go to the provider as
            // given.
            provider.AttendanceSave(loggedInUserId, masterUserId, sectionId, calDate, didNotMeet, blockId, xmlString);
        }

        public static List<AttendanceSave> AttendanceValidate(int schoolId, int loggedInUserId, int sectionId, DateTime calDate,
                                                       bool didNotMeet, int blockId, string xmlString)
        {
            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader il = provider.AttendanceValidate(loggedInUserId, sectionId, calDate, didNotMeet, blockId, xmlString);

            // Each row of the provider's validation reader becomes one AttendanceSave.
            List<AttendanceSave> l = cCBO.FillList<AttendanceSave>(il);

            return l;
        }

        /// <summary>
        /// Using XML to save from List
        /// </summary>
        /// <param name="schoolId">context school id</param>
        /// <param name="sectionAbsenceList">list of absence</param>
        /// <param name="attendanceDate">Date of attendance</param>
        /// <param name="masterUserId">Person being dealt with by logged-in user</param>
        /// <param name="loggedInUserId">Logged-in user</param>
        /// <param name="viewerPersonaId">Persona with which the logged-in user is making the change.</param>
        public static List<AttendanceSave> AttendanceSaveMultiple(int schoolId, List<AttendanceSave> sectionAbsenceList, DateTime attendanceDate, int masterUserId, int loggedInUserId, int viewerPersonaId)
        {
            // OmitXmlDeclaration makes the text start at the sections element; CheckCharacters
            // makes the writer throw on characters that are invalid in XML instead of writing
            // them.
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            var sb = new StringBuilder(string.Empty);
            // A null list skips all writing, so sb stays empty and the provider receives an empty
            // string.
            if (sectionAbsenceList != null)
            {
                XmlWriter writer = XmlWriter.Create(sb, settings);
                writer.WriteStartElement("sections");
                // lastSectionId starts at 0, so the first row with a positive SectionId opens the
                // first section; after that, a change of id closes the open students and section
                // before opening the next.
                int lastSectionId = 0;
                foreach (var i in sectionAbsenceList) // step foreach student
                {
                    // For rows in sections 5, 5 and 9 the output is section 5 with two students,
                    // then section 9 with one; rows ordered 5, 9, 5 would give section 5 twice.
                    if (lastSectionId != i.SectionId)
                    {
                        if (lastSectionId > 0)
                        {
                            // Two ends are needed because each open section also holds an open
                            // students element.
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("section");
                        writer.WriteAttributeString("id", i.SectionId.ToString());
                        // ToShortTimeString uses the current culture's short time pattern, so the
                        // text depends on the thread's culture.
                        writer.WriteAttributeString("s_time", i.StartTime.ToShortTimeString());
                        writer.WriteAttributeString("did_not_meet", i.DidNotMeet.ToString());
                        writer.WriteAttributeString("allow_edit", i.AllowEdit.ToString());
                        writer.WriteStartElement("students");
                    }

                    writer.WriteStartElement("student");
                    writer.WriteAttributeString("id", i.StudentUserId.ToString());
                    writer.WriteAttributeString("ex_type", i.ExcuseTypeId.ToString());
                    writer.WriteAttributeString("ex_comment", i.ExcuseComment);
                    if (i.OldExcuseTypeId > 0)
                    {
                        writer.WriteAttributeString("old_ex_type", i.OldExcuseTypeId.ToString());
                    }
                    if (!string.IsNullOrEmpty(i.OldExcuseComment))
                    {
                        writer.WriteAttributeString("old_ex_comment", i.OldExcuseComment);
                    }
                    writer.WriteEndElement();

                    lastSectionId = i.SectionId;
                }
                // After the loop the last section and its students are still open; a list with no
                // rows leaves lastSectionId at 0 and writes only an empty sections element.
                if (lastSectionId > 0)
                {
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Close flushes the writer into sb, so the string is complete only after this
                // call.
                writer.Close();
            }

            // isManager is passed as null here, while AttendanceSaveQuick passes its own value to
            // the same provider method.
            return cCBO.FillList<AttendanceSave>(((nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).AttendanceSaveMultiple(sb.ToString(), attendanceDate, masterUserId, null, loggedInUserId, viewerPersonaId));
        }

        /// <summary>
        /// Used for Quick Save which does not check for Manager Authorized.
        /// </summary>
        /// <param name="schoolId">context school id</param>
        /// <param name="sectionAbsenceList">list of absence</param>
        /// <param name="attendanceDate">Date of attendance</param>
        /// <param name="masterUserId">Person being dealt with by logged-in user</param>
        /// <param name="isManager"></param>
        /// <param name="loggedInUserId">Logged-in user</param>
        /// <param name="viewerPersonaId">Persona with which the logged-in user is making the change.</param>
        public static List<AttendanceSave> AttendanceSaveQuick(int schoolId, List<AttendanceSave> sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId)
        {
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            var sb = new StringBuilder(string.Empty);
            if (sectionAbsenceList != null)
            {
                XmlWriter writer = XmlWriter.Create(sb, settings);
                writer.WriteStartElement("sections");
                int lastSectionId = 0;
                foreach (var i in sectionAbsenceList) // step foreach student
                {
                    // Same grouping as AttendanceSaveMultiple, but only section elements are
                    // written, with no students element and no allow_edit, so one WriteEndElement
                    // closes each section.
                    if (lastSectionId != i.SectionId)
                    {
                        if (lastSectionId > 0)
                        {
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("section");
                        writer.WriteAttributeString("id", i.SectionId.ToString());
                        writer.WriteAttributeString("s_time", i.StartTime.ToShortTimeString());
                        writer.WriteAttributeString("did_not_meet", i.DidNotMeet.ToString());
                    }
                    // Rows are read only for their section data; the student ids and excuses in
                    // the list are not written.
                    lastSectionId = i.SectionId;
                }
                if (lastSectionId > 0)
                {
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Close();
            }

            // isManager is forwarded as given, unlike AttendanceSaveMultiple, which sends null.
            return cCBO.FillList<AttendanceSave>(((nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId)).AttendanceSaveMultiple(sb.ToString(), attendanceDate, masterUserId, isManager, loggedInUserId, viewerPersonaId));
        }

        /// <summary>
        /// Record an absence
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="studentUserId"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="excuseTypeId"></param>
        /// <param name="excuseComment"></param>
        /// <param name="loggedInUserId">Logged-in user</param>
        /// <param name="masterUserId">Person being dealt with by logged-in user</param>
       public static void AttendanceRecordAbsenceSave(int schoolId, int studentUserId, DateTime beginDate, DateTime endDate, string startTime,
            string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId)
        {
            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            // Dates are passed as DateTime values and times as strings, unchanged, and the
            // provider does the recording.
            provider.AttendanceRecordAbsenceSave(studentUserId, beginDate, endDate, startTime, endTime, excuseTypeId, excuseComment,
                loggedInUserId, masterUserId);
        }

        /// <summary>
        /// Edit an absence
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="absenceId">Absence Id</param>
        /// <param name="excuseTypeId">Excuse Type Id</param>
        /// <param name="excuseComment">Excuse Comment</param>
        /// <param name="masterUserId">Person being dealt with by logged-in user</param>
        public static void AttendanceEditAbsenceSave(int schoolId, int absenceId, int? excuseTypeId, string excuseComment, int masterUserId)
        {
            var provider = (nDalInterfaces.IDbDataProviderForAttendance)DbProviderFactory.GetDbProvider(schoolId);
            // excuseTypeId is nullable and passed through as is, so a null value reaches the
            // provider unchanged.
            provider.AttendanceEditAbsenceSave(absenceId, excuseTypeId, excuseComment, masterUserId);
        }

        #endregion
    }
}
