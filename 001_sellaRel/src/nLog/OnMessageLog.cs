/*
 * Holds one audit-log row whose properties are filled from data-reader columns by their DALColumn
 * names. The static onMessageLogList reads rows for a school's site and folds each row that has a
 * parent log id into the MinorChanges of the nearest earlier top-level row. The static
 * onMessagePendingList returns the rows it reads without regrouping. The create and update
 * overrides stamp the caller as UserId and send the object to the same provider save call. The
 * display properties turn LogDate into short date and time strings on each read.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nLog;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nLog
{
    /// <summary>
    /// Object that represents a school_id's log of all messages done on the school_id's database.
    /// </summary>
    public class OnMessageLog : BaseObj, IOnMessageLog
    {
        #region Private members

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _LogDateDisplay;
        private string _LogTimeDisplay;

        #endregion

        #region Public properties

        [DALColumn("om_audit_log_id")]
        public int Id { get; set; }

        [DALColumn("site_id")]
        public int SiteId { get; set; }

        [DALColumn("pk")]
        public int AuditItemId { get; set; }

        [DALColumn("object_name")]
        public string Description { get; set; }

        [DALColumn("object_info")]
        public string AdditionalInfo { get; set; }

        [DALColumn("om_audit_object_type_id")]
        public int AuditTypeId { get; set; }

        [DALColumn("om_audit_action_id")]
        public int AuditActionId { get; set; }

        [DALColumn("log_user_id")]
        public int UserId { get; set; }

        /// <summary>
        /// A null value marks a top-level entry; a non-null value marks a minor change that
        /// onMessageLogList nests under the preceding top-level entry.
        /// </summary>
        [DALColumn("parent_log_id")]
        public int? ParentLogId { get; set; }

        [DALColumn("log_date")]
        public DateTime? LogDate { get; set; }

        [DALColumn("action_description")]
        public string ActionDescription { get; set; }

        [DALColumn("type_description")]
        public string TypeDescription { get; set; }

        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DALColumn("lastname")]
        public string LastName { get; set; }


        /// <summary>
        /// Only onMessageLogList fills this, and it stays null on a top-level entry that no minor
        /// row follows.
        /// </summary>
        public List<OnMessageLog> MinorChanges { get; set; }

        public string LogDateDisplay
        {
            get
            {
                if (LogDate != null)
                {
                    // The date is recomputed from LogDate on every read, and a null LogDate gives
                    // null.
                    return _LogDateDisplay = LogDate.Value.ToShortDateString();
                }
                else return null;
            }
            set { _LogDateDisplay = value; }
        }

        public string LogTimeDisplay
        {
            get
            {
                // Resetting on every read keeps an earlier value from carrying over. A LogDate at
                // exactly midnight has a zero TimeOfDay and yields an empty string rather than a
                // time, while a null LogDate yields null.
                _LogTimeDisplay = string.Empty;
                if (LogDate != null)
                {
                    if (LogDate.Value.TimeOfDay > TimeSpan.Zero)
                    {
                        _LogTimeDisplay = LogDate.Value.ToShortTimeString();
                    }
                }
                else return null;
                return _LogTimeDisplay;
            }
            set { _LogTimeDisplay = value; }
        }
        #endregion

        #region Constructors
        public OnMessageLog()
        {
        }
        #endregion

        #region Delegates and Events
        #endregion

        #region Public methods

        public static List<OnMessageLog> onMessageLogList(int schoolId, int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList, int loggedInUserId)
        {
            var logRecords = new List<OnMessageLog>();
            var filteredLogRecords = new List<OnMessageLog>();
            // This is the index of the last top-level record added, or -1 until there is one, so
            // minor rows that come before any top-level row are dropped.
            var majorChangeIndex = -1;
            cLogger.LogBLAction(schoolId, loggedInUserId, "OnMessageLog.onMessageLogList", cEnum.ActionType.Select);
            var dr = ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).OnMessageLogList(siteId, filter, startDate, endDate, typeList, actionList);
            logRecords = cCBO.FillList<OnMessageLog>(dr);
            // Grouping depends on the provider's row order. For rows M1, a, M2, b, c, where a, b
            // and c have a parent id, the result is two records: M1 with [a] and M2 with [b, c].
            foreach (var r in logRecords)
            {
                if (r.ParentLogId != null)
                {
                    if (majorChangeIndex >= 0)
                    {
                        // The list is created only when the first minor row arrives.
                        if (filteredLogRecords[majorChangeIndex].MinorChanges == null)
                        {
                            filteredLogRecords[majorChangeIndex].MinorChanges = new List<OnMessageLog>();
                        }
                        filteredLogRecords[majorChangeIndex].MinorChanges.Add(r);
                    }
                }
                else
                {
                    filteredLogRecords.Add(r);
                    // The index stays equal to filteredLogRecords.Count - 1, so it always points
                    // at the latest top-level record.
                    majorChangeIndex = majorChangeIndex + 1;
                }
            }
            return filteredLogRecords;
        }

        /// <summary>
        /// Returns the pending log messages for the given key and type.
        /// </summary>
        public static List<OnMessageLog> onMessagePendingList(int schoolId, int pk, int type, int loggedInUserId)
        {
            var logRecords = new List<OnMessageLog>();
            cLogger.LogBLAction(schoolId, loggedInUserId, "OnMessageLog.onMessagePendingList", cEnum.ActionType.Select);
            var dr = ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(schoolId)).onMessagePendingList(pk, type);
            logRecords = cCBO.FillList<OnMessageLog>(dr);
            return logRecords;
        }

        #endregion

        #region Overrides
        protected override int CreateObject(int loggedInUserId)
        {
            // Reading school_id.Value throws if school_id has no value, so it must be set before
            // the object is saved.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "onMessageLog.CreateObject", cEnum.ActionType.Create);
            // Any UserId set earlier is replaced by the caller's id, and the provider's integer
            // result is returned as is.
            UserId = loggedInUserId;
            return ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(school_id.Value)).OnMessageLogSave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "onMessageLog.UpdateObject", cEnum.ActionType.Create);
            UserId = loggedInUserId;
            // The update path uses the same save call as create.
            return ((IDbDataProviderForLogging)DbProviderFactory.GetDbProvider(school_id.Value)).OnMessageLogSave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Id must be positive. Zero or a negative value throws cBLException with
            // ObjectIDRequired before anything is logged.
            if (!(Id > 0)) throw new cBLException("onMessageLog ID is required for delete: " + GetType().Name, ExceptionCode.ObjectIDRequired);
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "onMessageLog.DeleteObject", cEnum.ActionType.Create);
            int returnCode = 0;
            return returnCode;
        }

        #endregion

    }
}
