/*
 * Loads a seat report for one school year, offering type, level and duration, and shapes it into
 * one object per department. Both public methods read one DataSet from the schedule-maker provider
 * and map its rows into the nested seat classes. They keep a single object per department id, then
 * attach that department's rows and one per-block totals list that all departments share.
 * DepartmentSeatGet also attaches distinct courses and takes totals from the second result table,
 * filtered by duration. DepartmentSeatStudentGet skips courses and takes one total per block from
 * the first table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nScheduleMaker
{
    /// <summary>
    /// Summary description for DepartmentSeat
    /// </summary>
    [DataContract]
    public class DepartmentSeat : BaseObj
    {
        [DataMember]
        [DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DataMember]
        [DALColumn("department_id")]
        public int DepartmentId { get; set; }

        [DataMember]
        [DALColumn("Department")]
        public string Department { get; set; }

        [DataMember]
        [DALColumn("department_sort")]
        public int? DepartmentSort { get; set; }

        //for grouping purpose
        [DataMember]
        public List<DepartmentCourseSeat> DepartmentCourseList { get; set; }

        /// <summary>
        /// Holds only the section rows whose DepartmentId matches this department; both methods
        /// fill it.
        /// </summary>
        [DataMember]
        public List<DepartmentCourseSectionSeat> DepartmentSectionList { get; set; }

        /// <summary>
        /// Not specific to the department: every department returned by one call points at the same
        /// list instance, so changing it through one department changes it for all of them.
        /// </summary>
        [DataMember]
        public List<DurationSeatTotal> TotalList { get; set; }

        /// <summary>
        /// Departments with Courses and Sections based on duration and year.
        /// </summary>
        /// <returns></returns>
        public static List<DepartmentSeat> DepartmentSeatGet(int schoolId, int loggedInUserId, string schoolYear, int offeringType, int levelNum, int durationId)
        {
            IDbDataProviderForScheduleMaker dataFactory = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForScheduleMaker;
            List<DepartmentSeat> seatList = new List<DepartmentSeat>();

            // Each CreateDataReader call on the DataSet starts again at its first table, so
            // courses, sections and departments below are all mapped from that same first table.
            // All of them are mapped before the DataSet is disposed.
            using (DataSet ds = dataFactory.DepartmentSeatGet(schoolYear, offeringType, levelNum, durationId))
            {
                var courseList = cCBO.FillList<DepartmentCourseSeat>(ds.CreateDataReader());

                var reader = ds.CreateDataReader(); //from prev since the same id same row
                var sectionList = cCBO.FillList<DepartmentCourseSectionSeat>(reader, false); //ignore idx
                // Moves the reader from the first table to the second, which holds the totals. The
                // filter then keeps only rows for the requested duration; for example, durationId
                // 4 drops rows whose DurationId is 2.
                reader.NextResult();
                var durationList = cCBO.FillList<DurationSeatTotal>(reader).FindAll(x => x.DurationId == durationId);

                // Several rows share a department, one per course or section. Grouping by
                // DepartmentId and taking the first row leaves one object per department, in the
                // order each id first appears; ids 3, 3, 5, 3 give departments 3 then 5.
                var deptList = cCBO.FillList<DepartmentSeat>(ds.Tables[0].CreateDataReader()).GroupBy(x => x.DepartmentId).Select(x => x.First());

                //Department
                foreach (DepartmentSeat department in deptList)
                {
                    // A course can appear on several section rows, so grouping by OfferingId keeps
                    // one entry per course within this department, taken from its first row.
                    department.DepartmentCourseList = new List<DepartmentCourseSeat>(courseList.Where(x => department.DepartmentId == x.DepartmentId)
                        .GroupBy(x => x.OfferingId).Select(x => x.First()));
                    // Sections are not deduplicated here; every row of the department is kept.
                    department.DepartmentSectionList = sectionList.FindAll(x => department.DepartmentId == x.DepartmentId);
                    department.TotalList = durationList;

                    seatList.Add(department);
                }//end foreach
            }

            return seatList;
        }//end function DepartmentSeatGet

        /// <summary>
        /// Departments with Sections based on duration and year.
        /// </summary>
        /// <returns></returns>
        public static List<DepartmentSeat> DepartmentSeatStudentGet(int schoolId, int loggedInUserId, string schoolYear, int offeringType, int levelNum, int durationId)
        {
            IDbDataProviderForScheduleMaker dataFactory = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForScheduleMaker;
            List<DepartmentSeat> seatList = new List<DepartmentSeat>();

            using (DataSet ds = dataFactory.DepartmentSeatStudentGet(schoolYear, offeringType, levelNum, durationId))
            {
                var sectionList = cCBO.FillList<DepartmentCourseSectionSeat>(ds.CreateDataReader());

                // Read from the first table like the sections, with no duration filter. Grouping
                // by BlockId keeps the first row for each block, and all rows with a null block
                // fold into one entry.
                var durationList =
                    new List<DurationSeatTotal>(
                        cCBO.FillList<DurationSeatTotal>(ds.CreateDataReader())
                            .GroupBy(x => x.BlockId)
                            .Select(x => x.First()));

                // Same first-row-per-department rule as in DepartmentSeatGet, so the department
                // order follows the first table.
                var deptList = cCBO.FillList<DepartmentSeat>(ds.Tables[0].CreateDataReader()).GroupBy(x => x.DepartmentId).Select(x => x.First());

                //Department
                foreach (DepartmentSeat department in deptList)
                {
                    department.DepartmentSectionList = sectionList.FindAll(x => department.DepartmentId == x.DepartmentId);
                    department.TotalList = durationList;

                    seatList.Add(department);
                }//end foreach
            }

            return seatList;
        }//end function DepartmentSeatStudentGet

        /// <summary>
        /// contains course department
        /// </summary>
        [DataContract]
        public class DepartmentCourseSeat
        {
            [DataMember]
            [DALColumn("department_id")]
            public int DepartmentId { get; set; }

            [DataMember]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }

            [DataMember]
            [DALColumn("course_title")]
            public string CourseTitle { get; set; }
        }

        /// <summary>
        /// contains section seats
        /// </summary>
        [DataContract]
        public class DepartmentCourseSectionSeat
        {
            [DataMember]
            [DALColumn("department_id")]
            public int DepartmentId { get; set; }

            [DataMember]
            [DALColumn("Department")]
            public string Department { get; set; }

            [DataMember]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }

            [DataMember]
            [DALColumn("block_id")]
            public int? BlockId { get; set; }

            [DataMember]
            [DALColumn("parent_section_id")]
            public int ParentSectionId { get; set; } //not using now

            [DataMember]
            [DALColumn("section_id")]
            public int SectionId { get; set; } //not using now

            [DataMember]
            [DALColumn("section_identifier")]
            public string SectionIdentifier { get; set; }

            [DataMember]
            [DALColumn("total_per_department")]
            public int? TotalPerDepartment { get; set; }
        }

        /// <summary>
        /// contains total per duration and block
        /// </summary>
        [DataContract]
        public class DurationSeatTotal
        {
            [DataMember]
            [DALColumn("duration_id")]
            public int DurationId { get; set; }

            [DataMember]
            [DALColumn("block_id")]
            public int? BlockId { get; set; }

            [DataMember]
            [DALColumn("total")]
            public int? Total { get; set; }
        }
    }
}
