/*
 * Turns a stored iCalendar recurrence rule into flat display fields that can be serialized.
 * EventRecurrenceGet reads one row from the school's database provider. It parses the row's
 * "pattern" text with Aspose.iCalendar and copies the start, the end condition, the frequency and
 * the day or month selectors of the first rule into a new EventRecurrence. When there is no
 * reader, no row or an empty pattern, every field keeps its default value: null strings, zero
 * numbers and false flags.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using Aspose.iCalendar;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nCalendar;
using clEnum;
using Convert = System.Convert;

namespace sellaRel.nContent
{
    /// <summary>
    /// With an empty contract namespace, the serialized members carry no namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EventRecurrence : BaseObj
    {
        private string _startDateDisplay;
        /// <summary>
        /// Stays 0 unless the first rule ends after a number of occurrences.
        /// </summary>
        private int _count;
        private string _endDateDisplay;
        private string _startTimeDisplay;
        private string _endTimeDisplay;
        /// <summary>
        /// Holds the numeric value of the rule's Frequency enum, not a text name.
        /// </summary>
        private int _frequency;
        private int _interval;
        /// <summary>
        /// Set only for a daily rule whose listed days start on Monday and end on Friday.
        /// </summary>
        private bool _weekdays;
        private bool _sunday;
        private bool _monday;
        private bool _tuesday;
        private bool _wednesday;
        private bool _thursday;
        private bool _friday;
        private bool _saturday;
        private int _dayOfMonth;
        /// <summary>
        /// Holds either a day number, when the rule lists exactly one day, or one of the negative
        /// codes -1, -2 or -3 chosen by how many days the rule lists.
        /// </summary>
        private int _dayOfWeek;
        /// <summary>
        /// Copied from the first BYSETPOS entry; stays 0 when the rule has none.
        /// </summary>
        private int _setPosition;
        private int _month;

        [DataMember]
        public string StartDateDisplay
        {
            get { return _startDateDisplay; }
            set { _startDateDisplay = value; }
        }

        [DataMember]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        [DataMember]
        public string EndDateDisplay
        {
            get { return _endDateDisplay; }
            set { _endDateDisplay = value; }
        }

        [DataMember]
        public string StartTimeDisplay
        {
            get { return _startTimeDisplay; }
            set { _startTimeDisplay = value; }
        }

        [DataMember]
        public string EndTimeDisplay
        {
            get { return _endTimeDisplay; }
            set { _endTimeDisplay = value; }
        }

        [DataMember]
        public int frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        [DataMember]
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }

        [DataMember]
        public bool Weekdays
        {
            get { return _weekdays; }
            set { _weekdays = value; }
        }

        [DataMember]
        public bool Sunday
        {
            get { return _sunday; }
            set { _sunday = value; }
        }

        [DataMember]
        public bool Monday
        {
            get { return _monday; }
            set { _monday = value; }
        }

        [DataMember]
        public bool Tuesday
        {
            get { return _tuesday; }
            set { _tuesday = value; }
        }

        [DataMember]
        public bool Wednesday
        {
            get { return _wednesday; }
            set { _wednesday = value; }
        }

        [DataMember]
        public bool Thursday
        {
            get { return _thursday; }
            set { _thursday = value; }
        }

        [DataMember]
        public bool Friday
        {
            get { return _friday; }
            set { _friday = value; }
        }

        [DataMember]
        public bool Saturday
        {
            get { return _saturday; }
            set { _saturday = value; }
        }

        [DataMember]
        public int DayOfMonth
        {
            get { return _dayOfMonth; }
            set { _dayOfMonth = value; }
        }

        [DataMember]
        public int dayOfWeek
        {
            get { return _dayOfWeek; }
            set { _dayOfWeek = value; }
        }

        [DataMember]
        public int SetPosition
        {
            get { return _setPosition; }
            set { _setPosition = value; }
        }

        [DataMember]
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }

        /// <summary>
        /// Builds the object in a single pass over at most one row: read the pattern, set the
        /// license, parse, then map the first RRULE by its end type and frequency. The reader is
        /// disposed in the finally block even if parsing or a conversion throws. That exception
        /// still reaches the caller, so no partial object is returned.
        /// </summary>
        public static EventRecurrence EventRecurrenceGet(int schoolId, int recurrenceId)
        {
            EventRecurrence retVal = new EventRecurrence();
            string item = string.Empty;

            IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).EventRecurrenceView(recurrenceId);

            if (idr != null)
            {
                try
                {
                // Only the first row is read, so any further rows for the same id are ignored.
                item = idr.Read() ? idr["pattern"].ToString() : string.Empty;
                if (!string.IsNullOrEmpty(item))
                {
                    WebResource.cManager manager = new WebResource.cManager();
                    Aspose.iCalendar.License license = new Aspose.iCalendar.License();

                    // The Aspose license is loaded from an embedded resource before FromiCalendar
                    // is called, on every call that has a pattern to parse.
                    license.SetLicense(manager.GetStreamFromResource("WebResource.Aspose.iCalendar.lic"));
                    Aspose.iCalendar.RecurrencePattern pattern = Aspose.iCalendar.RecurrencePattern.FromiCalendar(item);
                    retVal.StartDateDisplay = pattern.StartDate.ToShortDateString();
                    // A start exactly at midnight has TotalHours of 0, so StartTimeDisplay stays
                    // null. For example, 09:00 gives "09:00:00", while 00:00 gives nothing.
                    if (pattern.StartDate.TimeOfDay.TotalHours > 0)
                    {
                        retVal.StartTimeDisplay = pattern.StartDate.ToString("HH:mm:ss");
                    }

                    // The end time is the start time plus the duration in minutes. A 09:30 start
                    // with duration 90 gives "11:00:00". A duration that passes midnight shows
                    // only the time of the next day.
                    if (cNull.CheckNull(idr["duration"]).Length > 0)
                    {
                        retVal.EndTimeDisplay = pattern.StartDate.AddMinutes(Convert.ToInt32(idr["duration"])).ToString("HH:mm:ss");
                    }

                    // Only RRules[0] is mapped. Additional rules in the pattern have no effect on
                    // the result.
                    if (pattern.RRules.Count > 0)
                    {
                        Aspose.iCalendar.RecurrenceRule rRule = pattern.RRules[0];
                        // For end types other than a count or a date, both Count and
                        // EndDateDisplay keep their defaults.
                        switch (rRule.EndType)
                        {
                            case EndType.AfterCount:
                                retVal.Count = rRule.Count;
                                break;
                            case EndType.OnDate:
                                retVal.EndDateDisplay = rRule.Until.ToShortDateString();
                                break;
                            default:
                                break;
                        }
                        retVal.frequency = Convert.ToInt32(rRule.Frequency);
                        retVal.Interval = rRule.Interval;

                        switch (rRule.Frequency)
                        {
                            case Frequency.Daily:
                                // Only the first and last entries of ByDay are compared, so any
                                // list that begins on Monday and ends on Friday sets Weekdays,
                                // whatever lies between.
                                if (rRule.ByDay.Count > 0 && rRule.ByDay[0].DayOfWeek == DayOfWeek.Monday && rRule.ByDay[rRule.ByDay.Count - 1].DayOfWeek == DayOfWeek.Friday)
                                {
                                    retVal.Weekdays = true;
                                }
                                break;
                            case Frequency.Weekly:
                                // Each listed day sets its own flag. Days not listed stay false,
                                // and repeated days just set the same flag again.
                                foreach (Aspose.iCalendar.ByDay item1 in rRule.ByDay)
                                {
                                    switch (item1.DayOfWeek)
                                    {
                                        case DayOfWeek.Sunday:
                                            retVal.Sunday = true;
                                            break;
                                        case DayOfWeek.Monday:
                                            retVal.Monday = true;
                                            break;
                                        case DayOfWeek.Tuesday:
                                            retVal.Tuesday = true;
                                            break;
                                        case DayOfWeek.Wednesday:
                                            retVal.Wednesday = true;
                                            break;
                                        case DayOfWeek.Thursday:
                                            retVal.Thursday = true;
                                            break;
                                        case DayOfWeek.Friday:
                                            retVal.Friday = true;
                                            break;
                                        case DayOfWeek.Saturday:
                                            retVal.Saturday = true;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case Frequency.Monthly:
                                // With BYSETPOS the month is described by a position plus a day
                                // selector. Without it, a plain day number is used instead.
                                if (rRule.BySetPos.Count > 0)
                                {
                                    retVal.SetPosition = rRule.BySetPos[0];

                                    // The day count picks the code: 1 gives that day's number, 2
                                    // gives -1, 5 gives -2 and 7 gives -3. Any other count leaves
                                    // dayOfWeek at 0.
                                    switch (rRule.ByDay.Count)
                                    {
                                        case 1:
                                            retVal.dayOfWeek = Convert.ToInt32(rRule.ByDay[0].DayOfWeek);
                                            break;
                                        case 2:
                                            retVal.dayOfWeek = -1;
                                            break;
                                        case 5:
                                            retVal.dayOfWeek = -2;
                                            break;
                                        case 7:
                                            retVal.dayOfWeek = -3;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // When the rule has no BYMONTHDAY, the day of the start date
                                    // is used. A start on the 15th gives DayOfMonth 15.
                                    retVal.DayOfMonth = rRule.ByMonthDay.Count > 0 ? rRule.ByMonthDay[0] : pattern.StartDate.Day;
                                }
                                break;
                            case Frequency.Yearly:
                                // The month falls back to the start date's month when BYMONTH is
                                // absent. The position or day handling that follows is the same as
                                // in the monthly case.
                                retVal.Month = rRule.ByMonth.Count > 0 ? rRule.ByMonth[0] : pattern.StartDate.Month;
                                if (rRule.BySetPos.Count > 0)
                                {
                                    retVal.SetPosition = rRule.BySetPos[0];

                                    switch (rRule.ByDay.Count)
                                    {
                                        case 1:
                                            retVal.dayOfWeek = Convert.ToInt32(rRule.ByDay[0].DayOfWeek);
                                            break;
                                        case 2:
                                            retVal.dayOfWeek = -1;
                                            break;
                                        case 5:
                                            retVal.dayOfWeek = -2;
                                            break;
                                        case 7:
                                            retVal.dayOfWeek = -3;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    retVal.DayOfMonth = rRule.ByMonthDay.Count > 0 ? rRule.ByMonthDay[0] : pattern.StartDate.Day;
                                }
                                break;
                        }
                    }
                }
                }
                finally
                {
                    idr.Dispose();
                }
            }

            // Returns a non-null object even when nothing was found. Callers cannot tell "not
            // found" apart from a rule whose fields all happen to be default.
            return retVal;
        }
    }
}
