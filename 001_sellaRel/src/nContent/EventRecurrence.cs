/*
 * Reads one stored recurrence row for a school, parses its iCalendar pattern text and flattens the
 * first event's first recurrence rule into display fields for an event form. EventRecurrenceGet is
 * the only entry point. It gets a data reader from the school's provider and passes the pattern
 * through icalTools.FixPattern. It then loads the result with DDay.iCal and fills the start, end,
 * count and per-frequency fields. Fields that are never set keep their defaults (null strings,
 * zero ints, false flags), so a caller tells which options apply by which fields are non-default.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using DDay.iCal;

namespace sellaRel.nContent
{
    /// <summary>
    /// An empty namespace means the serialized elements carry no data contract namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EventRecurrence : BaseObj
    {
        [DataMember]
        public string StartDateDisplay { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public string EndDateDisplay { get; set; }

        [DataMember]
        public string StartTimeDisplay { get; set; }

        [DataMember]
        public string EndTimeDisplay { get; set; }

        /// <summary>
        /// Holds the integer value of DDay.iCal's FrequencyType enum, set by Convert.ToInt32 below,
        /// so it follows that enum's numbering.
        /// </summary>
        [DataMember]
        public int frequency { get; set; }

        [DataMember]
        public int Interval { get; set; }

        [DataMember]
        public bool Weekdays { get; set; }

        [DataMember]
        public bool Sunday { get; set; }

        [DataMember]
        public bool Monday { get; set; }

        [DataMember]
        public bool Tuesday { get; set; }

        [DataMember]
        public bool Wednesday { get; set; }

        [DataMember]
        public bool Thursday { get; set; }

        [DataMember]
        public bool Friday { get; set; }

        [DataMember]
        public bool Saturday { get; set; }

        [DataMember]
        public int DayOfMonth { get; set; }

        /// <summary>
        /// Holds either a System.DayOfWeek number (Sunday 0 through Saturday 6) when the rule names
        /// one day, or a negative code chosen by how many days the rule lists; see the monthly
        /// case.
        /// </summary>
        [DataMember]
        public int dayOfWeek { get; set; }

        /// <summary>
        /// Set only for monthly and yearly rules that have a BYSETPOS value, and then only from the
        /// first one.
        /// </summary>
        [DataMember]
        public int SetPosition { get; set; }

        [DataMember]
        public int Month { get; set; }


        /// <summary>
        /// Returns a new object even when the provider gives no reader or the pattern is empty; in
        /// that case every field keeps its default.
        /// </summary>
        public static EventRecurrence EventRecurrenceGet(int schoolId, int recurrenceId)
        {
            EventRecurrence result = new EventRecurrence();

            string pattern = string.Empty;
            IDataReader dataReader = ((IDbDataProviderForEvents)(sellaRel.DbProviderFactory.GetDbProvider(schoolId))).EventRecurrenceView(recurrenceId);
            if (dataReader != null)
            using (dataReader)
            {
                // Only the first row is read, and both pattern and duration come from it.
                pattern = dataReader.Read() ? dataReader["pattern"].ToString() : string.Empty;
                if (!string.IsNullOrEmpty(pattern))
                {
                    // The stored text goes through FixPattern before parsing, so the parser sees
                    // that output and not the raw column.
                    pattern = icalTools.FixPattern(pattern);
                    using (TextReader stringReader = new StringReader(pattern))
                    {
                        // Only the first calendar in the parsed text and its first event are used;
                        // any further calendars or events are ignored.
                        IICalendar iCal = DDay.iCal.iCalendar.LoadFromStream(stringReader)[0];
                        DDay.iCal.IEvent evt = iCal.Events.First();

                        result.StartDateDisplay = evt.Start.Value.ToShortDateString();
                        // A start at exactly midnight has zero hours of time of day, so
                        // StartTimeDisplay stays null; a start at 09:30 gives "09:30:00".
                        if (evt.Start.Value.TimeOfDay.TotalHours > 0)
                            result.StartTimeDisplay = evt.Start.Value.ToString("HH:mm:ss");
                        // The end is the start plus the duration column read as minutes, formatted
                        // as a time only: start 09:30 with duration 90 gives "11:00:00", and start
                        // 23:00 with 120 gives "01:00:00". A null or empty duration leaves
                        // EndTimeDisplay null.
                        if (quateBex.cNull.CheckNull(dataReader["duration"]).Length > 0)
                            result.EndTimeDisplay = evt.Start.Value.AddMinutes(Convert.ToInt32(dataReader["duration"])).ToString("HH:mm:ss");
                        if (evt.RecurrenceRules.Count > 0)
                        {
                            IRecurrencePattern rPattern = evt.RecurrenceRules[0];
                            // A positive COUNT wins and UNTIL is shown only when there is no
                            // count; an Until of DateTime.MinValue is skipped, so a rule with
                            // neither leaves Count at 0 and EndDateDisplay null.
                            if (rPattern.Count > 0)
                                result.Count = rPattern.Count;
                            else if (rPattern.Until != DateTime.MinValue)
                                result.EndDateDisplay = rPattern.Until.ToShortDateString();

                            result.frequency = System.Convert.ToInt32(rPattern.Frequency);
                            result.Interval = rPattern.Interval;
                            switch (rPattern.Frequency)
                            {
                                case FrequencyType.Daily:
                                    // Only the first and last BYDAY entries are checked:
                                    // MO,TU,WE,TH,FR sets Weekdays, and so does MO,FR alone; a
                                    // daily rule without BYDAY leaves it false.
                                    if (rPattern.ByDay.Count > 0 &&
                                        rPattern.ByDay[0].DayOfWeek == DayOfWeek.Monday &&
                                        rPattern.ByDay[rPattern.ByDay.Count - 1].DayOfWeek == DayOfWeek.Friday)
                                        result.Weekdays = true;
                                    break;
                                case FrequencyType.Weekly:
                                    // Each listed day sets its own flag, so BYDAY=MO,WE,FR sets
                                    // Monday, Wednesday and Friday and leaves the rest false.
                                    foreach (IWeekDay weekDay in rPattern.ByDay)
                                    {
                                        switch (weekDay.DayOfWeek)
                                        {
                                            case DayOfWeek.Sunday:
                                                result.Sunday = true;
                                                break;
                                            case DayOfWeek.Monday:
                                                result.Monday = true;
                                                break;
                                            case DayOfWeek.Tuesday:
                                                result.Tuesday = true;
                                                break;
                                            case DayOfWeek.Wednesday:
                                                result.Wednesday = true;
                                                break;
                                            case DayOfWeek.Thursday:
                                                result.Thursday = true;
                                                break;
                                            case DayOfWeek.Friday:
                                                result.Friday = true;
                                                break;
                                            case DayOfWeek.Saturday:
                                                result.Saturday = true;
                                                break;
                                        }
                                    }
                                    break;
                                case FrequencyType.Monthly:
                                    // With BYSETPOS the position and day list are stored; without
                                    // it the rule repeats on the day taken from the first
                                    // BYMONTHDAY value, or on the start's day when there is none.
                                    if (rPattern.BySetPosition.Count > 0)
                                    {
                                        result.SetPosition = rPattern.BySetPosition[0];
                                        // One BYDAY entry stores that day's number, so
                                        // BYSETPOS=2;BYDAY=TU gives SetPosition 2 and dayOfWeek 2.
                                        // Lists of 2, 5 or 7 days map to -1, -2 and -3. Any other
                                        // count leaves dayOfWeek at 0, the same value as Sunday.
                                        switch (rPattern.ByDay.Count)
                                        {
                                            case 1:
                                                result.dayOfWeek = System.Convert.ToInt32(rPattern.ByDay[0].DayOfWeek);
                                                break;
                                            case 2:
                                                result.dayOfWeek = -1;
                                                break;
                                            case 5:
                                                result.dayOfWeek = -2;
                                                break;
                                            case 7:
                                                result.dayOfWeek = -3;
                                                break;
                                        }
                                    }
                                    else
                                        result.DayOfMonth = System.Convert.ToInt32(rPattern.ByMonthDay.DefaultIfEmpty(evt.Start.Value.Day).First());
                                    break;
                                case FrequencyType.Yearly:
                                    // Yearly rules read the first BYMONTH value, so BYMONTH=3
                                    // gives Month 3, and without one the start's month. They then
                                    // choose between set position and day of month exactly as the
                                    // monthly case does.
                                    result.Month = System.Convert.ToInt32(rPattern.ByMonth.DefaultIfEmpty(evt.Start.Value.Month).First());
                                    if (rPattern.BySetPosition.Count > 0) // similar output to monthly
                                    {
                                        result.SetPosition = rPattern.BySetPosition[0];
                                        switch (rPattern.ByDay.Count)
                                        {
                                            case 1:
                                                result.dayOfWeek = System.Convert.ToInt32(rPattern.ByDay[0].DayOfWeek);
                                                break;
                                            case 2:
                                                result.dayOfWeek = -1;
                                                break;
                                            case 5:
                                                result.dayOfWeek = -2;
                                                break;
                                            case 7:
                                                result.dayOfWeek = -3;
                                                break;
                                        }
                                    }
                                    else
                                        result.DayOfMonth = System.Convert.ToInt32(rPattern.ByMonthDay.DefaultIfEmpty(evt.Start.Value.Day).First());
                                    break;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
