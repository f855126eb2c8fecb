using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Xml;
using sellaRel.nBlExceptions;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using clEnum;

namespace sellaRel.nAcademics
{
    public class OfferSection : BaseObj
    {
        [DataMember]
        public Nullable<int> SectionId { get; set; }
        [DataMember]
        public Nullable<int> LeadSectionId { get; set; }
        [DataMember]
        public string SectionIdentifier { get; set; }
        [DataMember]
        public Nullable<int> BlockId { get; set; }
        [DataMember]
        public Nullable<int> RoomId { get; set; }
        [DataMember]
        public bool DeleteSection { get; set; }
        [DataMember]
        public List<OfferingSectionTeacher> TeacherList { get; set; }
        [DataMember]
        public List<OfferingSectionStudent> StudentList { get; set; }

        public class OfferingSectionTeacher
        {
            [DataMember]
            public int FacultyUserId { get; set; }
            [DataMember]
            public Nullable<int> Role { get; set; }
            [DataMember]
            public Nullable<bool> Head { get; set; }

            // Members that only ModOfferSection.cs had (that copy stays out of the build).
            [DALColumn("lead_section_id")]
            [DataMember]
            public int LeadSectionId { get; set; }
        }

        public class OfferingSectionStudent
        {
            [DataMember]
            public int StudentUserId { get; set; }
            [DataMember]
            public DateTime EnrollDate { get; set; }
            [DataMember]
            public Nullable<int> DropType { get; set; }
            [DataMember]
            public Nullable<DateTime> DropDate { get; set; }
            [DataMember]
            public bool DeleteInd { get; set; }
        }


        public static void OfferSectionSave(int schoolId, int durationId, int offeringId, int parentSectionId, List<OfferSection> sectionList, int lastModifyUserId, bool singleSave)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder("");
            XmlWriter writer;
            if (null != sectionList)
            {
                writer = XmlWriter.Create(sb, settings);
                writer.WriteStartElement("sections");
                foreach (OfferSection section in sectionList)
                {
                    writer.WriteStartElement("section");
                    writer.WriteAttributeString("sid", section.SectionId.ToString());
                    writer.WriteAttributeString("lsid", section.LeadSectionId.ToString());
                    if (!string.IsNullOrEmpty(section.SectionIdentifier)) { writer.WriteAttributeString("identifier", section.SectionIdentifier); }
                    if (section.BlockId != null) { writer.WriteAttributeString("block_id", section.BlockId.ToString()); }
                    if (section.RoomId != null) { writer.WriteAttributeString("room_id", section.RoomId.ToString()); }
                    if (section.DeleteSection) { writer.WriteAttributeString("rmv", "true"); }

                    writer.WriteStartElement("Groupowners");
                    foreach (OfferingSectionTeacher teacher in section.TeacherList ?? new List<OfferingSectionTeacher>())
                    {
                        if (teacher.FacultyUserId > 0)
                        {
                            writer.WriteStartElement("Groupowner");
                            writer.WriteAttributeString("user_id", teacher.FacultyUserId.ToString());
                            writer.WriteAttributeString("type", teacher.Role.ToString());
                            writer.WriteAttributeString("head", teacher.Head.ToString());
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("members");
                    foreach (OfferingSectionStudent student in section.StudentList ?? new List<OfferingSectionStudent>())
                    {
                        if (student.StudentUserId > 0)
                        {
                            writer.WriteStartElement("member");
                            writer.WriteAttributeString("user_id", student.StudentUserId.ToString());
                            writer.WriteAttributeString("enroll_date", student.EnrollDate.ToShortDateString());
                            writer.WriteAttributeString("delete_ind", student.DeleteInd.ToString());
                            if (student.DeleteInd)
                            {
                                writer.WriteAttributeString("drop_type", student.DropType.ToString());
                                writer.WriteAttributeString("drop_date", student.DropDate.ToString());
                            }
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement(); //End Section  
                }
                writer.WriteEndElement();//End Sections
                writer.Close();
            }

            DbProviderFactory.GetDbProvider(schoolId).OfferSectionSave(durationId, offeringId, parentSectionId, sb.ToString(), lastModifyUserId, singleSave);
        }

        // Members that only ModOfferSection.cs had (that copy stays out of the build).
        [DALColumn("offering_id")]
        [DataMember]
        public int OfferingId { get; set; }
        [DataMember]
        [DALColumn("faculty_user_id")]
        public int? FacultyUserId { get; set; }
        [DataMember]
        public List<nCustomFields.UserDefinedFieldData> CustomFields { get; set; }
        /// <summary>
        /// Each of these nullable flags is written as "1" or "0" when set, and left out of the XML
        /// entirely when null.
        /// </summary>
        [DataMember]
        public bool? SectionIdentifier_UpdateInd { get; set; }
  
        [DataMember]
        public bool? BlockId_UpdateInd { get; set; }
     
        [DataMember]
        public bool? RoomId_UpdateInd { get; set; }
        /// <summary>
        /// When true, OfferSectionSave replaces TeacherList with an empty list on the caller's
        /// object before writing it, so an empty Groupowners element is sent.
        /// </summary>
        [DataMember]
        public bool? ClearTeachers { get; set; }
        /// <summary>
        /// When true, OfferSectionSave replaces CustomFields with an empty list on the caller's
        /// object, so an empty fields element is sent.
        /// </summary>
        [DataMember]
        public bool? ClearCustomFields { get; set; }
        /// <summary>
        /// Settings for creating sections in bulk for one level and duration across the listed
        /// departments.
        /// </summary>
        [DataContract]
        public class BulkSection
        {
            [DataMember]
            public int LevelNum { get; set; }

            [DataMember]
            public int DurationId { get; set; }




            [DataMember]
            public cEnum.CreateCourseSection CreateCourseSection { get; set; }


            [DataMember]
            public cEnum.CalculatedLowerMin CalculatedLowerMin { get; set; }


            [DataMember]
            public cEnum.CalculatedHigherMax CalculatedHigherMax { get; set; }

            [DataMember]
            public cEnum.CourseWithoutRequest CourseWithoutRequest { get; set; }

            [DataMember]
            public bool ClearExisting { get; set; }

            [DataMember]
            public List<nSchool.Department> DepartmentList { get; set; }
        }
        /// <summary>
        /// Flags read back from the provider's check on the same level, duration and departments.
        /// </summary>
        [DataContract]
        public class BulkSectionCheck
        {
            [DALColumn("has_faculty")]
            [DataMember]
            public bool HasFaculty { get; set; }

            [DataMember]
            [DALColumn("has_enrollment")]
            public bool HasEnrollment { get; set; }

            [DALColumn("has_meeting_times")]
            [DataMember]
            public bool HasMeetingTimes { get; set; }


            [DataMember]
            [DALColumn("has_custom_fields")]
            public bool HasCustomFields { get; set; }

            [DataMember]
            [DALColumn("has_rooms")]
            public bool HasRooms { get; set; }
        }
        /// <summary>
        /// Runs the bulk create in one provider call. A null DepartmentList fails in
        /// BuildDepartmentsXml before any call to the database.
        /// </summary>
        public static void BulkSectionCreate(int schoolId, int masterUserId, BulkSection bulkSection)
        {
            try
            {
                DbProviderFactory.GetDbProvider<IDbDataProviderForGroups>(schoolId).BulkSectionCreate(bulkSection.LevelNum,
                                                                                                                 bulkSection.DurationId,
                                                                                                                 masterUserId,
                                                                                                                 bulkSection.CreateCourseSection,
                                                                                                                 bulkSection.CalculatedLowerMin,
                                                                                                                 bulkSection.CalculatedHigherMax,
                                                                                                                 bulkSection.CourseWithoutRequest,
                                                                                                                 bulkSection.ClearExisting,
                                                                                                                 BuildDepartmentsXml(bulkSection.DepartmentList));
            }
            catch (Exception ex)
            {
                // The failure is found by matching the constraint name in the message text, then
                // reported as the ERR_CLEAR_COURSE_HAS_GRADE rule violation.
                if (ex.Message.Contains("FK_ac_enrollment_grade3_ac_enrollment"))
                {
                    throw new cBLException("ERR_CLEAR_COURSE_HAS_GRADE", ExceptionCode.RuleViolation);
                }
                else if (ex.Message.Contains("ERR_CLEAR_COURSE_HAS_ATTENDANCE"))
                {
                    // The provider's message already carries the key, so it is passed on unchanged
                    // as a rule violation.
                    throw new cBLException(ex.Message, ExceptionCode.RuleViolation);
                }
                else
                {
                    // Any other failure is rethrown with its original stack.
                    throw;
                }
            }
        }
        /// <summary>
        /// Reports, before BulkSectionCreate, whether the target sections already have faculty,
        /// enrollment, meeting times, custom fields or rooms. The flags are filled from the
        /// result's matching columns.
        /// </summary>
        public static BulkSectionCheck BulkSectionCreateCheck(int schoolId, int levelNum, int durationId, List<nSchool.Department> department)
        {
            return cCBO.FillType<BulkSectionCheck>(DbProviderFactory.GetDbProvider<IDbDataProviderForGroups>(schoolId).BulkSectionCreateCheck(levelNum, durationId, BuildDepartmentsXml(department)));
        }
        /// <summary>
        /// With departments 4 and 9 this gives a dept element with two d children,
        /// department_id="4" and department_id="9". An empty list gives an empty dept element, and
        /// a null list throws.
        /// </summary>
        private static string BuildDepartmentsXml(List<nSchool.Department> items)
        {
            XElement xml = new XElement("dept");
            XElement elm;
            foreach (nSchool.Department objItem in items)
            {
                elm = new XElement("d");
                elm.SetAttributeValue("department_id", objItem.DepartmentId);
                xml.Add(elm);
            }

            return xml.ToString();

        }
    }
}
