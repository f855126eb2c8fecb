/*
 * Sends attendance for whole class meetings and for single absences to the school's data provider,
 * and returns the provider's result rows as AttendanceSave objects. The batch methods turn a list
 * of rows into a sections XML string. The full form nests each section's students with their new
 * and previous excuse, while the quick form lists only the sections. Both batch forms need the
 * rows grouped by section and call the same provider method; they differ only in student detail
 * and the manager flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using System.Data.Common;

namespace sellaRel.nAttendance
{
    [DataContract(Namespace = "")]
    public class AttendanceSave : BaseObj
    {
        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }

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
        [DALColumn("new_xml_string")]
        public string NewXmlString { get; set; }

        /// <summary>
        /// StartTime has no column mapping; it is used only as the section's s_time in the batch
        /// XML.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        /// <summary>
        /// When DidNotMeet or AllowEdit holds no value, ToString gives an empty string, so the
        /// attribute is written empty instead of True or False.
        /// </summary>
        [DataMember]
        public bool? DidNotMeet { get; set; }

        [DataMember]
        public bool? AllowEdit { get; set; }

        /// <summary>
        /// OldExcuseTypeId and OldExcuseComment describe the excuse being replaced. They are
        /// written only when set: a positive id or a non-empty comment.
        /// </summary>
        [DataMember]
        public int OldExcuseTypeId { get; set; }

        [DataMember]
        public string OldExcuseComment { get; set; }

        /// <summary>
        /// Forwards a single-section submission unchanged; the caller builds the XML string.
        /// </summary>
        public static void AttendanceSaveSubmit(int schoolId, int loggedInUserId, int masterUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString)
        {
            DbProviderFactory.GetDbProvider(schoolId).AttendanceSave(loggedInUserId, masterUserId, sectionId, calDate, didNotMeet, blockId, xmlString);
        }

        /// <summary>
        /// Takes the same inputs as a submission except masterUserId, and returns the rows the
        /// provider reports for them.
        /// </summary>
        public static List<AttendanceSave> AttendanceValidate(int schoolId, int loggedInUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).AttendanceValidate(loggedInUserId, sectionId,
                calDate, didNotMeet, blockId, xmlString);
            
            cList<AttendanceSave> retList = cCBO.FillList<AttendanceSave>(rdr);
            return retList;
        }

        /// <summary>
        /// Rows must arrive grouped by SectionId, because each change of id closes the open
        /// students and section elements and opens new ones. Ids 5, 5, 7 give two sections, while
        /// 5, 7, 5 give three, the third a second element for section 5. A null list leaves the
        /// string empty, and the provider is still called with it.
        /// </summary>
        public static List<AttendanceSave> AttendanceSaveMultiple(int schoolId, List<AttendanceSave> sectionAbsenceList, DateTime attendanceDate, int masterUserId, int loggedInUserId, int viewerPersonaId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder(string.Empty);

            if (sectionAbsenceList != null)
            {
                using (XmlWriter objWriter = XmlWriter.Create(sb, settings))
                {
                    objWriter.WriteStartElement("sections");
                    // Zero stands for no section open yet, so the first row opens a section
                    // whenever its id is positive.
                    int prevSectionId = 0;
                    foreach (AttendanceSave abs in sectionAbsenceList)
                    {
                        if (prevSectionId != abs.SectionId)
                        {
                            // On the first section there is nothing open to close.
                            if (prevSectionId > 0)
                            {
                                objWriter.WriteEndElement(); //end students
                                objWriter.WriteEndElement(); //end section
                            }

                            objWriter.WriteStartElement("section");
                            objWriter.WriteAttributeString("id", abs.SectionId.ToString());
                            // The section attributes come from the first row of each group; later
                            // rows of the same section are not read for them.
                            objWriter.WriteAttributeString("s_time", abs.StartTime.ToShortTimeString());
                            objWriter.WriteAttributeString("did_not_meet", abs.DidNotMeet.ToString());
                            objWriter.WriteAttributeString("allow_edit", abs.AllowEdit.ToString());
                            objWriter.WriteStartElement("students");
                        }

                        objWriter.WriteStartElement("student");
                        objWriter.WriteAttributeString("id", abs.StudentUserId.ToString());
                        objWriter.WriteAttributeString("ex_type", abs.ExcuseTypeId.ToString());
                        objWriter.WriteAttributeString("ex_comment", abs.ExcuseComment);
                        // An old excuse type of zero counts as none, so the attribute is left out
                        // rather than written as 0.
                        if (abs.OldExcuseTypeId > 0)
                        {
                            objWriter.WriteAttributeString("old_ex_type", abs.OldExcuseTypeId.ToString());
                        }
                        if (!string.IsNullOrEmpty(abs.OldExcuseComment))
                        {
                            objWriter.WriteAttributeString("old_ex_comment", abs.OldExcuseComment);
                        }

                        objWriter.WriteEndElement(); //end student
                        prevSectionId = abs.SectionId;
                    }
                    // Closes the last open group. For an empty list only the root closes, giving
                    // an empty sections element.
                    if (prevSectionId > 0)
                    {
                        objWriter.WriteEndElement(); //end students
                        objWriter.WriteEndElement(); //end section
                    }
                    objWriter.WriteEndElement(); //end sections
                    objWriter.Close();
                }
            }

            // isManager is passed as null here; the quick save passes the caller's value instead.
            cList<AttendanceSave> retList = cCBO.FillList<AttendanceSave>(DbProviderFactory.GetDbProvider(schoolId).AttendanceSaveMultiple(
                sb.ToString(), attendanceDate, masterUserId, null, loggedInUserId, viewerPersonaId));
            return retList;
        }

        /// <summary>
        /// Follows the same grouping rules as AttendanceSaveMultiple, but each section element
        /// carries only id, s_time and did_not_meet, with no students and no allow_edit. A run of
        /// rows for one section collapses into a single element.
        /// </summary>
        public static List<AttendanceSave> AttendanceSaveQuick(int schoolId, List<AttendanceSave> sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder(string.Empty);

            if (sectionAbsenceList != null)
            {
                using (XmlWriter objWriter = XmlWriter.Create(sb, settings))
                {
                    objWriter.WriteStartElement("sections");
                    int prevSectionId = 0;
                    foreach (AttendanceSave abs in sectionAbsenceList)
                    {
                        if (prevSectionId != abs.SectionId)
                        {
                            if (prevSectionId > 0)
                            {
                                objWriter.WriteEndElement(); //end section
                            }

                            objWriter.WriteStartElement("section");
                            objWriter.WriteAttributeString("id", abs.SectionId.ToString());
                            objWriter.WriteAttributeString("s_time", abs.StartTime.ToShortTimeString());
                            objWriter.WriteAttributeString("did_not_meet", abs.DidNotMeet.ToString());
                        }
                        prevSectionId = abs.SectionId;
                    }
                    if (prevSectionId > 0)
                    {
                        objWriter.WriteEndElement(); //end section
                    }
                    objWriter.WriteEndElement(); //end sections
                    objWriter.Close();
                }
            }

            cList<AttendanceSave> retList = cCBO.FillList<AttendanceSave>(DbProviderFactory.GetDbProvider(schoolId).AttendanceSaveMultiple(
                sb.ToString(), attendanceDate, masterUserId, isManager, loggedInUserId, viewerPersonaId));
            return retList;
        }

        /// <summary>
        /// Records an absence for one student over a date and time range, with no section argument,
        /// and passes it straight to the provider.
        /// </summary>
        public static void AttendanceRecordAbsenceSave(int schoolId, int studentUserId, DateTime beginDate, DateTime endDate, string startTime, string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AttendanceRecordAbsenceSave(studentUserId, beginDate, endDate, startTime, endTime, excuseTypeId, excuseComment, loggedInUserId, masterUserId);
        }

        /// <summary>
        /// A null excuseTypeId is forwarded as null together with the comment.
        /// </summary>
        public static void AttendanceEditAbsenceSave(int schoolId, int absenceId, int? excuseTypeId, string excuseComment, int masterUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AttendanceEditAbsenceSave(absenceId, excuseTypeId, excuseComment, masterUserId);
        }
    }
}
