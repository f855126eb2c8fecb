/*
 * Stand-in for DDay.iCal's event: a VEVENT's start and recurrence rules, and its occurrences in a
 * window (the start itself when it has no rule).
 */
using System;
using System.Collections.Generic;

namespace DDay.iCal
{
    internal sealed class Event : IEvent
    {
        public Event()
        {
            RecurrenceRules = new List<IRecurrencePattern>();
        }

        public IDateTime Start { get; internal set; }

        public IList<IRecurrencePattern> RecurrenceRules { get; private set; }

        public IList<Occurrence> GetOccurrences(DateTime startTime, DateTime endTime)
        {
            if (Start == null)
                throw new InvalidOperationException("The event has no DTSTART.");
            // Each rule gives its own starts; together they are one ordered set.
            var starts = new SortedSet<DateTime> { Start.Value };
            foreach (RecurrencePattern rule in RecurrenceRules)
                starts.UnionWith(rule.Expand(Start.Value, endTime));
            var occurrences = new List<Occurrence>();
            foreach (DateTime start in starts.GetViewBetween(startTime, endTime > startTime ? endTime : startTime))
                occurrences.Add(new Occurrence(new iCalDateTime(start)));
            return occurrences;
        }
    }
}
