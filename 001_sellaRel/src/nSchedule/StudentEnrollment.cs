/*
 * Defines one row of the schedule-maker enrollment list: a student with gender, boarding status,
 * grade, advisors and enrollment status. It returns those rows through a filterable view
 * definition. Properties are filled from the columns named in DALColumn. Every text column passes
 * through StringUtility.ScrubText in its setter, so the getters return the scrubbed value, not the
 * raw column.
 */
using quateBex.nDalInterfaces;
using quateBex;
using clEnum.cEnum;
using sellaRel.nTools;
using sellaRel.nFilterableView;

namespace sellaRel.nSchedule
{
    public class StudentEnrollment
    {
        #region "Item Properties"

        [DALColumn("student_user_id")]
        public int StudentId { get; set; }
        private string _student_name;
        [DALColumn("student_name")]
        public string StudentName
        {
            get { return _student_name; }
            set { _student_name = StringUtility.ScrubText(value); }
        }
        private string _student_name_sort;
        [DALColumn("student_name_sort")]
        public string StudentNameSort
        {
            get { return _student_name_sort; }
            set { _student_name_sort = StringUtility.ScrubText(value); }
        }
        [DALColumn("gender_ind")]
        public Gender GenderInd { get; set; }
        [DALColumn("boarding_or_day_ind")]
        public BoardingOrDay BoardingOrDayInd { get; set; }
        private string _grade_level_name;
        [DALColumn("grade_level_name")]
        public string GradeDescription
        {
            get { return _grade_level_name; }
            set { _grade_level_name = StringUtility.ScrubText(value); }
        }
        [DALColumn("grade_level_sort")]
        public int GradeLevelSort { get; set; }
        [DALColumn("grade_id")]
        public int GradeId { get; set; }
        private string _all_advisors;
        [DALColumn("all_advisors")]
        public string Advisor
        {
            get { return _all_advisors; }
            set { _all_advisors = StringUtility.ScrubText(value); }
        }
        /// <summary>
        /// Stored as the enum. Common.BuildScheduleMakerEnrollmentStatus can map it to a display
        /// label, while StatusDetail comes from its own separate column.
        /// </summary>
        [DALColumn("status")]
        public ScheduleMakerEnrollmentStatus Status { get; set; }
        private string _status_detail;
        [DALColumn("status_detail")]
        public string StatusDetail
        {
            get { return _status_detail; }
            set { _status_detail = StringUtility.ScrubText(value); }
        }

        #endregion

        #region "Retrieval Methods"

        public static ViewResult StudentEnrollmentList(int schoolId, int loggedInUserId, nFilterableView.nSchedule.ScheduleMakerEnrollmentDefinition viewDefinition)
        {
            // All list work is handed to the view definition, which receives the school, the user
            // and StudentEnrollment as the row type to fill.
            return viewDefinition.GetListResult<StudentEnrollment>(schoolId, loggedInUserId);
        }

        #endregion
    }
}
