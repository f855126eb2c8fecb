/*
 * Carries one row of a section's assignment listing and exposes it for data-contract
 * serialization. The static GetSectionAssignments is its only loader. It gets the school's
 * database provider, runs AssignmentsForSectionGet with the section, filter, sort and viewer
 * arguments, and passes the result to cCBO.FillList to build the list. Most properties carry a
 * DALColumn name alongside DataMember. The assignment and due dates are held as DateTime but cross
 * the contract as short-date strings. Five flags and ids have no column name and keep their
 * defaults unless assigned after loading.
 */
using System;
using System.Collections.Generic;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nDV.nAcademics
{
    /// <summary>
    /// The empty Namespace gives serialized elements no XML namespace. Under DataContractAttribute
    /// only members marked DataMember are serialized, which keeps AssignmentDateDt and DueDateDt
    /// out of the contract.
    /// </summary>
    [DataContractAttribute(Namespace = "")]
    public class SectionAssignmentList
    {
        int _iAssignmentId;
        int _iAssignmentTypeId;
        string _sAssignmentDescription;
        string _sAssignmentLongDescription;
        bool _bDropBoxInd;
        /// <summary>
        /// Nullable, so a missing file limit or late cutoff (DropBoxLateTime below) is kept as null
        /// rather than zero or DateTime.MinValue.
        /// </summary>
        int? _iDropBoxNumFiles;
        DateTime? _dDropBoxLateTime;
        int _iAssignmentIndexId;
        DateTime _dAssignmentDate;
        DateTime _dDateAssigned;
        DateTime _dDueDate;
        DateTime _dDateDue;
        bool _bPublishInd;
        bool _bPublishOnAssignedInd;
        int _iSectionId;
        string _sAssignmentType;
        int _iNumSubmissions;
        int _iNumEnrolled;
        int _iAssignmentRank;
        bool _bHasLinks;
        bool _bHasDownloads;
        bool _bMajor;
        bool _bGradeBookInd;
        int _iGradedCount;
        int _iAssignmentStatus;
        bool _bPublishGrade;
        bool _bAssessmentInd;
        bool _bAssessmentLocked;
        int _iAssessmentId;
        bool _bHasGrade;
        bool _bShowReport;

        bool _bDiscussionInd;
        DateTime _dLocalNow;

        [DALColumn("AssignmentId")]
        [DataMember]
        public int AssignmentId { get { return _iAssignmentId; } set { _iAssignmentId = value; } }
        [DALColumn("AssignmentTypeId")]
        [DataMember]
        public int AssignmentTypeId { get { return _iAssignmentTypeId; } set { _iAssignmentTypeId = value; } }
        [DALColumn("AssignmentDescription")]
        [DataMember]
        public string AssignmentDescription { get { return _sAssignmentDescription; } set { _sAssignmentDescription = value; } }
        [DataMember]
        [DALColumn("AssignmentLongDescription")]
        public string AssignmentLongDescription { get { return _sAssignmentLongDescription; } set { _sAssignmentLongDescription = value; } }
        [DataMember]
        [DALColumn("DropBoxInd")]
        public bool DropBoxInd { get { return _bDropBoxInd; } set { _bDropBoxInd = value; } }
        [DataMember]
        [DALColumn("DropBoxNumFiles")]
        public int? DropBoxNumFiles { get { return _iDropBoxNumFiles; } set { _iDropBoxNumFiles = value; } }
        [DataMember]
        [DALColumn("DropBoxLateTime")]
        public DateTime? DropBoxLateTime { get { return _dDropBoxLateTime; } set { _dDropBoxLateTime = value; } }
        [DataMember]
        [DALColumn("AssignmentIndexId")]
        public int AssignmentIndexId { get { return _iAssignmentIndexId; } set { _iAssignmentIndexId = value; } }
        /// <summary>
        /// Holds the full DateTime named by the AssignmentDate column. It has no DataMember, so it
        /// reaches serialized output only through the AssignmentDate string below.
        /// </summary>
        [DALColumn("AssignmentDate")]
        public DateTime AssignmentDateDt { get { return _dAssignmentDate; } set { _dAssignmentDate = value; } }
        [DataMember(Name = "AssignmentDate")]
        public string AssignmentDate
        {
            get
            {
                // Formats with the current culture's short date pattern, so the time of day is
                // dropped and the text changes with culture. An unset value formats as
                // DateTime.MinValue.
                return AssignmentDateDt.ToString("d");

            }
            set
            { 
                DateTime dt;
                // Parses with the current culture. Null or unparsable text makes TryParse return
                // false, and the previous value is kept with no error raised. A value parsed from
                // a short-date string comes back with midnight as its time.
                if (DateTime.TryParse(value, out dt))
                {
                    AssignmentDateDt = dt;
                }
            }
        }
        /// <summary>
        /// Unlike the two string date properties, this and DateDue are serialized as full DateTime
        /// values, time included.
        /// </summary>
        [DALColumn("DateAssigned")]
        [DataMember]
        public DateTime DateAssigned { get { return _dDateAssigned; } set { _dDateAssigned = value; } }
        /// <summary>
        /// Same split as AssignmentDateDt: the DateTime is tied to the DueDate column, and only the
        /// string form is serialized under the name DueDate.
        /// </summary>
        [DALColumn("DueDate")]
        public DateTime DueDateDt { get { return _dDueDate; } set { _dDueDate = value; } }
        [DataMember(Name = "DueDate")]
        public string DueDate
        {
            get
            {
                return DueDateDt.ToString("d");

            }
            set
            {
                DateTime dt;
                // As in the AssignmentDate setter, bad input is ignored silently and the old due
                // date stays.
                if (DateTime.TryParse(value, out dt))
                {
                    DueDateDt = dt;
                }
            }
        }
        /// <summary>
        /// Separate from DueDateDt: this reads its own DateDue column, so the two can hold
        /// different values.
        /// </summary>
        [DALColumn("DateDue")]
        [DataMember]
        public DateTime DateDue { get { return _dDateDue; } set { _dDateDue = value; } }
        [DataMember]
        [DALColumn("PublishInd")]
        public bool PublishInd { get { return _bPublishInd; } set { _bPublishInd = value; } }
        [DataMember]
        [DALColumn("PublishOnAssignedInd")]
        public bool PublishOnAssignedInd { get { return _bPublishOnAssignedInd; } set { _bPublishOnAssignedInd = value; } }
        [DALColumn("SectionId")]
        [DataMember]
        public int SectionId { get { return _iSectionId; } set { _iSectionId = value; } }
        [DataMember]
        [DALColumn("AssignmentType")]
        public string AssignmentType { get { return _sAssignmentType; } set { _sAssignmentType = value; } }
        [DALColumn("NumSubmissions")]
        [DataMember]
        public int NumSubmissions { get { return _iNumSubmissions; } set { _iNumSubmissions = value; } }
        /// <summary>
        /// The column name here differs in form from the property, as with HasLink, HasDownload and
        /// graded_count below. Renaming a property does not change the column name in its
        /// attribute.
        /// </summary>
        [DALColumn("num_enrolled")]
        [DataMember]
        public int NumEnrolled { get { return _iNumEnrolled; } set { _iNumEnrolled = value; } }
        [DALColumn("AssignmentRank")]
        [DataMember]
        public int AssignmentRank { get { return _iAssignmentRank; } set { _iAssignmentRank = value; } }
        [DALColumn("HasLink")]
        [DataMember]
        public bool HasLinks { get { return _bHasLinks; } set { _bHasLinks = value; } }
        [DALColumn("HasDownload")]
        [DataMember]
        public bool HasDownloads { get { return _bHasDownloads; } set { _bHasDownloads = value; } }
        [DataMember]
        [DALColumn("Major")]
        public bool Major { get { return _bMajor; } set { _bMajor = value; } }
        [DataMember]
        [DALColumn("GradeBookInd")]
        public bool GradeBookInd { get { return _bGradeBookInd; } set { _bGradeBookInd = value; } }
        [DALColumn("graded_count")]
        [DataMember]
        public int GradedCount { get { return _iGradedCount; } set { _iGradedCount = value; } }
        [DataMember]
        [DALColumn("AssignmentStatus")]
        public int AssignmentStatus { get { return _iAssignmentStatus; } set { _iAssignmentStatus = value; } }
        [DALColumn("PublishGrade")]
        [DataMember]
        public bool PublishGrade { get { return _bPublishGrade; } set { _bPublishGrade = value; } }
        /// <summary>
        /// This and the next four properties have no DALColumn. They start as false or 0 and keep
        /// those values unless assigned after construction.
        /// </summary>
        [DataMember]
        public bool AssessmentInd { get { return _bAssessmentInd; } set { _bAssessmentInd = value; } }
        [DataMember]
        public bool AssessmentLocked { get { return _bAssessmentLocked; } set { _bAssessmentLocked = value; } }
        [DataMember]
        public int AssessmentId { get { return _iAssessmentId; } set { _iAssessmentId = value; } }
        [DataMember]
        public bool HasGrade { get { return _bHasGrade; } set { _bHasGrade = value; } }
        [DataMember]
        public bool ShowReport { get { return _bShowReport; } set { _bShowReport = value; } }

        [DALColumn("LocalNow")]
        [DataMember]
        public DateTime LocalNow { get { return _dLocalNow; } set { _dLocalNow = value; } }

        [DataMember]
        [DALColumn("DiscussionInd")]
        public bool DiscussionInd { get { return _bDiscussionInd; } set { _bDiscussionInd = value; } }

        #region Static Methods
        /// <summary>
        /// Returns one entry per row the provider call produces. Nullable arguments are passed
        /// through unchanged, so null date bounds, sort or persona reach the provider as null.
        /// </summary>
        public static List<SectionAssignmentList> GetSectionAssignments(int schoolId, int sectionId, string assignmentTypeXml, string statusFilterXml,
            int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId)
        {
            // The provider from DbProviderFactory is cast to IDbDataProviderForDV. If the provider
            // for schoolId does not implement that interface, the cast throws InvalidCastException
            // before any query runs.
            return cCBO.FillList<SectionAssignmentList>(((IDbDataProviderForDV)DbProviderFactory.GetDbProvider(schoolId)).AssignmentsForSectionGet(sectionId, assignmentTypeXml, statusFilterXml, dateSort, startDate, endDate, personaId, userId, viewerId));
        }
        #endregion
    }
}
