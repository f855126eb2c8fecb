/*
 * Holds a course offering: its course fields, the departments and grade levels it is linked to,
 * and its sections. On save, the department and grade level links become one flat XML list of Item
 * elements, and rec_type tells the two kinds apart. GetOffering reads the same split back from the
 * second of three result sets. Creation, deletion and validation override BaseObj hooks, and
 * deletion first asks SectionBase whether any section still uses the offering. The setters of the
 * course fields mark the object dirty.
 */
namespace sellaRel.nGroups
{
    using sellaRel.nBlExceptions;
    using sellaRel.nSchoolInfo;
    using quateBex;
    using quateBex.nBusObjInterfaces.nGroups;
    using quateBex.nDalInterfaces;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    [KnownType(typeof(Department)), DataContract(Namespace="")]
    public class Offering : BaseObj, IOffering
    {
        /// <summary>
        /// The element and attribute names for department and grade level links. The builders and
        /// GetOffering below write these same strings literally, so a change here must be made
        /// there too.
        /// </summary>
        protected const string DepartmentGradeItemId = "pk";
        protected const string DepartmentGradeItemName = "Item";
        protected const string DepartmentGradeItemType = "rec_type";
        protected const string DepartmentGradeXmlRoot = "Data";
        private string _courseCode;
        private int _courseLength;
        private string _courseTitle;
        private string _courseDescription;
        private cEnum.OfferingTypeEnum _offeringType;
        private cEnum.GroupPermissionLevel _groupPermission;
        private bool _active;
        private bool _published;
        private int _levelNum;

        /// <summary>
        /// The lists start empty, so GetOffering can add to them directly, and a new offering
        /// serializes to &lt;Data /&gt; instead of failing.
        /// </summary>
        public Offering()
        {
            this.DepartmentList = new List<Department>();
            this.GradeLevelList = new List<GradeLevel>();
        }

        public XElement BuildDepartmentGradeXml()
        {
            return BuildDepartmentGradeXml(this.DepartmentList, this.GradeLevelList);
        }

        public static XElement BuildDepartmentGradeXml(IEnumerable<Department> departments, IEnumerable<GradeLevel> gradeLevels)
        {
            // Departments come before grade levels; department 4 and grade 9 give <Data><Item
            // pk="4" rec_type="0" /><Item pk="9" rec_type="1" /></Data>, and null or empty inputs
            // add nothing.
            XElement content = new XElement("Data");
            if ((departments != null) && (Enumerable.Count<Department>(departments) > 0))
            {
                // Add enumerates the projection at once, so an invalid department throws here and
                // no partial XML is returned.
                content.Add(Enumerable.Select<Department, XElement>(departments, (Func<Department, XElement>) delegate (Department department) {
                    return DepartmentElement(department);
                }));
            }
            if ((gradeLevels != null) && (Enumerable.Count<GradeLevel>(gradeLevels) > 0))
            {
                content.Add(Enumerable.Select<GradeLevel, XElement>(gradeLevels, (Func<GradeLevel, XElement>) delegate (GradeLevel gradeLevel) {
                    return GradeLevelElement(gradeLevel);
                }));
            }
            return content;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Unformatted, so the provider gets the XML on a single line without indentation.
            string str = this.BuildDepartmentGradeXml().ToString(SaveOptions.DisableFormatting);
            // A fixed empty Photos element is sent, so no photos are saved with the offering.
            string photoXml = "<Photos/>";
            // The inactive argument is the inverse of IsActive, and the permission enum is
            // narrowed to a 16-bit value. Convert.ToInt16 throws OverflowException if the value is
            // outside that range. The result is whatever OfferingSave returns.
            return DbProviderFactory.GetDbProvider(_school_id.Value).OfferingSave(this.OfferingType, this.CourseCode, this.CourseTitle, this.CourseDescription, this.CourseLength, this.LevelNum, this.IsPublished, !this.IsActive, Convert.ToInt16((int) this.GroupPermission), loggedInUserId, str, photoXml);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Any section that still refers to this offering blocks the delete, and the exception
            // is thrown before the provider is called.
            IEnumerable<SectionBase> enumerable = SectionBase.GetSectionsByOffering(school_id.Value, loggedInUserId, this.OfferingId, 0, string.Empty);
            if ((enumerable != null) && (Enumerable.Count<SectionBase>(enumerable) > 0))
            {
                throw new cBLException("Cannot delete offerings with sections", ExceptionCode.GroupHasSections);
            }
            DbProviderFactory.GetDbProvider(_school_id.Value).OfferingDelete(this.OfferingId, loggedInUserId);
            // On success the caller gets back the id of the offering that was deleted.
            return this.OfferingId;
        }

        public static Offering GetOffering(int schoolId, int loggedInUserId, int offeringId)
        {
            Offering result;
            // The reader returns three result sets in order: the offering row, its department and
            // grade level links, then its sections. The using block disposes the reader after all
            // three are read.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).OfferingGet(offeringId))
            {
                result = cCBO.FillType<Offering>(reader, false);
                // Moves to the link rows; without this the loop would read the offering row again.
                reader.NextResult();
                while (reader.Read())
                {
                    // Unboxing to short means rec_type must arrive as a 16-bit integer, or the
                    // cast throws InvalidCastException. Values other than 0 and 1 are skipped.
                    switch (((short) reader["rec_type"]))
                    {
                        // 0 and 1 match ItemRecordType. Only the id is set on each Department or
                        // GradeLevel, so other fields stay at their defaults.
                        case 0:
                        {
                            Department item = new Department {
                                department_id = (int) reader["pk"]
                            };
                            result.DepartmentList.Add(item);
                            break;
                        }
                        case 1:
                        {
                            GradeLevel level = new GradeLevel {
                                grade_id = (int?) reader["pk"]
                            };
                            result.GradeLevelList.Add(level);
                            break;
                        }
                    }
                }
                reader.NextResult();
                // Third result set: the sections of this offering.
                result.SectionList = cCBO.FillList<SectionBase>(reader, false);
            }
            return result;
        }

        public static List<Offering> GetAllOfferings(int schoolId, int loggedInUserId, cEnum.OfferingTypeEnum offeringType)
        {
            // All filters null, so every offering of the given type is returned.
            return GetOfferings(schoolId, loggedInUserId, offeringType, null, null, null, null, null, null);
        }

        public static List<Offering> GetOfferings(int schoolId, int loggedInUserId, cEnum.OfferingTypeEnum offeringType, int? level, int? grade, int? recordType, int? status, string title, string code)
        {
            return cCBO.FillList<Offering>(DbProviderFactory.GetDbProvider(schoolId).OfferingsGet(offeringType, level, grade, recordType, status, title, code));
        }

        public static XElement GradeLevelElement(GradeLevel gradeLevel)
        {
            if (gradeLevel == null)
            {
                throw new cBLException("gradeLevel cannot be null.");
            }
            int? grade_id = gradeLevel.grade_id;
            // Zero or negative ids throw. A null grade_id passes this check.
            if (((grade_id.GetValueOrDefault() <= 0) && grade_id.HasValue) && grade_id.HasValue)
            {
                throw new cBLException("grade_id must be greater than zero.");
            }
            XElement element = new XElement("Item");
            // With a null grade_id, SetAttributeValue adds no pk attribute, so the element carries
            // only rec_type.
            element.SetAttributeValue("pk", gradeLevel.grade_id);
            element.SetAttributeValue("rec_type", (int) ItemRecordType.GradeLevel);
            return element;
        }

        /// <summary>
        /// Title, a positive course length, a positive level and at least one department are
        /// required; grade levels are optional. Every check runs before one cBLException with
        /// InvalidData is thrown.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            string str = "";
            if (string.IsNullOrEmpty(this.CourseTitle))
            {
                str = str + "CourseTitle is required";
            }
            if (this.CourseLength <= 0)
            {
                str = str + ((str.Length > 0) ? ", " : "") + "CourseLength must be greater than zero";
            }
            if (this.LevelNum <= 0)
            {
                str = str + ((str.Length > 0) ? ", " : "") + "LevelNum must be greater than zero";
            }
            if ((this.DepartmentList == null) || (this.DepartmentList.Count == 0))
            {
                str = str + ((str.Length > 0) ? ", " : "") + "At least one Department must be supplied";
            }
            if (!string.IsNullOrEmpty(str))
            {
                throw new cBLException("Invalid Object Data: " + str, ExceptionCode.InvalidData);
            }
        }

        public static XElement DepartmentElement(Department department)
        {
            if (department == null)
            {
                throw new cBLException("department cannot be null.");
            }
            // Id 0 or below is refused, so every Item written for a department carries a positive
            // pk.
            if (department.department_id <= 0)
            {
                throw new cBLException("department_id must be greater than zero.");
            }
            XElement element = new XElement("Item");
            element.SetAttributeValue("pk", department.department_id);
            element.SetAttributeValue("rec_type", (int) ItemRecordType.Department);
            return element;
        }

        [DataMember, DALColumn("offering_id")]
        public int OfferingId
        {
            get
            {
                // Backed by the inherited internal_id. A null id reads as 0, which is what an
                // unsaved offering reports.
                int? internal_id = this.internal_id;
                return ((internal_id == null) ? 0 : internal_id.GetValueOrDefault());
            }
            set
            {
                // Marks the object dirty before storing, even when the value does not change; the
                // other tracked setters do the same.
                base.MakeDirty();
                this.internal_id = new int?(value);
            }
        }

        [DataMember, DALColumn("offering_type")]
        public cEnum.OfferingTypeEnum OfferingType
        {
            get
            {
                return this._offeringType;
            }
            set
            {
                base.MakeDirty();
                this._offeringType = value;
            }
        }

        [DataMember, DALColumn("course_length")]
        public int CourseLength
        {
            get
            {
                return this._courseLength;
            }
            set
            {
                base.MakeDirty();
                this._courseLength = value;
            }
        }

        [DALColumn("course_code"), DataMember]
        public string CourseCode
        {
            get
            {
                return this._courseCode;
            }
            set
            {
                base.MakeDirty();
                this._courseCode = value;
            }
        }

        [DataMember, DALColumn("course_title")]
        public string CourseTitle
        {
            get
            {
                return this._courseTitle;
            }
            set
            {
                base.MakeDirty();
                this._courseTitle = value;
            }
        }

        [DataMember, DALColumn("course_description")]
        public string CourseDescription
        {
            get
            {
                return this._courseDescription;
            }
            set
            {
                base.MakeDirty();
                this._courseDescription = value;
            }
        }

        /// <summary>
        /// Unlike the properties above, these auto-properties do not call MakeDirty, so changing
        /// them alone does not mark the object dirty.
        /// </summary>
        [DataMember, DALColumn("block_type_id")]
        public int? BlockTypeId { get; set; }

        [DALColumn("block_list"), DataMember]
        public string BlockList { get; set; }

        [DataMember, DALColumn("room_type_id")]
        public int? RoomTypeId { get; set; }

        [DataMember, DALColumn("room_id")]
        public int? RoomId { get; set; }

        [DataMember, DALColumn("building_id")]
        public int? BuildingId { get; set; }

        [DataMember, DALColumn("standard_grade_plan_group_id")]
        public int? StandardGradePlanGroupId { get; set; }

        [DALColumn("assessment_grade_plan_group_id"), DataMember]
        public int? AssessmentGradePlanGroupId { get; set; }

        [DataMember, DALColumn("attendance_required")]
        public bool AttendanceRequired { get; set; }

        /// <summary>
        /// Marking it obsolete with error set makes the compiler reject direct use, so it can only
        /// be reached by reflection. It maps the inactive column onto the inverse of IsActive.
        /// </summary>
        [WebApiNotExposed, Obsolete("Property intended for use by CBO only.  Please use IsActive.", true), DALColumn("inactive")]
        public bool Inactive
        {
            get
            {
                return !this.IsActive;
            }
            set
            {
                base.MakeDirty();
                this.IsActive = !value;
            }
        }

        /// <summary>
        /// Has no column of its own; it is filled through Inactive.
        /// </summary>
        [DataMember]
        public bool IsActive
        {
            get
            {
                return this._active;
            }
            set
            {
                base.MakeDirty();
                this._active = value;
            }
        }

        [DataMember, DALColumn("publish_ind")]
        public bool IsPublished
        {
            get
            {
                return this._published;
            }
            set
            {
                base.MakeDirty();
                this._published = value;
            }
        }

        [DALColumn("level_num"), DataMember]
        public int LevelNum
        {
            get
            {
                return this._levelNum;
            }
            set
            {
                base.MakeDirty();
                this._levelNum = value;
            }
        }

        [DataMember]
        public cEnum.GroupPermissionLevel GroupPermission
        {
            get
            {
                return this._groupPermission;
            }
            set
            {
                base.MakeDirty();
                this._groupPermission = value;
            }
        }

        [DataMember]
        public System.Collections.Generic.List<SectionBase> SectionList { get; set; }

        [DataMember]
        public System.Collections.Generic.List<sellaRel.nSchoolInfo.Department> DepartmentList { get; set; }

        [DataMember]
        public System.Collections.Generic.List<sellaRel.nSchoolInfo.GradeLevel> GradeLevelList { get; set; }

        /// <summary>
        /// Department is 0 and GradeLevel is 1. These values are written as rec_type and matched by
        /// the switch in GetOffering, so reordering them would swap the two kinds when read back.
        /// </summary>
        protected enum ItemRecordType
        {
            Department,
            GradeLevel
        }
    }
}
