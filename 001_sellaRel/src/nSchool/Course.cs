/*
 * Holds one course offering's columns, loads it with its comma-separated lists split into item
 * lists, and saves, updates or deletes it through the school's database provider. CourseGet reads
 * the flat row and turns the department, grade, block and tied-course strings into the
 * Departments, Blocks and TiedCourses lists. The *ListXml properties then turn those lists into
 * XML strings for the data layer. CreateObject and UpdateObject both go through CourseSave, which
 * turns named check-constraint failures into validation exceptions. The static prerequisite and
 * link-option queries return lists of Course objects with only the columns each query supplies.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using sellaRel.nBlExceptions;
using System.Text;
using Microsoft.VisualBasic;
using System.Xml;
using Newtonsoft.Json;
using System.IO;
using clEnum;

namespace sellaRel.nSchool
{
    [DataContract]
    public class Course : BaseObj, ICourse
    {
        [DataMember]
        [DALColumn("offering_id")]
        public int OfferingId { get; set; }

        [DALColumn("offering_type")]
        [DataMember]
        public clEnum.cEnum.OfferingTypeEnum OfferingType { get; set; }

        private string _courseTitle;
        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle
        {
            get { return _courseTitle; }
            // Every text property passes its incoming value through StringUtility.ScrubText, so
            // the backing field only ever holds the scrubbed value.
            set { _courseTitle = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("course_length")]
        public float CourseLength { get; set; }

        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }

        private string _courseCode;
        [DataMember]
        [DALColumn("course_code")]
        public string CourseCode
        {
            get { return _courseCode; }
            set { _courseCode = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("publish_ind")]
        public bool PublishInd { get; set; }

        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive { get; set; }

        private string _courseDescription;
        [DataMember]
        [DALColumn("course_description")]
        public string CourseDescription
        {
            get { return _courseDescription; }
            set { _courseDescription = nTools.StringUtility.ScrubText(value); }
        }

        private string _courseAbbreviation;
        [DALColumn("course_abbreviation")]
        [DataMember]
        public string CourseAbbreviation
        {
            get { return _courseAbbreviation; }
            set { _courseAbbreviation = nTools.StringUtility.ScrubText(value); }
        }

        private string _standardCode;
        [DataMember]
        [DALColumn("standard_code")]
        public string StandardCode
        {
            get { return _standardCode; }
            set { _standardCode = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("compulsory_credits")]
        public float? CompulsoryCredits { get; set; }

        [DataMember]
        [DALColumn("course_type")]
        public byte? CourseType { get; set; }

        [DataMember]
        [DALColumn("credits_attempted")]
        public float? CreditsAttempted { get; set; }

        [DataMember]
        [DALColumn("specify_credit_per_term")]
        public bool SpecifyCreditPerTerm { get; set; }

        [DataMember]
        [DALColumn("gpa_weight")]
        public float? GpaWeight { get; set; }

        [DataMember]
        [DALColumn("alt_gpa_weight")]
        public float? AltGpaWeight { get; set; }

        [DataMember]
        [DALColumn("gpa_point")]
        public float? GpaPoint { get; set; }

        [DataMember]
        [DALColumn("transcript_category")]
        public int? TranscriptCategory { get; set; }

        [DataMember]
        [DALColumn("standard_grade_plan_group_id")]
        public int? StandardGradePlanGroupId { get; set; }

        [DataMember]
        [DALColumn("assessment_grade_plan_group_id")]
        public int? AssessmentGradePlanGroupId { get; set; }

        [DataMember]
        [DALColumn("attendance_required")]
        public bool AttendanceRequired { get; set; }

        [DataMember]
        [DALColumn("num_requests_max")]
        public int? NumRequestsMax { get; set; }

        [DataMember]
        [DALColumn("num_enrollment_max")]
        public int? NumEnrollmentMax { get; set; }

        [DataMember]
        [DALColumn("pre_req_offering_id1")]
        public int? PreReqOfferingId1 { get; set; }

        [DataMember]
        [DALColumn("pre_req_offering_id2")]
        public int? PreReqOfferingId2 { get; set; }

        [DataMember]
        [DALColumn("and_ind")]
        public bool AndInd { get; set; }

        /// <summary>
        /// Comma-separated department ids as read from the row; CourseGet parses it into
        /// Departments with RecType 0.
        /// </summary>
        [DataMember]
        [DALColumn("departments")]
        public string DepartmentList { get; set; }

        /// <summary>
        /// Comma-separated ids read from the "grades" column; CourseGet parses them into the same
        /// Departments list with RecType 1, not into a separate list.
        /// </summary>
        [DataMember]
        [DALColumn("grades")]
        public string GradeList { get; set; }

        /// <summary>
        /// One entry of the combined department/grade list; RecType tells the two kinds apart (0
        /// from DepartmentList, 1 from GradeList).
        /// </summary>
        [DataContract]
        public class DepartmentsListItem
        {
            [DALColumn("department_id")]
            [DataMember]
            public int DepartmentId { get; set; }

            [DataMember]
            [DALColumn("rec_type")]
            public int RecType { get; set; }
        }

        [DALColumn("departments_ignore")]
        [DataMember(Name = "Departments")]
        public List<DepartmentsListItem> Departments { get; set; }

        public string DepartmentListXml
        {
            get
            {
                // A null list yields an empty string, not an empty root element. Example:
                // Departments [(3,0),(7,0),(9,1)] gives three "department" elements with
                // id/rec_type pairs 3/0, 7/0 and 9/1.
                if (Departments != null)
                    return Departments.ToXml("departments", "department",
                                            (writer, item) =>
                                            {
                                                writer.WriteAttributeString("id", item.DepartmentId.ToString());
                                                writer.WriteAttributeString("rec_type", item.RecType.ToString());
                                            });
                return "";
            }
        }

        [DALColumn("section_exist")]
        [DataMember]
        public bool SectionExist { get; set; }

        [DataMember]
        [DALColumn("transfer_exist")]
        public bool TransferExist { get; set; }

        [DataMember]
        [DALColumn("transcript_exist")]
        public bool TranscriptExist { get; set; }

        [DataMember]
        [DALColumn("standard_grade_exist")]
        public bool StandardGradeExist { get; set; }

        [DALColumn("assessment_grade_exist")]
        [DataMember]
        public bool AssessmentGradeExist { get; set; }

        [DataMember]
        [DALColumn("can_delete")]
        public bool CanDelete { get; set; }

        [DALColumn("num_enrollment_min")]
        [DataMember]
        public int? NumEnrollmentMin { get; set; }

        [DataMember]
        [DALColumn("block_type_id")]
        public int? BlockTypeId { get; set; }

        [DALColumn("room_type_id")]
        [DataMember]
        public int? RoomTypeId { get; set; }

        [DataMember]
        [DALColumn("building_id")]
        public int? BuildingId { get; set; }

        [DALColumn("room_id")]
        [DataMember]
        public int? RoomId { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("elective_ind")]
        public bool ElectiveInd { get; set; }

        [DataMember]
        [DALColumn("blocks")]
        public string BlockList { get; set; }

        [DataContract]
        public class BlocksListItem
        {
            [DALColumn("block_id")]
            [DataMember]
            public int BlockId { get; set; }
        }

        [DALColumn("blocks_ignore")]
        [DataMember(Name = "Blocks")]
        public List<BlocksListItem> Blocks { get; set; }

        /// <summary>
        /// Delegates to the static GenerateBlockXml so that CourseLinkOptionGet builds the same XML
        /// from a block list supplied by the caller.
        /// </summary>
        public string BlockListXml
        {
            get
            {
                return GenerateBlockXml(Blocks);
            }
        }

        [DataMember]
        [DALColumn("link_next_offering_id")]
        public int? LinkNextOfferingId { get; set; }

        [DALColumn("tied_courses")]
        [DataMember]
        public string TiedCoursesList { get; set; }

        /// <summary>
        /// Holds the raw text pieces of TiedCoursesList; they are never parsed as numbers, so
        /// whatever text a piece holds, including a leading space, reaches the XML unchanged.
        /// </summary>
        [DataMember]
        public List<string> TiedCourses { get; set; }

        [DataMember]
        [DALColumn("parent_link_offering")]
        public string ParentLinkOffering { get; set; }

        public string TiedCourseListXml
        {
            get
            {
                // Each string becomes the offering_id attribute as is. Example: TiedCoursesList
                // "5,8" gives two "course" elements with offering_id "5" and "8".
                if (TiedCourses != null)
                    return TiedCourses.ToXml("courses", "course",
                                            (writer, item) =>
                                            {
                                                writer.WriteAttributeString("offering_id", item);
                                            });
                return "";
            }
        }

        [DataMember]
        [DALColumn("num_section_min")]
        public int? NumSectionMin { get; set; }

        [DataMember]
        [DALColumn("num_section_target")]
        public int? NumSectionTarget { get; set; }

        [DataMember]
        [DALColumn("num_section_max")]
        public int? NumSectionMax { get; set; }

        [DataMember]
        [DALColumn("num_enrollment_target")]
        public int? NumEnrollmentTarget { get; set; }

        /// <summary>
        /// These flat prerequisite columns let each row from CoursePrerequisiteGet be read as a
        /// Course. Prerequisites below is the list form that is sent back as XML.
        /// </summary>
        [DataMember]
        [DALColumn("pre_req_offering_id")]
        public int PreReqOfferingId { get; set; }

        [DataMember]
        [DALColumn("prerequisite_type_id")]
        public int PrerequisiteTypeId { get; set; }

        [DataMember]
        [DALColumn("prerequisite_type")]
        public string PrerequisiteType { get; set; }

        [DataMember]
        [DALColumn("grade_plan_group_id")]
        public int GradePlanGroupId { get; set; }

        [DataMember]
        [DALColumn("grade_plan_description")]
        public string GradePlanGroupDescription { get; set; }

        [DataMember]
        [DALColumn("grade_minimum")]
        public string GradeMinimum { get; set; }

        /// <summary>
        /// One prerequisite to send back on save. A GradePlanGroupId of 0 and a GradeMinimum of
        /// null or "0" mean "not set" and are left out of the XML.
        /// </summary>
        [DataContract]
        public class PrerequisiteListItem
        {
            [DALColumn("PreReqOfferingId")]
            [DataMember]
            public int PreReqOfferingId { get; set; }

            [DALColumn("PrerequisiteTypeId")]
            [DataMember]
            public int PrerequisiteTypeId { get; set; }

            [DataMember]
            [DALColumn("GradePlanGroupId")]
            public int GradePlanGroupId { get; set; }

            [DataMember]
            [DALColumn("GradeMinimum")]
            public string GradeMinimum { get; set; }
        }

        [DataMember(Name = "Prerequisites")]
        public List<PrerequisiteListItem> Prerequisites { get; set; }

        public string PrerequisiteListXml
        {
            get
            {
                return GeneratePrerequisiteXml(Prerequisites);
            }
        }

        /// <summary>
        /// Returns an empty string for a null list. An empty list is still passed to ToXml.
        /// </summary>
        public static string GenerateBlockXml(List<BlocksListItem> blockList)
        {
            if (blockList != null)
                return blockList.ToXml("blocks", "block",
                                        (writer, item) =>
                                        {
                                            writer.WriteAttributeString("id", item.BlockId.ToString());
                                        });
            return "";
        }

        public static string GeneratePrerequisiteXml(List<PrerequisiteListItem> prerequisitesList)
        {
            if (prerequisitesList != null)
                return prerequisitesList.ToXml("prereqs", "prereq",
                                        (writer, item) =>
                                        {
                                            writer.WriteAttributeString("id", item.PreReqOfferingId.ToString().Trim());
                                            writer.WriteAttributeString("type", item.PrerequisiteTypeId.ToString().Trim());

                                            // Optional attributes are written only when they carry
                                            // a value. Example: item (PreReqOfferingId 12,
                                            // PrerequisiteTypeId 2, GradePlanGroupId 0,
                                            // GradeMinimum "0") gives only id="12" type="2". With
                                            // GradePlanGroupId 4 and GradeMinimum "C" it also gets
                                            // grade_plan="4" grade_minimum="C".
                                            if(item.GradePlanGroupId != 0)
                                                writer.WriteAttributeString("grade_plan", item.GradePlanGroupId.ToString().Trim());

                                            // Only null and the exact text "0" are filtered out;
                                            // an empty string is still written as an empty
                                            // grade_minimum attribute.
                                            if(item.GradeMinimum != null && item.GradeMinimum != "0")
                                                writer.WriteAttributeString("grade_minimum", item.GradeMinimum.ToString().Trim());
                                        });
            return "";
        }

        /// <summary>
        /// Loads one offering and always replaces the three lists with new ones, so after this call
        /// they are non-null, possibly empty, and built only from the comma strings.
        /// </summary>
        public static Course CourseGet(int schoolId, int offeringId, int loggedInUserId)
        {
            Course obj = cCBO.FillType<Course>((IDataReader)DbProviderFactory.GetDbProvider(schoolId).CourseGet(offeringId));
            obj.Departments = new List<DepartmentsListItem>();
            obj.Blocks = new List<BlocksListItem>();
            obj.TiedCourses = new List<string>();

            // int.Parse accepts surrounding spaces, so "3, 7" works, but an empty piece such as in
            // "3,,7" throws FormatException. Department ids are added before grade ids, so the
            // list order is all RecType 0 entries, then all RecType 1 entries.
            if (!string.IsNullOrEmpty(obj.DepartmentList))
            {
                foreach (string itm in obj.DepartmentList.Split(','))
                {
                    obj.Departments.Add(new DepartmentsListItem
                    {
                        DepartmentId = int.Parse(itm),
                        RecType = 0
                    });
                }
            }

            if (!string.IsNullOrEmpty(obj.GradeList))
            {
                foreach (string itm in obj.GradeList.Split(','))
                {
                    obj.Departments.Add(new DepartmentsListItem
                    {
                        DepartmentId = int.Parse(itm),
                        RecType = 1
                    });
                }
            }

            if (!string.IsNullOrEmpty(obj.BlockList))
            {
                foreach (string itm in obj.BlockList.Split(','))
                {
                    obj.Blocks.Add(new BlocksListItem
                    {
                        BlockId = int.Parse(itm)
                    });
                }
            }

            // Split keeps the pieces as text, so "5, 8" stores "5" and " 8".
            if (!string.IsNullOrEmpty(obj.TiedCoursesList))
            {
                foreach (string itm in obj.TiedCoursesList.Split(','))
                {
                    obj.TiedCourses.Add(itm);
                }
            }

            return obj;
        }

        public static List<Course> CoursePrerequisiteGet(int schoolId, int offeringId)
        {
            // Returns one Course per row; only the columns the query returns are filled, such as
            // the flat prerequisite fields.
            return cCBO.FillList<Course>((IDataReader)DbProviderFactory.GetDbProvider(schoolId).CoursePrerequisiteGet(offeringId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Clears any earlier id so a create always sends the object with OfferingId 0, then
            // stores the id the save returns as this object's key.
            OfferingId = 0;
            OfferingId = CourseSave(loggedInUserId);
            return OfferingId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // The save's return value is ignored here; the existing OfferingId is returned as the
            // key.
            CourseSave(loggedInUserId);
            return OfferingId;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // school_id.Value throws InvalidOperationException if school_id has no value. That is
            // a precondition for delete and save.
            DbProviderFactory.GetDbProvider(school_id.Value).CourseDelete(loggedInUserId, this);
            return 0;
        }

        public static void CourseStatusSave(int schoolId, int loggedInUserId, Course course)
        {
            DbProviderFactory.GetDbProvider(schoolId).CourseStatusSave(loggedInUserId, course);
        }

        public static List<Course> CourseLinkOptionGet(int schoolId, int offeringId, int blockTypeId, List<BlocksListItem> blockList)
        {
            // The caller's block list is serialized with the same method BlockListXml uses, so a
            // null list sends an empty string to the provider.
            return cCBO.FillList<Course>((IDataReader)DbProviderFactory.GetDbProvider(schoolId).CourseLinkOption(offeringId,blockTypeId, GenerateBlockXml(blockList)));
        }

        private int CourseSave(int loggedInUserId)
        {
            int savedOffering = 0;
            try
            {
                savedOffering= DbProviderFactory.GetDbProvider(school_id.Value).CourseSave(loggedInUserId, this);
            }
            catch(Exception ex)
            {
                // The exception message is searched for check-constraint names; the first match
                // wins and becomes a validation exception with a message key. The message key is
                // the only thing the caller gets from the original failure.
                if(ex.Message.Contains("CK_ac_offering_num_section_min"))
                    throw new cBLException("ERR_COURSE_INVALID_NUM_SECTION_MIN", ExceptionCode.VALIDATION);
                if (ex.Message.Contains("CK_ac_offering_num_section_max"))
                    throw new cBLException("ERR_COURSE_INVALID_NUM_SECTION_MAX", ExceptionCode.VALIDATION);
                if (ex.Message.Contains("CK_ac_offering_num_enrollment_min"))
                    throw new cBLException("ERR_COURSE_INVALID_NUM_ENROLLMENT_MIN", ExceptionCode.VALIDATION);
                if (ex.Message.Contains("CK_ac_offering_num_enrollment_max"))
                    throw new cBLException("ERR_COURSE_INVALID_NUM_ENROLLMENT_MAX", ExceptionCode.VALIDATION);

                // Any other failure is rethrown with "throw;", which keeps the original exception
                // and its stack trace.
                throw;
            }

            return savedOffering;
        }
    }
}
