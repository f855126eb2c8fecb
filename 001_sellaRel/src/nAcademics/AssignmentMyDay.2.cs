using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;


namespace sellaRel.nAcademics
{
    /// <summary>
    /// Business object representation of the vw_assignment_day_link database view. Used to support
    /// the day_mgmt page.
    /// </summary>
    public class AssignmentMyDay : BaseObj
    {
        /// <summary>
        /// Assignment Status
        /// </summary>
        [DALColumn("assignment_status")]
        public int AssignmentStatus { get; set; }

        /// <summary>
        /// Assignment Id
        /// </summary>
        [DALColumn("assignment_id")]
        public int AssignmentId { get; set; }

        /// <summary>
        /// Short description of the assignment
        /// </summary>
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Section id associated with the assignment
        /// </summary>
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        private DateTime _dateAssigned;
        /// <summary>
        /// Date the assignment was assigned as a full DateTime.
        /// </summary>
        [DALColumn("date_assigned")]
        public DateTime DateAssignedDT
        {
            get
            {
                return _dateAssigned;
            }
            set
            {
                _dateAssigned = value;
            }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _dateAssignedstring;
        /// <summary>
        /// Date the assignment was assigned as a date string.
        /// </summary>
        public string DateAssigned
        {
            get
            {
                if (_dateAssigned == DateTime.MinValue) return "";
                if (_dateAssigned.ToShortTimeString() == "12:00 AM")
                {
                    return _dateAssignedstring = _dateAssigned.ToShortDateString();
                }
                return _dateAssignedstring = _dateAssigned.ToShortDateString() + " " + _dateAssigned.ToShortTimeString();
            }
            set
            {
                _dateAssignedstring = value;
            }
        }

        private DateTime _dateDue;
        /// <summary>
        /// Date due of the assignment as a full DateTime.
        /// </summary>
        [DALColumn("date_due")]
        public DateTime DateDueDT
        {
            get
            {
                return _dateDue;
            }
            set
            {
                _dateDue = value;
            }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _dateDuestring;
        /// <summary>
        /// Date due of the assignment as a date string.
        /// </summary>
        public string DateDue
        {
            get
            {
                if (_dateDue == DateTime.MinValue) return "";
                if (_dateDue.ToShortTimeString() == "11:59 PM")
                {
                    return _dateDuestring = _dateDue.ToShortDateString();
                }
                return _dateDuestring = _dateDue.ToShortDateString() + " " + _dateDue.ToShortTimeString();
            }
            set
            {
                _dateDuestring = value;
            }
        }

        /// <summary>
        /// Course title of the assignment
        /// </summary>
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        /// <summary>
        /// Long description of the assignment
        /// </summary>
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Flag indicating assignment has details
        /// </summary>
        [DALColumn("has_detail")]
        public bool HasDetail { get; set; }

        /// <summary>
        /// Gets Assignments records for specific user.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <param name="userId">The specific user to gather assignments for.</param>
        /// <returns>List of AssignmentMyDay</returns>
        public static List<AssignmentMyDay> AssignmentMyDayGet(int schoolId, int userId)
        {
            return cCBO.FillList<AssignmentMyDay>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentMyDayGet(userId));
        }
    }
}
