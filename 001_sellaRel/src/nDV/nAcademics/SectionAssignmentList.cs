/*
 * Describes one assignment of a class section. GetSectionAssignments passes the section and its
 * filters to the provider from DbProviderFactory and fills a list through cCBO.FillList, one
 * object per row. The assignment and due dates are held as DateTime in AssignmentDateDt and
 * DueDateDt, which are not data members. The contract exposes them instead as short-date strings
 * named AssignmentDate and DueDate. The empty DataContract namespace keeps serialized element
 * names free of any XML namespace. Flags such as AssessmentInd, HasGrade and ShowReport have no
 * DALColumn attribute, so nothing in this class ties them to a reader column.
 */
using quateBex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nDV.nAcademics
{
    /// <summary>
    /// Summary class for Student Dashboard Assignment
    /// </summary>
    [DataContract(Namespace = "")]
    public class SectionAssignmentList
    {
        #region variables / properties

        [DataMember]
        [DALColumn("AssignmentId")]
        public int AssignmentId { get; set; }
        /// <summary>
        /// Assignment Type Id
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentTypeId")]
        public int AssignmentTypeId { get; set; }
        /// <summary>
        /// Assignment Description
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentDescription")]
        public string AssignmentDescription { get; set; }
        /// <summary>
        /// Assignment Long Description
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentLongDescription")]
        public string AssignmentLongDescription { get; set; }
        /// <summary>
        /// DropBox Indicator
        /// </summary>
        [DataMember]
        [DALColumn("DropBoxInd")]
        public bool DropBoxInd { get; set; }
        /// <summary>
        /// Num Drop Box Files
        /// </summary>
        [DataMember]
        [DALColumn("DropBoxNumFiles")]
        public int? DropBoxNumFiles { get; set; }
        /// <summary>
        /// DropBox Late Time
        /// </summary>
        [DataMember]
        [DALColumn("DropBoxLateTime")]
        public DateTime? DropBoxLateTime { get; set; }
        /// <summary>
        /// AssignmentIndexId
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentIndexId")]
        public int AssignmentIndexId { get; set; }

        /// <summary>
        /// Keeps the full DateTime from the AssignmentDate column, time of day included. It has no
        /// DataMember attribute, so the data contract carries only the string property below.
        /// </summary>
        [DALColumn("AssignmentDate")]
        public DateTime AssignmentDateDt { get; set; }

        [DataMember(Name = "AssignmentDate")]
        public string AssignmentDate
        {
            get
            {
                // The "d" format uses the current thread culture's short date pattern and drops
                // the time. The same value therefore reads differently under different cultures,
                // and the time is lost on a round trip.
                return AssignmentDateDt.ToString("d");
            }
            // Parsing also follows the current culture, so the text should come from the same
            // culture that formatted it.
            set
            {
                DateTime newDt;
                // A null or unparsable value makes TryParse return false and leaves
                // AssignmentDateDt unchanged, with no error. On a freshly constructed object that
                // value is DateTime.MinValue.
                if (DateTime.TryParse(value, out newDt))
                {
                    AssignmentDateDt = newDt;
                }
            }
        }
        /// <summary>
        /// DateAssigned
        /// </summary>
        [DataMember]
        [DALColumn("DateAssigned")]
        public DateTime DateAssigned { get; set; }

        /// <summary>
        /// Same pattern as AssignmentDateDt: the full DateTime from the DueDate column, exposed
        /// only through the DueDate string. DateDue further down comes from a separate column and
        /// is serialized as a DateTime.
        /// </summary>
        [DALColumn("DueDate")]
        public DateTime DueDateDt { get; set; }

        [DataMember(Name = "DueDate")]
        public string DueDate
        {
            get
            {
                // The same culture-dependent short date as AssignmentDate, with the time of day
                // dropped.
                return DueDateDt.ToString("d");
            }
            set
            {
                DateTime newDt;
                // Null or unparsable text is ignored, leaving DueDateDt as it was.
                if (DateTime.TryParse(value, out newDt))
                {
                    DueDateDt = newDt;
                }
            }
        }
        /// <summary>
        /// DateDue
        /// </summary>
        [DataMember]
        [DALColumn("DateDue")]
        public DateTime DateDue { get; set; }
        /// <summary>
        /// PublishInd
        /// </summary>
        [DataMember]
        [DALColumn("PublishInd")]
        public bool PublishInd { get; set; }
        /// <summary>
        /// PublishOnAssignedInd
        /// </summary>
        [DataMember]
        [DALColumn("PublishOnAssignedInd")]
        public bool PublishOnAssignedInd { get; set; }
        /// <summary>
        /// AS Section ID
        /// </summary>
        [DataMember]
        [DALColumn("SectionId")]
        public int SectionId { get; set; }
        /// <summary>
        /// Assignment Type
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentType")]
        public string AssignmentType { get; set; }
        /// <summary>
        /// NumSubmissions
        /// </summary>
        [DataMember]
        [DALColumn("NumSubmissions")]
        public int NumSubmissions { get; set; }
        /// <summary>
        /// Number of Students enrolled
        /// </summary>
        [DataMember]
        [DALColumn("num_enrolled")]
        public int NumEnrolled { get; set; }
        /// <summary>
        /// Assignment Rank
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentRank")]
        public int AssignmentRank { get; set; }
        /// <summary>
        /// HasLink
        /// </summary>
        [DataMember]
        [DALColumn("HasLink")]
        public bool HasLinks { get; set; }
        /// <summary>
        /// HasDownload
        /// </summary>
        [DataMember]
        [DALColumn("HasDownload")]
        public bool HasDownloads { get; set; }
        /// <summary>
        /// Major
        /// </summary>
        [DataMember]
        [DALColumn("Major")]
        public bool Major { get; set; }
        /// <summary>
        /// GradeBookInd
        /// </summary>
        [DataMember]
        [DALColumn("GradeBookInd")]
        public bool GradeBookInd { get; set; }
        /// <summary>
        /// Number of Graded Assignments
        /// </summary>
        [DataMember]
        [DALColumn("graded_count")]
        public int GradedCount { get; set; }
        /// <summary>
        /// AssignmentStatus
        /// </summary>
        [DataMember]
        [DALColumn("AssignmentStatus")]
        public int AssignmentStatus { get; set; }
        /// <summary>
        /// Publish Grade
        /// </summary>
        [DataMember]
        [DALColumn("PublishGrade")]
        public bool PublishGrade { get; set; }
        /// <summary>
        /// Assessment indicator flag
        /// </summary>
        [DataMember]
        public bool AssessmentInd { get; set; }
        /// <summary>
        /// Assessment Lock Down
        /// </summary>
        [DataMember]
        public bool AssessmentLocked { get; set; }
        /// <summary>
        /// Assessment Id
        /// </summary>
        [DataMember]
        public int AssessmentId { get; set; }
        /// <summary>
        /// Anabolic indicator has grade
        /// </summary>
        [DataMember]
        public bool HasGrade { get; set; }
        /// <summary>
        /// Anabolic indicator show report
        /// </summary>
        [DataMember]
        public bool ShowReport { get; set; }
        /// <summary>
        /// local time of the school -- AS time zone
        /// </summary>
        [DataMember]
        [DALColumn("LocalNow")]
        public DateTime LocalNow { get; set; }
        /// <summary>
        /// The discussion indicator
        /// </summary>
        [DataMember]
        [DALColumn("DiscussionInd")]
        public bool DiscussionInd { get; set; }
        /// <summary>
        /// LTI Indicator
        /// </summary>
        [DataMember]
        [DALColumn("LtiInd")]
        public bool LtiInd { get; set; }
        /// <summary>
        /// LTI Config Indicator
        /// </summary>
        [DataMember]
        [DALColumn("LtiConfigInd")]
        public bool LtiConfigInd { get; set; }

        #endregion

        #region static methods

        /// <summary>
        /// assignmentTypeXml and statusFilterXml are passed on exactly as the caller built them.
        /// The nullable dateSort, startDate, endDate and personaId also go through unchanged, so a
        /// null reaches the provider instead of being replaced here.
        /// </summary>
        public static List<SectionAssignmentList> GetSectionAssignments(int schoolId, int sectionId, string assignmentTypeXml,
                                                             string statusFilterXml, int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId)
        {
            // Uses DbProviderFactory.GetDbProvider, not the cSqlDataProvider used by the directory
            // classes.
            var data = DbProviderFactory.GetDbProvider(schoolId).AssignmentsForSectionGet(sectionId, assignmentTypeXml, statusFilterXml, dateSort,
                startDate, endDate, personaId, userId, viewerId);
            return cCBO.FillList<SectionAssignmentList>(data);
        }

        #endregion
    }
}
