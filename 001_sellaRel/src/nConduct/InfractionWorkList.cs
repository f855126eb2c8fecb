/*
 * Gives the row shape for the infraction work list and returns that list through the view
 * definition passed in. The columns match those of InfractionFilter, plus status_description
 * mapped to Status, and InfractionWorkListGet calls GetListResult<InfractionWorkList> on the
 * definition with the school and user ids.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nFilterableView;
using sellaRel.nFilterableView.nConduct;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class InfractionWorkList
    {
        [DALColumn("infraction_id")]
        [DataMember()]
        public int InfractionId { get; set; }
        [DALColumn("reported_infraction_id")]
        [DataMember()]
        public int ReportedInfractionId { get; set; }
        [DALColumn("infraction_type")]
        [DataMember()]
        public String InfractionType { get; set; }
        [DataMember()]
        [DALColumn("occurred_on_datetime")]
        public DateTime InfractionDate { get; set; }
        [DALColumn("student_user_id")]
        [DataMember()]
        public int StudentUserId { get; set; }
        [DALColumn("student_name")]
        [DataMember()]
        public String StudentName { get; set; }
        [DataMember()]
        [DALColumn("author_name")]
        public String AuthorName { get; set; }
        [DALColumn("author_user_id")]
        [DataMember()]
        public int AuthorUserId { get; set; }
        [DataMember()]
        [DALColumn("grade_id")]
        public int GradeId { get; set; }
        [DALColumn("grade_level")]
        [DataMember()]
        public String GradeLevel { get; set; }
        [DALColumn("grade_level_sort")]
        [DataMember()]
        public int GradeLevelSort { get; set; }
        [DALColumn("level_num")]
        [DataMember()]
        public int LevelNum { get; set; }
        [DALColumn("consequence")]
        [DataMember()]
        public String Consequence { get; set; }
        [DALColumn("points")]
        [DataMember()]
        public String Points { get; set; }
        /// <summary>
        /// The status_description column is read into a property named Status, the only column this
        /// shape adds to those of InfractionFilter.
        /// </summary>
        [DALColumn("status_description")]
        [DataMember()]
        public String Status { get; set; }

        /// <summary>
        /// The definition's GetListResult does all the work; this method adds no check of its own
        /// before the call.
        /// </summary>
        public static ViewResult InfractionWorkListGet(int schoolId, int loggedInUserId, InfractionWorkListDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<InfractionWorkList>(schoolId, loggedInUserId);
        }
    }
}
