/*
 * Represents a course offering with its departments, grade levels and sections, and maps it to and
 * from the school's groups data provider. Reads go through GetOffering, which consumes three
 * result sets in order, or through GetOfferings for filtered lists. Writes go through the BaseObj
 * overrides, which validate a new record, serialize departments and grade levels into one
 * Data/Item XML fragment and pass it with the scalar fields to OfferingSave. The same pk and
 * rec_type names are used both to write that XML and to read the department and grade rows back.
 * Deletion is refused while any section belongs to the offering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Linq.Expressions;

using System.Runtime.Serialization;

using System.Reflection;
using System.Xml.Linq;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlServices;
using sellaRel.nBlExceptions;
using clEnum;
using clEnum.cEnum;
using sellaRel.nSchoolInfo;
using System.CodeDom;

namespace sellaRel.nGroups
{
    // Send pk and rec_type values for inclusion in 
    // Department_Grade_Item xml data to OfferingSave
    [KnownType(typeof(Department))]
    [DataContract(Namespace = "")]
    public class Offering : BaseObj
    {
        #region declarations

        /// <summary>
        /// These names are shared by the XML builders and by GetOffering's reader, so changing one
        /// changes both the saved fragment and the columns read back.
        /// </summary>
        protected const string DepartmentGradeXmlRoot = "Data";
        protected const string DepartmentGradeItemName = "Item";
        protected const string DepartmentGradeItemId = "pk";
        protected const string DepartmentGradeItemType = "rec_type";

        /// <summary>
        /// Written into rec_type as 0 or 1 and compared against the same column when reading, so
        /// department rows and grade rows are told apart only by these numbers.
        /// </summary>
        protected enum ItemRecordType
        {
            Department = 0,
            GradeLevel = 1
        }

        private OfferingTypeEnum _offeringType;
        private int _courseLength;
        private string _courseCode;
        private string _courseTitle;
        private string _courseDescription;
        private bool _active; // Changed from @inactive
        private bool _published;
        private int _levelNum;
        private GroupPermissionLevel _groupPermission;
        private List<SectionBase> _sectionList;
        private List<Department> _departmentList;
        private List<GradeLevel> _gradeLevelList;

        #endregion

        #region properties

        [DataMember]
        [DALColumn("offering_id")]
        public int OfferingId
        {
            // Backed by the inherited internal_id: an unset id reads as 0, and assigning a value
            // marks the object dirty.
            get { return (this.internal_id ?? 0); }
            set
            {
                this.MakeDirty();
                this.internal_id = value;
            }
        }

        [DataMember]
        [DALColumn("offering_type")]
        public OfferingTypeEnum OfferingType
        {
            get { return _offeringType; }
            set { MakeDirty(); _offeringType = value; }
        }

        [DataMember]
        [DALColumn("course_length")]
        public int CourseLength
        {
            get { return _courseLength; }
            set { MakeDirty(); _courseLength = value; }
        }

        [DataMember]
        [DALColumn("course_code")]
        public string CourseCode
        {
            get { return _courseCode; }
            set { MakeDirty(); _courseCode = value; }
        }

        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle
        {
            get { return _courseTitle; }
            set { MakeDirty(); _courseTitle = value; }
        }

        [DataMember]
        public string CourseDescription
        {
            get { return _courseDescription; }
            set { MakeDirty(); _courseDescription = value; }
        }

        /// <summary>
        /// Marked obsolete with error set, so direct use fails to compile, while reflection-based
        /// mapping through the inactive column can still reach it. It stores the inverse of
        /// IsActive, so inactive=true sets IsActive to false.
        /// </summary>
        [Obsolete("Property intended for use by CBO only.  Please use IsActive.", true)]
        [DALColumn("inactive")]
        [WebApiNotExposed]
        public bool Inactive
        {
            get { return !IsActive; }
            set { MakeDirty(); IsActive = !value; }
        }

        [DataMember]
        public bool IsActive
        {
            get { return _active; }
            set { MakeDirty(); _active = value; }
        }

        [DataMember]
        [DALColumn("publish_ind")]
        public bool IsPublished
        {
            get { return _published; }
            set { MakeDirty(); _published = value; }
        }

        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum
        {
            get { return _levelNum; }
            set { MakeDirty(); _levelNum = value; }
        }

        [DataMember]
        public GroupPermissionLevel GroupPermission
        {
            get { return _groupPermission; }
            set { MakeDirty(); _groupPermission = value; }
        }

        /// <summary>
        /// The list setters do not call MakeDirty, so replacing a list does not by itself mark the
        /// object as changed.
        /// </summary>
        [DataMember]
        public List<SectionBase> SectionList
        {
            get { return _sectionList; }
            set { _sectionList = value; }
        }

        [DataMember]
        public List<Department> DepartmentList
        {
            get { return _departmentList; }
            set { _departmentList = value; }
        }

        [DataMember]
        public List<GradeLevel> GradeLevelList
        {
            get { return _gradeLevelList; }
            set { _gradeLevelList = value; }
        }

        public XElement BuildDepartmentGradeXml()
        {
            return BuildDepartmentGradeXml(DepartmentList, GradeLevelList);
        }

        /// <summary>
        /// Departments are added before grade levels. For departments 4 and 7 and grade 9 the
        /// result is &lt;Data&gt;&lt;Item pk="4" rec_type="0" /&gt;&lt;Item pk="7" rec_type="0"
        /// /&gt;&lt;Item pk="9" rec_type="1" /&gt;&lt;/Data&gt;, and null or empty inputs give
        /// &lt;Data /&gt;. A null entry or a non-positive id throws cBLException from the element
        /// builders while Add enumerates the sequence.
        /// </summary>
        public static XElement BuildDepartmentGradeXml(IEnumerable<Department> departments, IEnumerable<GradeLevel> gradeLevels)
        {
            var xml = new XElement(DepartmentGradeXmlRoot);

            // Count() enumerates the sequence once for the check and Add enumerates it again, so
            // the source must yield the same items both times.
            if (departments != null && departments.Count() > 0)
                xml.Add(departments.Select(department => DepartmentElement(department)));

            if (gradeLevels != null && gradeLevels.Count() > 0)
                xml.Add(gradeLevels.Select(gradeLevel => GradeLevelElement(gradeLevel)));

            return xml;
        }

        public static XElement GradeLevelElement(GradeLevel gradeLevel)
        {
            // Null entries and non-positive ids are rejected so that each Item carries a positive
            // pk.
            if (gradeLevel == null) throw new cBLException("gradeLevel cannot be null.");
            if (gradeLevel.grade_id <= 0) throw new cBLException("grade_id must be greater than zero.");
            var element = new XElement(DepartmentGradeItemName);
            element.SetAttributeValue(DepartmentGradeItemId, gradeLevel.grade_id);
            element.SetAttributeValue(DepartmentGradeItemType, (int)ItemRecordType.GradeLevel);
            return element;
        }

        public static XElement DepartmentElement(Department department)
        {
            if (department == null) throw new cBLException("department cannot be null.");
            if (department.department_id <= 0) throw new cBLException("department_id must be greater than zero.");
            var element = new XElement(DepartmentGradeItemName);
            element.SetAttributeValue(DepartmentGradeItemId, department.department_id);
            element.SetAttributeValue(DepartmentGradeItemType, (int)ItemRecordType.Department);
            return element;
        }
        
        #endregion
        
        #region eds_scheduler_block_type,

        [DataMember]
        [DALColumn("block_type_id")]
        public int? BlockTypeId { get; set; }

        [DataMember]
        [DALColumn("block_list")]
        public string BlockList { get; set; }

        [DataMember]
        [DALColumn("room_type_id")]
        public int? RoomTypeId { get; set; }

        [DataMember]
        [DALColumn("room_id")]
        public int? RoomId { get; set; }

        [DataMember]
        [DALColumn("building_id")]
        public int? BuildingId { get; set; }

        #endregion

        #region instantiation

        public Offering()
        {
            this.DepartmentList = new List<Department>();
            this.GradeLevelList = new List<GradeLevel>();
        }

        #endregion

        #region public

        public static Offering GetOffering(int schoolId, int loggedInUserId, int offeringId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, MethodBase.GetCurrentMethod().Name, ActionType.Unspecified);
            // The using block disposes the reader after all three result sets have been read.
            using (IDataReader reader = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).OfferingGet(offeringId))
            {

                Offering offering = cCBO.FillType<Offering>(reader, false);

                // get departments and grade levels;
                reader.NextResult();

                while (reader.Read())
                {
                    // rec_type is unboxed as short, so the column must come back as a 16-bit value
                    // or the cast throws; rows with any value other than 0 or 1 are skipped.
                    // Adding to the lists relies on the constructor having created them.
                    switch ((short)reader[DepartmentGradeItemType])
                    {
                        case (short)ItemRecordType.Department:
                            offering.DepartmentList.Add(new Department
                            {
                                department_id = (int)reader[DepartmentGradeItemId]
                            });
                            break;

                        case (short)ItemRecordType.GradeLevel:
                            offering.GradeLevelList.Add(new GradeLevel
                            {
                                grade_id = (int?)reader[DepartmentGradeItemId]
                            });
                            break;
                    }
                }

                // get sections associated with the current offering
                reader.NextResult();
                offering.SectionList = cCBO.FillList<SectionBase>(reader, false);

                return offering;
            }
        }

        public static List<Offering> GetAllOfferings(int schoolId, int loggedInUserId, OfferingTypeEnum offeringType)
        {
            // set default values to null to retrieve all records
            return GetOfferings(schoolId, loggedInUserId, offeringType ,null, null, null, null, null, null);
        }

        /// <summary>
        /// The offering type and each nullable filter are forwarded unchanged to OfferingsGet, and
        /// FillList maps the returned rows to Offering objects.
        /// </summary>
        public static List<Offering> GetOfferings(int schoolId, int loggedInUserId, OfferingTypeEnum offeringType,
                int? level, int? grade, int? recordType, int? status, string title, string code)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, MethodBase.GetCurrentMethod().Name);

            var offerings = cCBO.FillList<Offering>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId))
                .OfferingsGet(offeringType, level, grade, recordType, status, title, code));

            return offerings;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Collects every failed rule instead of stopping at the first. For an empty title and
        /// CourseLength 0 the message is "Invalid Object Data: CourseTitle is required,
        /// CourseLength must be greater than zero". At least one department is required, but grade
        /// levels are not.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            string validationMessage = "";

            if (string.IsNullOrEmpty(this.CourseTitle))
                validationMessage += "CourseTitle is required";

            if (!(this.CourseLength > 0))
                validationMessage += ((validationMessage.Length > 0) ? ", " : "") + "CourseLength must be greater than zero";
            
            if (!(this.LevelNum > 0))
                validationMessage += ((validationMessage.Length > 0) ? ", " : "") + "LevelNum must be greater than zero";

            if (this.DepartmentList == null || this.DepartmentList.Count == 0)
                validationMessage += ((validationMessage.Length > 0) ? ", " : "") + "At least one Department must be supplied";

            if (!string.IsNullOrEmpty(validationMessage))
                throw new cBLException("Invalid Object Data: " + validationMessage, ExceptionCode.MissingInformation);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this._school_id.Value, loggedInUserId, "OfferingSave",
                                ActionType.Update);

            // DisableFormatting gives a single-line fragment such as <Data><Item pk="4"
            // rec_type="0" /></Data>. A bad department or grade entry throws here, before the
            // provider is called.
            var departmentGradeXml = BuildDepartmentGradeXml().ToString(SaveOptions.DisableFormatting);

            // A fixed empty Photos element is always sent; no photo data from the object is used.
            string photos = "<Photos/>";
            // The provider takes an inactive flag, hence !IsActive, and the permission level as a
            // 16-bit value; Convert.ToInt16 throws OverflowException if the enum's value is
            // outside the short range. The provider's result is returned as is.
            return ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(this._school_id.Value)).OfferingSave(this.OfferingType,
                this.CourseCode, this.CourseTitle, this.CourseDescription, this.CourseLength, this.LevelNum,
                this.IsPublished, !this.IsActive, Convert.ToInt16(this.GroupPermission), loggedInUserId, departmentGradeXml, photos);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Sections are looked up first. Any section found blocks deletion with
            // CannotDeleteObject, and the provider delete is then never called.
            IEnumerable<SectionBase> sections = SectionBase.GetSectionsByOffering(this.school_id.Value, loggedInUserId, this.OfferingId, 0, string.Empty);
            if (sections != null && sections.Count() > 0)
            {
                throw new cBLException("Cannot delete offerings with sections", ExceptionCode.CannotDeleteObject);
            }
            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(this._school_id.Value))
                .OfferingDelete(this.OfferingId, loggedInUserId);
            // Returns the id of the offering just deleted.
            return this.OfferingId;
        }

        #endregion
    }
}
