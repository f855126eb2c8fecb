/*
 * Groups three logging helpers: AppLog writes entries to the Windows event log, OnMessageLog reads
 * and saves site audit-log rows, and SchoolLog reads each school's log settings. AppLog is static
 * and writes only when the eventlog_enabled app setting is present and above zero. OnMessageLog
 * and SchoolLog rows come from the school's logging data provider through cCBO.FillList, which
 * fills properties by their DALColumn names. onMessageLogList then nests rows that carry a parent
 * id under the last top-level row before them. Saving an OnMessageLog always stamps it with the
 * logged-in user first.
 */
namespace sellaRel.nLog
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using quateBex;
    using quateBex.nBusObjInterfaces.nLog;
    using sellaRel.nBlExceptions;
    using quateBex.nDalInterfaces;
    using clEnum;

    /// <summary>
    /// Seperate class for App log functions.
    /// Reserved for future use basically replacing cLog.log(Event Log)
    /// </summary>
    public class AppLog
    {
        /// <summary>
        /// The event source and the log share one name; the source is registered under that log the
        /// first time Log runs on a machine without it.
        /// </summary>
        private static readonly string SourceName = "WHApplicationLog";
        private static readonly string LogName = "WHApplicationLog";

        /// <summary>
        /// Logs with the APP type.
        /// </summary>
        public static void Log(int schoolid, string m)
        {
            AppLog.Log(schoolid, "APP", m);
        }

        /// <param name="type">SPEC | APP | ADM</param>
        public static void Log(int schoolid, string type, string m)
        {
            // A missing eventlog_enabled key turns logging off silently; a value that is not a
            // whole number makes Convert.ToInt16 throw a FormatException.
            if (ConfigurationManager.AppSettings["eventlog_enabled"] != null)
            {
                short enabled = Convert.ToInt16(ConfigurationManager.AppSettings["eventlog_enabled"]); //0 = off, >0 = on
                if (enabled > 0)
                {
                    // Creating an event source needs administrative rights on Windows, so the
                    // first call on a machine without the source can fail when the process lacks
                    // them.
                    if (!EventLog.SourceExists(SourceName)) EventLog.CreateEventSource(SourceName, LogName);
                    using (EventLog eventLog = new EventLog())
                    {
                        eventLog.Source = SourceName;
                        // The entry combines type, school id and message, so type APP, school 12
                        // and message saved give "APP SID-12: saved", written as Information with
                        // event id 2.
                        eventLog.WriteEntry(type + " SID-" + schoolid.ToString() + ": " + m, EventLogEntryType.Information, 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handle onMessage processing web logs.
    /// Reserved for future use basically replacing cLogs.log (Db log)
    /// </summary>
    [DataContract(Namespace = "")]
    public class OnMessageLog : BaseObj, IOnMessageLog
    {

        /// <summary>
        /// Backing values for the two display properties; each getter rewrites its field from
        /// LogDate, so a value given through the setter is replaced on the next read.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _LogDateDisplay;

        private string _LogTimeDisplay;

        [DataMember]
        [DALColumn("om_audit_log_id")]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("site_id")]
        public int SiteId { get; set; }

        [DataMember]
        [DALColumn("pk")]
        public int AuditItemId { get; set; }

        [DataMember]
        [DALColumn("object_name")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("object_info")]
        public string AdditionalInfo { get; set; }
        
        [DataMember]
        [DALColumn("om_audit_object_type_id")]
        public int AuditTypeId { get; set; }

        [DataMember]
        [DALColumn("om_audit_action_id")]
        public int AuditActionId { get; set; }
        
        [DataMember]
        [DALColumn("log_user_id")]
        public int UserId { get; set; }
        
        /// <summary>
        /// Null marks a top-level entry; a value marks a minor change that onMessageLogList nests
        /// under the preceding top-level entry.
        /// </summary>
        [DataMember]
        [DALColumn("parent_log_id")]
        public int? ParentLogId { get; set; }

        [DataMember]
        [DALColumn("log_date")]
        public DateTime? LogDate { get; set; }

        [DataMember]
        [DALColumn("action_description")]
        public string ActionDescription { get; set; }
        
        [DataMember]
        [DALColumn("type_description")]
        public string TypeDescription { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }

        /// <summary>
        /// Filled only by onMessageLogList and left null for entries without minor changes.
        /// </summary>
        [DataMember]
        public List<OnMessageLog> MinorChanges { get; set; }

        [DataMember]
        public string LogDateDisplay
        {
            get
            {
                // Uses the current culture's short date format, so the text differs between
                // cultures.
                if (this.LogDate != null) return this._LogDateDisplay = this.LogDate.Value.ToShortDateString();
                else return null;
            }
            set { this._LogDateDisplay = value; }
        }

        [DataMember]
        public string LogTimeDisplay
        {
            get
            {
                // A null LogDate returns null; a time of exactly midnight returns an empty string
                // because only a non-zero time of day counts as a time, so 00:00 shows nothing
                // while 00:30 shows its short time.
                this._LogTimeDisplay = String.Empty;
                //Either date or time...only display if not empty
                if (this.LogDate == null) return null;
                else if (this.LogDate.Value.TimeOfDay > TimeSpan.Zero) this._LogTimeDisplay = this.LogDate.Value.ToShortTimeString();

                return this._LogTimeDisplay;
            }

            set { this._LogTimeDisplay = value; }
        }

        /// <summary>
        /// Builds the audit list for one site by reading the provider's rows in order and folding
        /// child rows into the top-level row before them, so the nesting depends on each child
        /// arriving right after its parent.
        /// </summary>
        public static List<OnMessageLog> onMessageLogList(int schoolId, int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList, int loggedInUserId)
        {
            List<OnMessageLog> i = new List<OnMessageLog>();

            List<OnMessageLog> l = new List<OnMessageLog>();
            // Index in l of the last top-level entry added; it stays -1 until the first row
            // without ParentLogId arrives.
            int lastParentPosition = -1;

            IDataReader row = ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).OnMessageLogList(siteId, filter, startDate, endDate, typeList, actionList);
            i = cCBO.FillList<OnMessageLog>(row);

            foreach (OnMessageLog item in i)
            {
                // Example: rows P1, C1, C2, P2, C3 give two entries, P1 holding C1 and C2 and P2
                // holding C3; the child's ParentLogId value itself is never compared.
                if (item.ParentLogId != null)
                {
                    // Child rows that come before any top-level row are dropped.
                    if (lastParentPosition >= 0)
                    {
                        if (l[lastParentPosition].MinorChanges == null) l[lastParentPosition].MinorChanges = new List<OnMessageLog>();
                        l[lastParentPosition].MinorChanges.Add(item);
                    }
                }
                else
                {
                    l.Add(item);
                    // Every top-level row is appended, so this counter always equals l.Count minus
                    // one.
                    lastParentPosition++;
                }
            }
            return l;
        }

        /// <summary>
        /// Returns the pending audit rows for one item key and type exactly as the provider sends
        /// them, with no nesting.
        /// </summary>
        public static List<OnMessageLog> onMessagePendingList(int schoolId, int pk, int type, int loggedInUserId)
        {
            List<OnMessageLog> l = new List<OnMessageLog>();
            IDataReader r = ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).onMessagePendingList(pk, type);
            l = cCBO.FillList<OnMessageLog>(r);
            return l;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Overwrites any UserId already set, so a saved entry always names the user doing the
            // save; the provider's return value is passed back.
            this.UserId = loggedInUserId;
            return ((IDbDataProviderForLogging)sellaRel.DbProviderFactory.GetDbProvider(school_id.Value)).OnMessageLogSave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Same as CreateObject; OnMessageLogSave handles both new and existing rows.
            this.UserId = loggedInUserId;
            return ((IDbDataProviderForLogging)sellaRel.DbProviderFactory.GetDbProvider(school_id.Value)).OnMessageLogSave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // A zero or negative Id throws cBLException with BL_OBJECT_DELETE_INFO_MISSING;
            // otherwise 0 is returned.
            if (this.Id <= 0)
            {
                throw new cBLException("onMessageLog ID is required for delete: " + this.GetType().Name, ExceptionCode.BL_OBJECT_DELETE_INFO_MISSING);
            }
            return 0;
        }

    }

    /// <summary>
    /// One logging setting for a school, filled from the logging provider's SchoolLogsGet rows.
    /// </summary>
    [DataContract(Namespace = "")]
    public class SchoolLog
    {

        [DataMember]
        [DALColumn("log_type_id")]
        public cEnum.LogTypeEnum LogType { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string LogName { get; set; }

        [DataMember]
        [DALColumn("active")]
        public bool Active { get; set; }

        /// <summary>
        /// Mapped from the verbosity column, where 0 is Normal and 1 is Detailed.
        /// </summary>
        [DataMember]
        [DALColumn("verbosity")]
        public VerbosityLevels Verbosity { get; set; }
        
        public static List<SchoolLog> SchoolLogsGet(int schoolId)
        {
            // schoolId only selects the provider; SchoolLogsGet itself takes no arguments.
            return cCBO.FillList<SchoolLog>(((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).SchoolLogsGet());
        }

        public enum VerbosityLevels
        {
            Normal = 0,
            Detailed = 1
        }
    }
}
