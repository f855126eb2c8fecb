namespace clEnum
{
    /// <summary>
    /// Numbers shared by the calendar and assignment center views.
    /// </summary>
    public static class cCenterEnum
    {
        /// <summary>
        /// The viewer's persona (persona_id), numbered as the personas of the P3 engine; an
        /// educator is the faculty persona seen from another user's calendar.
        /// </summary>
        public enum PersonaType
        {
            Student = 2,
            Faculty = 3,
            Educator = Faculty
        }

        /// <summary>
        /// Association ids of calendar rows: -1 attendance category items (given negative item
        /// ids), 1 class sections (assignments), 2 athletic team sections, 3 advisories.
        /// </summary>
        public enum AssociationType
        {
            AttendanceCategoryItem = -1,
            Section = 1,
            SectionPlan = 2,
            Advisory = 3
        }

        /// <summary>
        /// Which dates an assignment spans on the calendar (view_mode); 0 or none keeps the
        /// assigned date alone.
        /// </summary>
        public enum AssessmentCenterViewMode
        {
            Due = 1,
            Assigned = 2
        }
    }
}
