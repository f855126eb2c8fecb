/*
 * Stand-in for DDay.iCal's iCalendar: loads the calendars of an iCalendar text (RFC 5545), with
 * the events' DTSTART and RRULE properties. Folded lines are unfolded; other components and
 * properties are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DDay.iCal
{
    /// <summary>
    /// Only DTSTART and RRULE are kept. Unlike in DDay.iCal, EXDATE and RDATE are skipped here, so
    /// excluded dates still occur and added dates never do.
    /// </summary>
    public class iCalendar : IICalendar
    {
        public iCalendar()
        {
            Events = new List<IEvent>();
        }

        public IList<IEvent> Events { get; private set; }

        public static IList<IICalendar> LoadFromStream(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            string text = reader.ReadToEnd().Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n ", "").Replace("\n\t", "");
            var calendars = new List<IICalendar>();
            var components = new Stack<string>();
            iCalendar calendar = null;
            Event evt = null;
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.Trim();
                int colon = line.IndexOf(':');
                if (colon <= 0)
                    continue;
                int semicolon = line.IndexOf(';');
                string name = line.Substring(0, semicolon > 0 && semicolon < colon ? semicolon : colon).ToUpperInvariant();
                string value = line.Substring(colon + 1).Trim();
                string component = components.Count > 0 ? components.Peek() : null;
                if (name == "BEGIN")
                {
                    string begun = value.ToUpperInvariant();
                    components.Push(begun);
                    if (begun == "VCALENDAR")
                        calendar = new iCalendar();
                    else if (begun == "VEVENT" && component == "VCALENDAR")
                        evt = new Event();
                }
                else if (name == "END")
                {
                    if (components.Count > 0)
                        components.Pop();
                    string ended = value.ToUpperInvariant();
                    if (ended == "VEVENT" && evt != null && calendar != null)
                    {
                        calendar.Events.Add(evt);
                        evt = null;
                    }
                    else if (ended == "VCALENDAR" && calendar != null)
                    {
                        calendars.Add(calendar);
                        calendar = null;
                    }
                }
                else if (component == "VEVENT" && evt != null)
                {
                    if (name == "DTSTART")
                        evt.Start = new iCalDateTime(ParseDateTime(value));
                    else if (name == "RRULE")
                        evt.RecurrenceRules.Add(RecurrencePattern.Parse(value));
                }
            }
            return calendars;
        }

        // yyyyMMdd or yyyyMMddTHHmmss, with or without a trailing Z. The digits are taken as
        // written: the program stores start and UNTIL in the same clock.
        internal static DateTime ParseDateTime(string value)
        {
            // A trailing Z is dropped and the result's Kind is Unspecified, while DDay.iCal keeps
            // such a time as UTC. A TZID parameter is likewise never read.
            string digits = value.TrimEnd('Z', 'z');
            string[] formats = { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd" };
            return DateTime.ParseExact(digits, formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
