/*
 * Writes messages, tagged with a type and a school id, to the Windows event log. It does so only
 * when the eventlog_enabled app setting is present and above zero, and the two-argument overload
 * uses the type APP.
 */
using System;
using System.Diagnostics;

namespace sellaRel.nLog
{
    public class AppLog
    {
        const string SourceName = "WHApplicationLog";
        const string LogName = "WHApplicationLog";

        public static void Log(int schoolid, string m)
        {
            AppLog.Log(schoolid, "APP", m);
        }
        public static void Log(int schoolid, string type, string m)
        {
            if (System.Configuration.ConfigurationManager.AppSettings["eventlog_enabled"] != null)
            {
                // A non-numeric setting makes Convert.ToInt16 throw FormatException.
                short lVal = Convert.ToInt16(System.Configuration.ConfigurationManager.AppSettings["eventlog_enabled"]);
                if (lVal > 0)
                {
                    // Creates the event source on first use if it does not exist yet.
                    if (!EventLog.SourceExists(SourceName))
                    {
                        EventLog.CreateEventSource(SourceName, LogName);
                    }
                    using (EventLog applog = new EventLog())
                    {
                        applog.Source = SourceName;
                        // For example, school 12, type APP and message "started" give "APP SID-12:
                        // started", written as Information with event id 2.
                        applog.WriteEntry(type + " SID-" + schoolid.ToString() + ": " + m, EventLogEntryType.Information, 2);
                    }
                }
            }
        }
    }


}
