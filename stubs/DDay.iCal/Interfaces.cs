/*
 * Stand-in for the DDay.iCal library (iCalendar loading and recurrence expansion): the types that
 * callers name. No served iCalendar package runs on .NET Framework here, so the stand-in reads
 * the VCALENDAR/VEVENT text with DTSTART and RRULE that the program stores, and expands the
 * rule itself (see RecurrencePattern).
 */
using System;
using System.Collections.Generic;

namespace DDay.iCal
{
    // The RFC 5545 frequencies, in the order the RFC lists them.
    public enum FrequencyType
    {
        None,
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    public interface IDateTime
    {
        DateTime Value { get; }
    }

    public interface IPeriod
    {
        IDateTime StartTime { get; }
    }

    public interface IWeekDay
    {
        DayOfWeek DayOfWeek { get; }
        // The n of "2TU" (second Tuesday) or "-1FR" (last Friday); 0 when the day has none.
        int Offset { get; }
    }

    public interface IRecurrencePattern
    {
        FrequencyType Frequency { get; }
        int Interval { get; }
        // 0 when the rule has no COUNT.
        int Count { get; }
        // DateTime.MinValue when the rule has no UNTIL.
        DateTime Until { get; }
        IList<IWeekDay> ByDay { get; }
        IList<int> ByMonthDay { get; }
        IList<int> ByMonth { get; }
        IList<int> BySetPosition { get; }
    }

    public interface IEvent
    {
        IDateTime Start { get; }
        IList<IRecurrencePattern> RecurrenceRules { get; }
        IList<Occurrence> GetOccurrences(DateTime startTime, DateTime endTime);
    }

    public interface IICalendar
    {
        IList<IEvent> Events { get; }
    }

    public struct Occurrence
    {
        public Occurrence(IPeriod period)
            : this()
        {
            Period = period;
        }

        public IPeriod Period { get; private set; }
    }

    internal sealed class iCalDateTime : IDateTime, IPeriod
    {
        public iCalDateTime(DateTime value)
        {
            Value = value;
        }

        public DateTime Value { get; private set; }

        // An occurrence's period as callers read it: its start.
        public IDateTime StartTime
        {
            get { return this; }
        }
    }
}
