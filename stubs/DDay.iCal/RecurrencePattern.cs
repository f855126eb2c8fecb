/*
 * Stand-in for DDay.iCal's recurrence pattern: an RRULE (RFC 5545) and its expansion. Parts read:
 * FREQ (DAILY, WEEKLY, MONTHLY, YEARLY), INTERVAL, COUNT, UNTIL, BYDAY (with or without an
 * ordinal, such as 2TU or -1FR), BYMONTHDAY, BYMONTH and BYSETPOS; weeks start on Monday. Every
 * occurrence keeps the start's time of day, and the start is always the first occurrence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DDay.iCal
{
    internal sealed class RecurrencePattern : IRecurrencePattern
    {
        private static readonly string[] DayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
        private bool _untilIsDate;

        /// <summary>
        /// The library's RecurrencePattern has public constructors, one taking the RRULE text, but
        /// this stub is built only through Parse.
        /// </summary>
        private RecurrencePattern()
        {
            Interval = 1;
            Until = DateTime.MinValue;
            ByDay = new List<IWeekDay>();
            ByMonthDay = new List<int>();
            ByMonth = new List<int>();
            BySetPosition = new List<int>();
        }

        public FrequencyType Frequency { get; private set; }
        public int Interval { get; private set; }
        public int Count { get; private set; }
        public DateTime Until { get; private set; }
        public IList<IWeekDay> ByDay { get; private set; }
        public IList<int> ByMonthDay { get; private set; }
        public IList<int> ByMonth { get; private set; }
        public IList<int> BySetPosition { get; private set; }

        public static RecurrencePattern Parse(string rule)
        {
            var pattern = new RecurrencePattern();
            foreach (string part in rule.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                if (equals <= 0)
                    continue;
                string name = part.Substring(0, equals).Trim().ToUpperInvariant();
                string value = part.Substring(equals + 1).Trim();
                // Other names, such as BYHOUR, BYWEEKNO, BYYEARDAY and WKST, are skipped silently
                // here, while the library reads them.
                switch (name)
                {
                    case "FREQ":
                        pattern.Frequency = (FrequencyType)Enum.Parse(typeof(FrequencyType), value, true);
                        break;
                    case "INTERVAL":
                        pattern.Interval = Math.Max(1, int.Parse(value, CultureInfo.InvariantCulture));
                        break;
                    case "COUNT":
                        pattern.Count = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "UNTIL":
                        pattern.Until = iCalendar.ParseDateTime(value);
                        pattern._untilIsDate = value.IndexOf('T') < 0 && value.IndexOf('t') < 0;
                        break;
                    case "BYDAY":
                        foreach (string day in value.Split(','))
                            pattern.ByDay.Add(WeekDay.Parse(day.Trim()));
                        break;
                    case "BYMONTHDAY":
                        AddNumbers(pattern.ByMonthDay, value);
                        break;
                    case "BYMONTH":
                        AddNumbers(pattern.ByMonth, value);
                        break;
                    case "BYSETPOS":
                        AddNumbers(pattern.BySetPosition, value);
                        break;
                }
            }
            return pattern;
        }

        // The occurrence starts from start on, in order, until the rule ends (COUNT or UNTIL) or
        // the next one would fall after end.
        public IEnumerable<DateTime> Expand(DateTime start, DateTime end)
        {
            if (!IsAllowed(start))
                yield break;
            yield return start;
            int produced = 1;
            // For SECONDLY, MINUTELY and HOURLY rules this stub yields only the start, while the
            // library expands them too.
            if (Frequency < FrequencyType.Daily)
                yield break;
            for (int step = 0; ; step += Interval)
            {
                DateTime periodStart = PeriodStart(start.Date, step);
                if (periodStart > end)
                    yield break;
                foreach (DateTime day in SetPositions(Candidates(start, periodStart)))
                {
                    DateTime occurrence = day + start.TimeOfDay;
                    if (occurrence <= start)
                        continue;
                    if (!IsAllowed(occurrence) || (Count > 0 && produced >= Count) || occurrence > end)
                        yield break;
                    yield return occurrence;
                    produced++;
                }
            }
        }

        private bool IsAllowed(DateTime occurrence)
        {
            if (Until == DateTime.MinValue)
                return true;
            return _untilIsDate ? occurrence.Date <= Until.Date : occurrence <= Until;
        }

        private DateTime PeriodStart(DateTime startDate, int step)
        {
            switch (Frequency)
            {
                case FrequencyType.Daily:
                    return startDate.AddDays(step);
                case FrequencyType.Weekly:
                    // Weeks always begin on Monday because WKST is not read; the library follows
                    // WKST and uses Monday only when it is absent.
                    return startDate.AddDays(-(((int)startDate.DayOfWeek + 6) % 7)).AddDays(7 * step);
                case FrequencyType.Monthly:
                    return new DateTime(startDate.Year, startDate.Month, 1).AddMonths(step);
                default:
                    return new DateTime(startDate.Year, 1, 1).AddYears(step);
            }
        }

        // The days of one period that the BY parts let through, in order.
        private List<DateTime> Candidates(DateTime start, DateTime periodStart)
        {
            IEnumerable<DateTime> days;
            switch (Frequency)
            {
                case FrequencyType.Daily:
                    days = new[] { periodStart }.Where(d => (ByMonthDay.Count == 0 || ByMonthDay.Any(n => MonthDay(d, n) == d))
                        && (ByDay.Count == 0 || ByDay.Any(w => w.DayOfWeek == d.DayOfWeek)));
                    break;
                case FrequencyType.Weekly:
                    days = Enumerable.Range(0, 7).Select(i => periodStart.AddDays(i))
                        .Where(d => ByDay.Count == 0 ? d.DayOfWeek == start.DayOfWeek : ByDay.Any(w => w.DayOfWeek == d.DayOfWeek));
                    break;
                case FrequencyType.Monthly:
                    days = MonthDays(start, periodStart);
                    break;
                default:
                    IEnumerable<int> months = ByMonth.Count > 0 ? ByMonth.Where(m => m >= 1 && m <= 12) : new[] { start.Month };
                    days = months.SelectMany(m => MonthDays(start, new DateTime(periodStart.Year, m, 1)));
                    break;
            }
            return days.Where(d => ByMonth.Count == 0 || ByMonth.Contains(d.Month)).Distinct().OrderBy(d => d).ToList();
        }

        // The days of one month: BYMONTHDAY and BYDAY together keep the days both name; with
        // neither, the start's day of the month.
        private IEnumerable<DateTime> MonthDays(DateTime start, DateTime month)
        {
            int length = DateTime.DaysInMonth(month.Year, month.Month);
            IEnumerable<DateTime> all = Enumerable.Range(0, length).Select(i => month.AddDays(i));
            IEnumerable<DateTime> days = null;
            if (ByMonthDay.Count > 0)
                days = ByMonthDay.Select(n => MonthDay(month, n)).Where(d => d != DateTime.MinValue);
            if (ByDay.Count > 0)
            {
                List<DateTime> weekDays = ByDay.SelectMany<IWeekDay, DateTime>(w =>
                {
                    List<DateTime> matching = all.Where(d => d.DayOfWeek == w.DayOfWeek).ToList();
                    if (w.Offset == 0)
                        return matching;
                    int index = w.Offset > 0 ? w.Offset - 1 : matching.Count + w.Offset;
                    return index >= 0 && index < matching.Count ? new[] { matching[index] } : new DateTime[0];
                }).ToList();
                days = days == null ? weekDays : days.Intersect(weekDays);
            }
            if (days == null)
                days = start.Day <= length ? new[] { month.AddDays(start.Day - 1) } : new DateTime[0];
            return days.ToList();
        }

        // Day n of d's month (negative: counted from the month's end); MinValue when there is none.
        private static DateTime MonthDay(DateTime d, int n)
        {
            int length = DateTime.DaysInMonth(d.Year, d.Month);
            int day = n > 0 ? n : length + n + 1;
            return day >= 1 && day <= length ? new DateTime(d.Year, d.Month, day) : DateTime.MinValue;
        }

        private List<DateTime> SetPositions(List<DateTime> days)
        {
            if (BySetPosition.Count == 0)
                return days;
            return BySetPosition
                .Select(p => p > 0 ? p - 1 : days.Count + p)
                .Where(i => i >= 0 && i < days.Count)
                .Select(i => days[i]).Distinct().OrderBy(d => d).ToList();
        }

        private static void AddNumbers(IList<int> list, string value)
        {
            foreach (string number in value.Split(','))
                list.Add(int.Parse(number.Trim(), CultureInfo.InvariantCulture));
        }

        private sealed class WeekDay : IWeekDay
        {
            public DayOfWeek DayOfWeek { get; private set; }
            public int Offset { get; private set; }

            public static WeekDay Parse(string text)
            {
                string code = text.Substring(text.Length - 2).ToUpperInvariant();
                int index = Array.IndexOf(DayCodes, code);
                if (index < 0)
                    throw new FormatException("Not a day of the week: " + text);
                string offset = text.Substring(0, text.Length - 2);
                return new WeekDay
                {
                    DayOfWeek = (DayOfWeek)index,
                    Offset = offset.Length == 0 ? 0 : int.Parse(offset, CultureInfo.InvariantCulture)
                };
            }
        }
    }
}
