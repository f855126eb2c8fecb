/*
 * Loads one student's enrollments for a school level and year from a single multi-result reader
 * and builds them into a tree of terms, blocks, enrolled sections, their alternates and candidate
 * sections. The four result sets are read strictly in this order, with NextResult between them:
 * terms, blocks, student sections, sections. The provider's query must return them in that order.
 * Student sections are placed under a term or under a parent according to their status. Each
 * section row is then attached to every student section that shares its offering and term. The
 * nested classes are the row shapes, mapped by DALColumn and serialized through DataContract.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex.nDalInterfaces;
using quateBex;
using clEnum.cEnum;
using System.Runtime.Serialization;


namespace sellaRel.nEnrollment
{
    [DataContract()]
    public class ManageStudentEnrollment
    {
        #region "Item Properties"

        [DataMember()]
        public List<Term> Terms { get; set; }
        [DataMember()]
        public List<Block> Blocks { get; set; }

        #endregion

        #region "Retrieval Methods"

        public static ManageStudentEnrollment ManageStudentEnrollmentGet(int schoolId, int studentId, int schoolLevelId, string schoolYearLabel, 
            int loggedInUserId)
        {
            ManageStudentEnrollment result;

            IDbDataProviderForEnrollment provider = (IDbDataProviderForEnrollment)DbProviderFactory.GetDbProvider(schoolId);
            using (IDataReader reader = provider.ManageStudentEnrollmentGet(studentId, schoolLevelId, schoolYearLabel, loggedInUserId))
            {
                result = new ManageStudentEnrollment() { Terms = reader.FillList<Term>() };

                reader.NextResult();
                result.Blocks = reader.FillList<Block>();

                reader.NextResult();
                var studentSections = reader.FillList<StudentSection>();

                // Each student-section row goes to one place by status. Enrolled and Enrolling
                // rows go under their term, AlternateInProgress rows go under a parent, and rows
                // with any other status stay only in the local list.
                foreach (var studentSection in studentSections)
                {
                    // student section enrollments
                    if (studentSection.Status == StudentSectionEnrollmentStatus.Enrolled ||
                        studentSection.Status == StudentSectionEnrollmentStatus.Enrolling)
                    {
                        // Each enrolled row's TermId is expected to match a term from the first
                        // result set. The term's list is created lazily, so a term with no
                        // enrollments keeps StudentSections null.
                        var term = result.Terms.FirstOrDefault(t => t.TermId == studentSection.TermId);
                        if (term.StudentSections == null)
                            term.StudentSections = new List<StudentSection>();
                        term.StudentSections.Add(studentSection);
                    }
                    // student section alternates
                    else if (studentSection.Status == StudentSectionEnrollmentStatus.AlternateInProgress)
                    {
                        // The parent is the first row whose LeadSectionId equals the alternate's
                        // AlternateOfLeadSectionId. For example, an alternate that points at 40
                        // joins the row with lead section 40, and an alternate with no such row is
                        // dropped.
                        var parent = studentSections.FirstOrDefault(r => r.LeadSectionId == studentSection.AlternateOfLeadSectionId.Value);
                        if (parent != null)
                        {
                            if (parent.Alternates == null)
                                parent.Alternates = new List<StudentSection>();
                            parent.Alternates.Add(studentSection);
                        }
                    }
                }

                reader.NextResult();
                var sections = reader.FillList<Section>();
                foreach (var section in sections)
                {
                    // Matching runs over all student sections, so alternates also get their
                    // candidate sections. For example, a section with offering 12 and term 3 is
                    // added to every student section with offering 12 and term 3, and a section
                    // with no match is discarded.
                    var studentSectionItems = studentSections.Where(r => r.OfferingId == section.OfferingId && r.TermId == section.TermId);
                    foreach (var studentSection in studentSectionItems)
                    {
                        if (studentSection.Sections == null)
                            studentSection.Sections = new List<Section>();
                        studentSection.Sections.Add(section);
                    }
                }
            }

            return result;
        }

        #endregion

        #region "Sub Classes"

        [DataContract()]
        public class Term
        {
            [DataMember(), DALColumn("term_id")]
            public int TermId { get; set; }

            [DataMember(), DALColumn("description")]
            public string Description { get; set; }

            [DataMember()]
            public List<StudentSection> StudentSections { get; set; }
        }
        
        [DataContract()]
        public class Block
        {
            [DataMember(), DALColumn("block_id")]
            public int BlockId { get; set; }
            
            [DataMember(), DALColumn("description")]
            public string Description { get; set; }
        }

        [DataContract()]
        public class StudentSection
        {
            [DataMember()]
            [DALColumn("status_ind")]
            public StudentSectionEnrollmentStatus Status { get; set; }
            /// <summary>
            /// TermId is read from the row for grouping but has no DataMember, so it is left out of
            /// serialized output.
            /// </summary>
            [DALColumn("term_id")]
            public int TermId { get; set; }
            [DataMember()]
            [DALColumn("lead_section_id")]
            public int LeadSectionId { get; set; }
            [DataMember()]
            [DALColumn("section_id")]
            public int SectionId { get; set; }
            [DataMember()]
            [DALColumn("alternate_of_lead_section_id")]
            public int? AlternateOfLeadSectionId { get; set; }
            [DataMember()]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }
            [DataMember()]
            [DALColumn("course_title")]
            public string CourseTitle { get; set; }

            /// <summary>
            /// Filled only on rows that some alternate points at; it stays null otherwise.
            /// </summary>
            [DataMember()]
            public List<StudentSection> Alternates { get; set; }
            [DataMember()]
            public List<Section> Sections { get; set; }
        }

        [DataContract()]
        public class Section
        {
            [DataMember()]
            [DALColumn("offering_id")]
            public int OfferingId { get; set; }
            [DataMember()]
            [DALColumn("lead_section_id")]
            public int LeadSectionId { get; set; }
            [DataMember()]
            [DALColumn("section_id")]
            public int SectionId { get; set; }
            [DataMember()]
            [DALColumn("term_id")]
            public int TermId { get; set; }
            [DataMember()]
            [DALColumn("description")]
            public string Description { get; set; }
            [DataMember()]
            [DALColumn("block_id")]
            public int? BlockId { get; set; }
            [DataMember()]
            [DALColumn("open_capacity")]
            public int? OpenCapacity { get; set; }
        }

        #endregion
    }
}
