/*
 * Builds the section conflict report for a duration: each course offering with the other offerings
 * it clashes with and its sections, each section carrying its distinct teachers. One DataSet from
 * the schedule-maker provider is mapped four times into conflict, section, teacher and offering
 * rows. These are then joined in memory on OfferingId and LeadSectionId. Rows repeated by the
 * result shape are removed by grouping on a key and keeping the first row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

using sellaRel.nAcademics;

namespace sellaRel.nScheduleMaker
{
    /// <summary>
    /// Summary description for OfferSectionConflict
    /// </summary>
    [DataContract]
    public class OfferSectionConflict : BaseObj
    {
        [DALColumn("offering_id")]
        [DataMember]
        public int OfferingId { get; set; }

        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DataMember]
        [DALColumn("total_num_conflicts")]
        public int TotalNumConflicts { get; set; }

        [DALColumn("grades")]
        [DataMember]
        public string Grades { get; set; }

        [DALColumn("parent_section_id")]
        [DataMember]
        public int? ParentSectionId { get; set; }

        [DataMember]
        public List<OfferingConflict> ConflictList { get; set; }

        [DataMember]
        public List<OfferSection> SectionList { get; set; }

        /// <summary>
        /// Conflict List of Assigned Section.
        /// </summary>
        /// <returns></returns>
        public static List<OfferSectionConflict> OfferSectionConflictList(int schoolId, int loggedInUserId, int durationId, int numSection)
        {
            List<OfferSectionConflict> sectionList = new List<OfferSectionConflict>();
            // durationId and numSection go to the provider unchanged. Each CreateDataReader call
            // below starts at the first table, so all four lists are mapped from the same rows,
            // each class taking its own columns. All lists are materialized before the DataSet is
            // disposed.
            using (DataSet dsData = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForScheduleMaker).OfferSectionConflictList(durationId, numSection))
            {
                //1. conflict list
                var conflictList = cCBO.FillList<OfferingConflict>(dsData.CreateDataReader()).ToList();

                //2. section list
                var offerList = cCBO.FillList<OfferSection>(dsData.CreateDataReader()).ToList();

                //Teacher
                var teacherList = cCBO.FillList<OfferSection.OfferingSectionTeacher>(dsData.CreateDataReader()).ToList();

                //Offering
                var conflictOfferList = cCBO.FillList<OfferSectionConflict>(dsData.CreateDataReader()).GroupBy(x => x.OfferingId).Select(x => x.First());
                // Offerings are grouped by OfferingId, so each course appears once, in the order
                // it first occurs.
                foreach (OfferSectionConflict offering in conflictOfferList)
                {
                    // One entry per conflicting offering: rows naming conflicts with offerings 12,
                    // 12 and 15 give two entries, keeping the first row's title and count.
                    offering.ConflictList = new List<OfferingConflict>(conflictList.Where(x => offering.OfferingId == x.OfferingId)
                        .GroupBy(x => x.ConflictOfferingId).Select(x => x.First()));

                    // Sections are keyed by LeadSectionId, so only the first row for each lead
                    // section survives.
                    offering.SectionList = new List<OfferSection>(offerList.Where(x => offering.OfferingId == x.OfferingId)
                        .GroupBy(x => x.LeadSectionId).Select(x => x.First()));

                    foreach (OfferSection section in offering.SectionList)
                    {
                        // Rows without a faculty user are dropped, and grouping by FacultyUserId
                        // keeps each teacher once per lead section even when many rows repeat
                        // them.
                        section.TeacherList = new List<OfferSection.OfferingSectionTeacher>(
                            teacherList.Where(x => x.LeadSectionId == section.LeadSectionId && x.FacultyUserId != null)
                            .GroupBy(x => x.FacultyUserId).Select(x => x.First()));
                    }

                    sectionList.Add(offering);
                }//end foreach
            }

            return sectionList;
        }//end function OfferSectionConflictList

        /// <summary>
        /// course list conflicts for specific course offering id
        /// </summary>
        [DataContract]
        public class OfferingConflict
        {
            [DataMember]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }

            [DataMember]
            [DALColumn("conflict_offering_id")]
            public int ConflictOfferingId { get; set; }

            [DataMember]
            [DALColumn("conflict_course_title")]
            public string ConflictCourseTitle { get; set; }

            [DataMember]
            [DALColumn("num_conflicts")]
            public int NumConflicts { get; set; }
        }//end class OfferingConflict
    }
}
