/*
 * Loads the current user's assignment list through the assignment data provider and turns each row
 * into an AssignmentMyDay. The object exposes the assigned and due dates both as raw DateTime
 * values and as display strings. Each string leaves out the time part when it is the usual
 * default: midnight for assigned dates, 11:59 PM for due dates.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nAcademics
{
    [DataContract]
    public class AssignmentMyDay : BaseObj
    {

        #region Assignment MyDay enum
        private DateTime _dateAssigned;
        [DataMember]
        [DALColumn("assignment_status")]
        public int AssignmentStatus { get; set; }

        [DataMember]
        [DALColumn("assignment_id")]
        public int AssignmentId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("date_assigned")]
        public DateTime DateAssignedDT
        {
            get { return _dateAssigned; }
            set { _dateAssigned = value; }
        }

        [DataMember]
        public string DateAssigned
        {
            // Returns "" for an unset date. Otherwise it gives the short date, and adds the short
            // time unless that time renders as "12:00 AM". For example, 9:15 AM shows as the date
            // followed by "9:15 AM". The comparison depends on the current culture's time format.
            get
            {
                if (_dateAssigned == DateTime.MinValue) return "";
                if (_dateAssigned.ToShortTimeString() == "12:00 AM") return _dateAssignedstring = _dateAssigned.ToShortDateString();
                else return _dateAssignedstring = _dateAssigned.ToShortDateString() + " " + _dateAssigned.ToShortTimeString();
            }
            set
            {
                _dateAssignedstring = value;
            }
        }

        [DataMember]
        [DALColumn("date_due")]
        public DateTime DateDueDT
        {
            get { return _dateDue; }
            set { _dateDue = value; }
        }

        [DataMember]
        public string DateDue
        {
            // Returns "" for an unset date. A due time that renders as "11:59 PM" is shown as the
            // date alone, while any other time, such as 3:30 PM, is added after the date.
            get
            {
                if (_dateDue == DateTime.MinValue) return "";
                if (_dateDue.ToShortTimeString() == "11:59 PM") return _dateDuestring = _dateDue.ToShortDateString();
                else return _dateDuestring = _dateDue.ToShortDateString() + " " + _dateDue.ToShortTimeString();
            }
            set
            {
                _dateDuestring = value;
            }
        }

        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }
        

        [DataMember]
        [DALColumn("has_detail")]
        public bool HasDetail { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _dateAssignedstring;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _dateDuestring;
        private DateTime _dateDue;

        #endregion

        #region Public Methods
        /// <summary>
        /// Opens the school's provider and maps each row of the user's assignment result to an
        /// AssignmentMyDay through the DALColumn names.
        /// </summary>
        public static List<AssignmentMyDay> AssignmentMyDayGet(int schoolId, int userId)
        {
            var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<AssignmentMyDay>(provider.AssignmentMyDayGet(userId));
        }
        #endregion
    }
}
