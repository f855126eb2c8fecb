/*
 * Gives the row shape for the infraction review lists and hands each list request to a view
 * definition. Each of the five static methods calls GetListResult<InfractionFilter> on the
 * definition it receives, passing the school and user ids. The definition's type and settings
 * therefore decide which rows come back, and this class only supplies the column mapping. It does
 * not derive from BaseObj and has no save or delete.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nFilterableView.nConduct;
using sellaRel.nFilterableView;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class InfractionFilter
    {
        [DALColumn("infraction_id")]
        [DataMember()]
        public int InfractionId { get; set; }
        [DALColumn("reported_infraction_id")]
        [DataMember()]
        public int ReportedInfractionId { get; set; }
        [DataMember()]
        [DALColumn("infraction_type")]
        public String InfractionType { get; set; }
        /// <summary>
        /// The occurred_on_datetime column is mapped to a property named InfractionDate.
        /// </summary>
        [DALColumn("occurred_on_datetime")]
        [DataMember()]
        public DateTime InfractionDate { get; set; }
        /// <summary>
        /// StudentUserId and AuthorUserId keep the ids next to the StudentName and AuthorName
        /// display values from the same row.
        /// </summary>
        [DALColumn("student_user_id")]
        [DataMember()]
        public int StudentUserId { get; set; }
        [DataMember()]
        [DALColumn("student_name")]
        public String StudentName { get; set; }
        [DataMember()]
        [DALColumn("author_name")]
        public String AuthorName { get; set; }
        [DataMember()]
        [DALColumn("author_user_id")]
        public int AuthorUserId { get; set; }
        [DALColumn("grade_id")]
        [DataMember()]
        public int GradeId { get; set; }
        [DataMember()]
        [DALColumn("grade_level")]
        public String GradeLevel { get; set; }
        [DataMember()]
        [DALColumn("grade_level_sort")]
        public int GradeLevelSort { get; set; }
        [DALColumn("level_num")]
        [DataMember()]
        public int LevelNum { get; set; }
        [DataMember()]
        [DALColumn("consequence")]
        public String Consequence { get; set; }
        /// <summary>
        /// Points is a string in this row shape, while InfractionDetail reads the same column name
        /// into an int.
        /// </summary>
        [DataMember()]
        [DALColumn("points")]
        public String Points { get; set; }

        /// <summary>
        /// The five methods differ only in the definition type they accept (Pending, Approved,
        /// NoApproval, Denied or Deleted); the call and its arguments are the same.
        /// </summary>
        public static ViewResult InfractionReviewPendingList(int schoolId, int loggedInUserId, InfractionPendingDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionFilter>(schoolId, loggedInUserId);
        }

        public static ViewResult InfractionReviewApprovedList(int schoolId, int loggedInUserId, InfractionApprovedDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionFilter>(schoolId, loggedInUserId);
        }

        public static ViewResult InfractionReviewNoApprovalList(int schoolId, int loggedInUserId, InfractionNoApprovalDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionFilter>(schoolId, loggedInUserId);
        }

        public static ViewResult InfractionReviewDeniedList(int schoolId, int loggedInUserId, InfractionDeniedDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionFilter>(schoolId, loggedInUserId);
        }

        public static ViewResult InfractionReviewDeletedList(int schoolId, int loggedInUserId, InfractionDeletedDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionFilter>(schoolId, loggedInUserId);
        }
    }
}
