/*
 * Persists course sections and bulk-creates sections through the groups data provider, and reads
 * the current day's schedule announcement through the schedule provider. OfferSectionSave turns a
 * list of OfferSection objects, with their nested teachers, students and custom fields, into one
 * XML string and sends it in a single provider call. BulkSectionCreateCheck and BulkSectionCreate
 * both send the chosen departments as XML built by BuildDepartmentsXml; the create call turns two
 * known database failures into rule-violation exceptions. ScheduleCurrentDay maps the announcement
 * rows and stops a parent viewer from reading another user's schedule.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using clEnum;

namespace sellaRel.nAcademics
{
    [DataContract]
    public class OfferSection
    {
        [DataMember]
        [DALColumn("section_id")]
        public int? SectionId { get; set; }

        [DALColumn("lead_section_id")]
        [DataMember]
        public int? LeadSectionId { get; set; }


        [DALColumn("offering_id")]
        [DataMember]
        public int OfferingId { get; set; }

        [DataMember]
        [DALColumn("section_identifier")]
        public string SectionIdentifier{ get; set; }

        [DataMember]
        [DALColumn("block_id")]
        public int? BlockId { get; set; }

        [DataMember]
        [DALColumn("room_id")]
        public int? RoomId { get; set; }

        [DataMember]
        [DALColumn("faculty_user_id")]
        public int? FacultyUserId { get; set; }

        /// <summary>
        /// Written as rmv="1" only when true; false writes no attribute at all.
        /// </summary>
        [DataMember]
        public Boolean DeleteSection{ get; set; }
      
        [DataMember]
        public List<OfferingSectionTeacher> TeacherList { get; set; }

        [DataMember]
        public List<OfferingSectionStudent> StudentList { get; set; }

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



        [DataContract]
        public class OfferingSectionTeacher
        {
            [DALColumn("lead_section_id")]
            [DataMember]
            public int LeadSectionId { get; set; }

            [DataMember]
            [DALColumn("faculty_user_id")]
            public int? FacultyUserId { get; set; }

            [DALColumn("role")]
            [DataMember]
            public int? Role { get; set; }

            [DataMember]
            [DALColumn("head")]
            public bool? Head { get; set; }
        }

        [DataContract]
        public class OfferingSectionStudent
        {
            [DataMember]
            public int StudentUserId { get; set; }

            [DataMember]
            public DateTime EnrollDate { get; set; }

            [DataMember]
            public int? DropType { get; set; } 

            [DataMember]
            public DateTime? DropDate { get; set; } 

            [DataMember]
            public bool DeleteInd { get; set; } 
        }
        #region section save

        /// <summary>
        /// Builds one sections/section XML document from sectionList and returns the provider's
        /// integer result. A null sectionList sends a null XML string. The loop body both reads
        /// and, for the clear flags, changes each item.
        /// </summary>
        public static int OfferSectionSave(int schoolId,

                                        int durationId, int offeringId, int parentSectionId,
                                        List<OfferSection> sectionList, int lastModifyUserId, bool singleSave)
        {
            string sectionXml = null;
            if (sectionList != null)
            {

                sectionXml = sectionList.ToXml<OfferSection>("sections", "section", delegate(XmlWriter writer, OfferSection item)
                {


                    // Nullable ToString gives an empty string when there is no value, so sid and
                    // lsid are always written, possibly empty.
                    writer.WriteAttributeString("sid", item.SectionId.ToString());

                    writer.WriteAttributeString("lsid", item.LeadSectionId.ToString());

                    if (!string.IsNullOrEmpty(item.SectionIdentifier))
                    {
                        writer.WriteAttributeString("identifier", item.SectionIdentifier);
                    }
                    // Only positive ids are written; null or 0 leaves block_id out, and room_id
                    // below works the same way.
                    if (item.BlockId > 0 && item.BlockId != null)
                    {
                        writer.WriteAttributeString("block_id", item.BlockId.ToString());
                    }
                    if (item.RoomId > 0 && item.RoomId != null)
                    {
                        writer.WriteAttributeString("room_id", item.RoomId.ToString());
                    }
                    // The single faculty_id attribute is used only when no TeacherList is given.
                    // Any list, even an empty one, takes its place.
                    if (item.FacultyUserId != null && item.TeacherList == null)
                    {
                        writer.WriteAttributeString("faculty_id", item.FacultyUserId.ToString());
                    }
                    if (item.SectionIdentifier_UpdateInd != null)
                    {
                        writer.WriteAttributeString("identifier_update_ind", item.SectionIdentifier_UpdateInd.Value ? "1" : "0");

                    }

                    if (item.BlockId_UpdateInd != null)
                    {
                        writer.WriteAttributeString("block_id_update_ind", item.BlockId_UpdateInd.Value ? "1" : "0");

                    }

                    if (item.RoomId_UpdateInd != null)
                    {
                        writer.WriteAttributeString("room_id_update_ind", item.RoomId_UpdateInd.Value ? "1" : "0");

                    }

                    if (item.DeleteSection)
                    {
                        writer.WriteAttributeString("rmv", "1");
                    }




                    // This must run before the TeacherList check below so that clearing writes an
                    // empty Groupowners element and not nothing.
                    if (item.ClearTeachers == true)
                        item.TeacherList = new List<OfferingSectionTeacher>();


                    // A non-null but empty list still writes Groupowners, which differs from
                    // students. Teachers with null or non-positive ids are skipped, and a null
                    // Role writes type="".
                    if (item.TeacherList != null)
                    {
                        writer.WriteStartElement("Groupowners");
                        foreach (OfferingSectionTeacher objcon in item.TeacherList)
                        {
                            if (objcon.FacultyUserId > 0 && objcon.FacultyUserId  != null)
                            {
                                writer.WriteStartElement("Groupowner");
                                writer.WriteAttributeString("user_id", objcon.FacultyUserId.ToString());
                                writer.WriteAttributeString("type", objcon.Role.ToString());
                                if (objcon.Head == true)
                                {
                                    writer.WriteAttributeString("head", "1");
                                }
                                writer.WriteEndElement();
                            }
                        }

                        writer.WriteEndElement();


                    }
                    // Students are written only for a non-empty list, so an empty list and a null
                    // list send the same XML.
                    if (item.StudentList != null && item.StudentList.Count > 0)
                    {
                        writer.WriteStartElement("members");
                        foreach (OfferingSectionStudent con in item.StudentList)
                        {
                            if (con.StudentUserId > 0)
                            {
                                writer.WriteStartElement("member");
                                writer.WriteAttributeString("user_id", con.StudentUserId.ToString());
                                writer.WriteAttributeString("enroll_date", con.EnrollDate.ToSortableDateString());
                                // Drop type and date are written only for rows marked for
                                // deletion; otherwise they are ignored even if set.
                                if (con.DeleteInd)
                                {
                                    writer.WriteAttributeString("delete_ind", "1");
                                    if (con.DropType != null)
                                        writer.WriteAttributeString("drop_type", con.DropType.ToString());
                                    if (con.DropDate != null)
                                        writer.WriteAttributeString("drop_date", con.DropDate.Value.ToString("s"));
                                }
                                writer.WriteEndElement();
                            }
                        }
                        writer.WriteEndElement();
                    }

                    // Like ClearTeachers, this must come before the null check so that an empty
                    // fields element is written.
                    if (item.ClearCustomFields == true)
                        item.CustomFields = new List<nCustomFields.UserDefinedFieldData>();

                    if (item.CustomFields != null)
                    {
                        writer.WriteStartElement("fields");
                        foreach (nCustomFields.UserDefinedFieldData con in item.CustomFields)
                        {
                            // Each custom field writes its own XML into the open fields element.
                            con.AddFieldXml(writer);
                        }
                        writer.WriteEndElement();
                    }

                });

            }

            
            return DbProviderFactory.GetDbProvider<IDbDataProviderForGroups>(schoolId).OfferSectionSave(durationId, offeringId, parentSectionId, sectionXml, lastModifyUserId, singleSave);
        }


        #endregion
        #region Bulk Save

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



        #endregion

    }

    /// <summary>
    /// Holds one row of the current day's schedule announcement for a user, with the date shown as
    /// text.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ScheduleCurrentDay : BaseObj
    {
        private DateTime _date;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _datestring;
        [DALColumn("today")]
        [DataMember]
        public DateTime Date
        {
            get { return _date; }
            set
            {_date = value;}
        }
        [DataMember]
        public string TodaysDate
        {
            get { 
                
                // A Date that was never set yields an empty string, not a formatted year-one date.
                if (_date == DateTime.MinValue)
                    return "";

                // The long date is formatted with the current culture on every read. A value given
                // to the setter is stored but never changes what the getter returns.
                return _datestring = _date.ToLongDateString(); }
            set { _datestring = value; }
        }
        [DataMember]
        [DALColumn("day_label")]
        public string DayLabel { get; set; }
        [DataMember]
        [DALColumn("school_level")]
        public string SchoolLevel { get; set; }
        [DALColumn("announcement")]
        [DataMember]
        public String Announcement { get; set; }
        [DataMember]
        [DALColumn("schedule_view_preference")]
        public int ScheduleViewPreference { get; set; }

        /// <summary>
        /// Returns the provider's announcement rows for userId on mydayDate, and performs no access
        /// check of its own.
        /// </summary>
        public static List<ScheduleCurrentDay> ScheduleCurrentDayAnnouncment(int schoolId, int userId,   DateTime? mydayDate, int loggedInUserId)
        {
   
            var xml = DbProviderFactory.GetDbProvider<quateBex.nDalInterfaces.IDbDataProviderForSchedule>(schoolId).ScheduleCurrentDayAnnouncment(userId, mydayDate, loggedInUserId);
            List<ScheduleCurrentDay> list = cCBO.FillList<ScheduleCurrentDay>(xml);

            return list;
        }


        public static List<ScheduleCurrentDay> ScheduleCurrentDayAnnouncmentParentStudent(int schoolId, int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId)
        {
            // A parent may only ask for their own data. For example, viewer 12 asking for userId
            // 15 throws, and so does a null viewerId. Other personas pass straight through to the
            // provider.
            if (viewerPersonaId == (int)cEnum.Personas.Parent)
            {
                if (userId != viewerId || viewerId == null)
                    throw new nBlExceptions.cBLAuthorizationException("Invalid Access");
            }
            var xml = DbProviderFactory.GetDbProvider<quateBex.nDalInterfaces.IDbDataProviderForSchedule>(schoolId).ScheduleCurrentDayAnnouncmentParentStudent(userId, mydayDate, viewerId, viewerPersonaId);
            List<ScheduleCurrentDay> list = cCBO.FillList<ScheduleCurrentDay>(xml);

            return list;
        }
    }

}
