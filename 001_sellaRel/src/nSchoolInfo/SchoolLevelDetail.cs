/*
 * Loads and saves school levels together with their offering types, grade levels and address. The
 * list method reads three result sets from one reader in a fixed order, then a separate address
 * list, and hangs each child on the level whose ID matches. The single-level method rebuilds one
 * level from rows that repeat the level columns beside one offering type each, and two private row
 * classes receive those intermediate rows. Create and update both go through Save, which writes
 * the level, then its address with the level id the provider returned, and turns a duplicate-name
 * database error into a business exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using sellaRel.nTools;
using clEnum;

namespace sellaRel.nSchoolInfo
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class SchoolLevelDetail : BaseObj, ISchoolLevel
    {
        /// <summary>
        /// These backing fields let Name and Abbreviation send every assignment through
        /// StringUtility.ScrubText, including those made while filling from the database or copying
        /// in SchoolLevelGet.
        /// </summary>
        private string _name;
        private string _abbreviation;

        #region Properties
        /// <summary>
        /// Null until filled or created. CreateObject sets it to 0 before the first save and then
        /// to the id the provider returns.
        /// </summary>
        [DALColumn("id")]
        [DALColumn("level_num")]
        [DataMember(Name = "ID")]
        public int? ID { get; set; }

        [DALColumn("level_description")]
        [DALColumn("description")]
        [DataMember(Name = "Name")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("abbreviation")]
        [DALColumn("level_abbreviation")]
        [DataMember(Name = "Abbreviation")]
        public string Abbreviation
        {
            get { return _abbreviation; }
            set
            {
                _abbreviation = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("sort_order")]
        [DataMember(Name = "SortOrder")]
        public int SortOrder { get; set; }

        [DALColumn("record_final_grades")]
        [DataMember(Name = "RecordFinalGrades")]
        public bool RecordFinalGrades { get; set; }

        [DALColumn("organize_by")]
        [DataMember(Name = "OrganizeBy")]
        public clEnum.cEnum.LevelOrganizeBy OrganizeBy { get; set; }

        [DALColumn("allow_faculty_managecourses")]
        [DataMember(Name = "FacultyCanManageCourses")]
        public bool FacultyCanManageCourses { get; set; }

        [DALColumn("allow_parent_managecourses")]
        [DataMember(Name = "ParentsCanManageCourses")]
        public bool ParentsCanManageCourses { get; set; }

        [DALColumn("allow_student_managecourses")]
        [DataMember(Name = "StudentsCanManageCourses")]
        public bool StudentsCanManageCourses { get; set; }

        [DALColumn("allow_faculty_manage_roster")]
        [DataMember(Name = "FacultyCanManageRoster")]
        public bool FacultyCanManageRoster { get; set; }

        [DALColumn("has_course_not_in_dept")]
        [DataMember(Name = "HasCourseNotInDept")]
        public bool HasCourseNotInDept { get; set; }

        [DALColumn("has_course_not_in_grade")]
        [DataMember(Name = "HasCourseNotInGrade")]
        public bool HasCourseNotInGrade { get; set; }

        [DALColumn("allow_faculty_edit_section_ident")]
        [DataMember(Name = "FacultyCanEditSectionIdentifier")]
        public bool FacultyCanEditSectionIdentifier { get; set; }

        /// <summary>
        /// This is null, not empty, when no offering row matched this level, so callers must check
        /// before iterating. The same holds for DisabledOfferingTypes and GradeLevels.
        /// </summary>
        [DataMember]
        public List<clEnum.cEnum.OfferingTypeEnum> OfferingTypes { get; set; }

        /// <summary>
        /// Filled only by SchoolLevelGet, with the offering types whose row has NumDurations above
        /// 0 or HasDept set.
        /// </summary>
        [DataMember]
        public List<clEnum.cEnum.OfferingTypeEnum> DisabledOfferingTypes { get; set; }

        [DataMember]
        public List<GradeLevelDetail> GradeLevels { get; set; }

        public string GradeLevelListXml { get; set; }

        /// <summary>
        /// Set by SchoolLevelsAndGradeLevelsList from the school address list. When it is non-null
        /// at save time, it is written after the level and pointed at the level's id.
        /// </summary>
        [DataMember]
        public SchoolAddress Address { get; set; }
        #endregion

        #region SchoolLevelDetail(s) Get
        /// <summary>
        /// The reader must yield levels, then offering type rows, then grade level rows, in that
        /// order. Each NextResult moves to the next set, so reordering the provider's output would
        /// map rows onto the wrong types.
        /// </summary>
        public static List<SchoolLevelDetail> SchoolLevelsAndGradeLevelsList(int schoolID, int loggedInUserID)
        {
            List<SchoolLevelDetail> SchoolLevels = null;

            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolID).SchoolLevelsAndGradeLevelsList())
            {
                SchoolLevels = cCBO.FillList<SchoolLevelDetail>(dr, false);

                // Fill in the OfferingTypes
                dr.NextResult();
                List<OfferingTypeResult> offerings = cCBO.FillList<OfferingTypeResult>(dr, false);
                foreach (OfferingTypeResult offeringType in offerings)
                {
                    // Rows whose level id matches no loaded level are dropped. For example, a row
                    // with level 2 and offering type 3 adds enum value 3 to the level whose ID is
                    // 2. A level with a null ID never matches.
                    SchoolLevelDetail schoolLevel = SchoolLevels.FirstOrDefault(s => s.ID == offeringType.SchoolLevelID);
                    if (schoolLevel != null)
                    {
                        if (schoolLevel.OfferingTypes == null)
                            schoolLevel.OfferingTypes = new List<clEnum.cEnum.OfferingTypeEnum>();

                        schoolLevel.OfferingTypes.Add((clEnum.cEnum.OfferingTypeEnum)offeringType.OfferingTypeID);
                    }
                }

                // fill in the GradeLevel list
                dr.NextResult();
                List<GradeLevelDetail> gradelevels = cCBO.FillList<GradeLevelDetail>(dr, false);

                foreach (GradeLevelDetail gradeLevel in gradelevels)
                {
                    // Grade levels attach the same way, keeping reader order within each level.
                    SchoolLevelDetail schoolLevel = SchoolLevels.FirstOrDefault(q => q.ID == gradeLevel.SchoolLevelID);
                    if (schoolLevel != null)
                    {
                        if (schoolLevel.GradeLevels == null)
                            schoolLevel.GradeLevels = new List<GradeLevelDetail>();

                        schoolLevel.GradeLevels.Add(gradeLevel);
                    }

                }
            }

            // fill in the address
            List<SchoolAddress> addys = SchoolAddress.SchoolAddressList(schoolID, loggedInUserID);
            // Addresses come from a separate call made after the reader is disposed. If two
            // addresses share a level id, the later one in the list replaces the earlier.
            foreach (SchoolAddress a in addys)
            {
                SchoolLevelDetail detail = SchoolLevels.FirstOrDefault(q => q.ID == a.SchoolLevelId);
                if (detail != null)
                    detail.Address = a;
            }
            return SchoolLevels;
        }

        // this is a custom class for deserializing the offering_type values
        private class OfferingTypeResult
        {
            private int _schoolLevelID;
            private int _offeringTypeID;

            [DataMember]
            [DALColumn("level_num")]
            [DALColumn("school_level_id")]
            public int SchoolLevelID
            {
                get { return _schoolLevelID; }
                set { _schoolLevelID = value; }
            }

            [DataMember]
            [DALColumn("offering_type")]
            [DALColumn("offering_type_id")]
            public int OfferingTypeID
            {
                get { return _offeringTypeID; }
                set { _offeringTypeID = value; }
            }
        }

        /// <summary>
        /// Returns null when the provider yields no rows. Each row repeats the level's columns next
        /// to one offering type, so the first row alone supplies the level fields, and every row
        /// supplies at most one offering type.
        /// </summary>
        public static SchoolLevelDetail SchoolLevelGet(int schoolID, int loggedInUserID, int schoolLevelID)
        {
            List<SchoolLevelWithOfferingType> schoolLevels = null;
            SchoolLevelDetail schoolLevel = null;

            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolID).SchoolLevelGet(schoolLevelID))
            {
                schoolLevels = cCBO.FillList<SchoolLevelWithOfferingType>(dr, false);
                if (schoolLevels != null && schoolLevels.Count > 0)
                {
                    SchoolLevelWithOfferingType s = schoolLevels.First();
                    schoolLevel = new SchoolLevelDetail();
                    schoolLevel.ID = s.ID;
                    schoolLevel.Name = s.Name;
                    schoolLevel.Abbreviation = s.Abbreviation;
                    schoolLevel.SortOrder = s.SortOrder;
                    schoolLevel.RecordFinalGrades = s.RecordFinalGrades;
                    schoolLevel.OrganizeBy = s.OrganizeBy;
                    schoolLevel.FacultyCanManageCourses = s.FacultyCanManageCourses;
                    schoolLevel.ParentsCanManageCourses = s.ParentsCanManageCourses;
                    schoolLevel.StudentsCanManageCourses = s.StudentsCanManageCourses;
                    schoolLevel.FacultyCanManageRoster = s.FacultyCanManageRoster;
                    schoolLevel.HasCourseNotInDept = s.HasCourseNotInDept;
                    schoolLevel.HasCourseNotInGrade = s.HasCourseNotInGrade;
                    schoolLevel.FacultyCanEditSectionIdentifier = s.FacultyCanEditSectionIdentifier;
                }

                // Fill in the OfferingTypes
                foreach (SchoolLevelWithOfferingType s in schoolLevels.OrderBy(q => q.SortOrder).ToList())
                {
                    // A row with a null offering type adds nothing, so a level whose rows are all
                    // like that keeps both lists null. Whenever this loop has rows, schoolLevel
                    // has already been set above.
                    if (s.OfferingTypeID != null)
                    {
                        if (schoolLevel.OfferingTypes == null)
                            schoolLevel.OfferingTypes = new List<clEnum.cEnum.OfferingTypeEnum>();

                        schoolLevel.OfferingTypes.Add((clEnum.cEnum.OfferingTypeEnum)s.OfferingTypeID.Value);

                        if (s.NumDurations > 0 || s.HasDept == true)
                        {
                            if (schoolLevel.DisabledOfferingTypes == null)
                                schoolLevel.DisabledOfferingTypes = new List<clEnum.cEnum.OfferingTypeEnum>();

                            schoolLevel.DisabledOfferingTypes.Add((clEnum.cEnum.OfferingTypeEnum)s.OfferingTypeID.Value);
                        }
                    }
                }
            }
            return schoolLevel;
        }

        /// <summary>
        /// Flat row shape for SchoolLevelGet. It holds the level columns plus one offering type,
        /// and the NumDurations and HasDept values that decide whether that type is listed as
        /// disabled.
        /// </summary>
        private class SchoolLevelWithOfferingType
        {
            #region properties
            [DALColumn("level_num")]
            [DataMember(Name = "ID")]
            public int? ID { get; set; }

            [DALColumn("level_description")]
            [DataMember(Name = "Name")]
            public string Name { get; set; }

            [DALColumn("level_abbreviation")]
            [DataMember(Name = "Abbreviation")]
            public string Abbreviation { get; set; }

            [DALColumn("sort_order")]
            [DataMember(Name = "SortOrder")]
            public int SortOrder { get; set; }

            [DALColumn("record_final_grades")]
            [DataMember(Name = "RecordFinalGrades")]
            public bool RecordFinalGrades { get; set; }

            [DALColumn("organize_by")]
            [DataMember(Name = "OrganizeBy")]
            public clEnum.cEnum.LevelOrganizeBy OrganizeBy { get; set; }

            [DALColumn("num_durations")]
            public int NumDurations { get; set; }

            [DALColumn("has_dept")]
            public bool HasDept { get; set; }

            [DALColumn("allow_faculty_managecourses")]
            public bool FacultyCanManageCourses { get; set; }

            [DALColumn("allow_parent_managecourses")]
            public bool ParentsCanManageCourses { get; set; }

            [DALColumn("allow_student_managecourses")]
            public bool StudentsCanManageCourses { get; set; }

            [DALColumn("allow_faculty_manage_roster")]
            public bool FacultyCanManageRoster { get; set; }

            [DALColumn("has_course_not_in_dept")]
            public bool HasCourseNotInDept { get; set; }

            [DALColumn("has_course_not_in_grade")]
            public bool HasCourseNotInGrade { get; set; }

            [DALColumn("allow_faculty_edit_section_ident")]
            public bool FacultyCanEditSectionIdentifier { get; set; }

            [DALColumn("offering_type")]
            [DataMember]
            public int? OfferingTypeID { get; set; }
            #endregion
        }
        #endregion

        #region Object Methods
        /// <summary>
        /// Sets ID to 0 so the provider always receives 0 for a new level, then keeps the id that
        /// SchoolLevelSave returns. The reported count is always 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.ID = 0;
            this.ID = this.Save(loggedInUserId);
            return 0; // rows affected
        }

        /// <summary>
        /// Saves with the current ID and discards the returned id, so ID does not change during an
        /// update.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.Save(loggedInUserId);
            return 0; // rows affected
        }

        /// <summary>
        /// Requires school_id to hold a value. Casting a null one throws InvalidOperationException
        /// before any write happens.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            try
            {
                int newSchoolLevelID = DbProviderFactory.GetDbProvider((int)this.school_id).SchoolLevelSave(loggedInUserId, this);

                // The address is written in a second provider call after the level, stamped with
                // the id the level save returned, so a new level's address points at the new row.
                if (this.Address != null)
                {
                    this.Address.SchoolLevelId = newSchoolLevelID;
                    DbProviderFactory.GetDbProvider((int)this.school_id).SchoolAddressSave(loggedInUserId, this.Address);
                }

                return newSchoolLevelID;
            }
            catch (Exception ex)
            {
                // A database error whose message contains ERR_SCHOOLNAMES_UNIQUE anywhere, matched
                // case-insensitively, becomes a cBLException with that code and INVALID_DATA, and
                // the original exception is not kept as its inner exception. Any other error,
                // including a failed address save, is rethrown with its stack trace intact.
                if (ex.Message.IndexOf("ERR_SCHOOLNAMES_UNIQUE", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_SCHOOLNAMES_UNIQUE", ExceptionCode.INVALID_DATA);
                else
                    throw;
            }
        }
        #endregion
    }
}
