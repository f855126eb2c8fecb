/*
 * Records business-layer calls (school, user, client IP, method, action type and timestamp) to one
 * of three sinks: a stored-procedure insert on the LogDB connection, a message queue, or a
 * caller-supplied logger. The mode is read from app settings the first time the class is touched,
 * and the settings bllLogActionType, api_version_string and app_type default to no logging,
 * "Unspecified version" and "0". OverrideLoggingToNone and OverrideLogging replace that mode at
 * runtime, and all state is static and shared across the process. LogBLAction reads the request's
 * remote address when an HTTP context exists, then dispatches on the mode. The queue and custom
 * paths share BuildLogMsg, and failures are swallowed only on the queue path.
 */
using System;
using System.Web;
using System.Configuration;

namespace quateBex
{
    using quateBex.nLog;

    /// <summary>
    /// Logs business layer actions
    /// </summary>
    public static class cLogger
    {
        #region Constants

        public const int NO_MOD_USER_ID = 0;
        public const int NO_SCHOOL_ID = 0;

        #endregion

        #region Private Attributes

        private static string _app_type;
        private static string _version;

        /// <summary>
        /// Chooses the branch in LogBLAction; any value other than DB, MSMQ or Custom, None
        /// included, writes nothing.
        /// </summary>
        private static clEnum.cEnum.LogActionTypeEnum _logActionType;

        #endregion

        #region Configuration

        public static void OverrideLoggingToNone()
        {
            _logActionType = clEnum.cEnum.LogActionTypeEnum.None;
        }

        private static ICustomLogger _customLogger;
        /// <summary>
        /// Sets both the mode and the logger used by the Custom branch; a later
        /// OverrideLoggingToNone leaves the logger stored but unused.
        /// </summary>
        public static void OverrideLogging(ICustomLogger customLogger)
        {
            _logActionType = clEnum.cEnum.LogActionTypeEnum.Custom;
            _customLogger = customLogger;
        }

        /// <summary>
        /// Runs once, before the first member access, so the settings are read a single time per
        /// process and later changes to them are not seen.
        /// </summary>
        static cLogger()
        {
            InitVersionInfoForLogging();
        }

        private static void InitVersionInfoForLogging()
        {
            // Enum.Parse is case-sensitive here and throws on a name the enum lacks; that fails
            // the type initializer, and every later use of cLogger then throws
            // TypeInitializationException.
            if (ConfigurationManager.AppSettings["bllLogActionType"] != null)
                _logActionType = (clEnum.cEnum.LogActionTypeEnum)Enum.Parse(typeof(clEnum.cEnum.LogActionTypeEnum), ConfigurationManager.AppSettings["bllLogActionType"].ToString());
            else
                _logActionType = clEnum.cEnum.LogActionTypeEnum.None;
            if (ConfigurationManager.AppSettings["api_version_string"] != null)
                _version = ConfigurationManager.AppSettings["api_version_string"];
            // Checks through ApiVersion, which returns _version, so a missing setting and an empty
            // one both end as the fallback text.
            if (string.IsNullOrEmpty(ApiVersion))
                _version = "Unspecified version";
            if (ConfigurationManager.AppSettings["app_type"] != null)
                _app_type = ConfigurationManager.AppSettings["app_type"];
            // The default matters because BuildLogMsg parses this string as a short and the DB
            // path sends it as TinyInt.
            if (string.IsNullOrEmpty(_app_type))
                _app_type = "0";
        }

        #endregion

        #region Access

        public static string ApiVersion { 
            get
            {
                return _version;
            } 
        }

        #endregion

        public static void LogBLAction(int schoolId, int modUserId, string method, clEnum.cEnum.ActionType actionType = clEnum.cEnum.ActionType.Unspecified)
        {
            // for http context we calculate a new ip address, if not we use the passed in or default
            string ip = null;
            // Outside a web request HttpContext.Current is null, so ip stays null and is passed to
            // cNull.SetNullStr in both the DB and message paths.
            if (HttpContext.Current != null)
            {
                ip = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }

            // based on configuration, write log
            if (_logActionType == clEnum.cEnum.LogActionTypeEnum.DB)
            {
                // A new connection is built on every call; exceptions from Open or ExecuteNonQuery
                // reach the caller, and the finally block only closes the connection.
                clConn.nConn.cConnection cConn = new clConn.nConn.cConnection("LogDB");
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(cConn.DBConnectionString);
                try
                {
                    // Initialize Command
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("dbo.app_bl_log_insert", conn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    // Add Parameters
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@school_id", System.Data.SqlDbType.Int)).Value = schoolId;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@user_id", System.Data.SqlDbType.Int)).Value = modUserId;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ip", System.Data.SqlDbType.VarChar, 25)).Value = cNull.SetNullStr(ip);
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@version", System.Data.SqlDbType.VarChar, 50)).Value = ApiVersion;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@method", System.Data.SqlDbType.VarChar, 100)).Value = method;
                    // The string _app_type and the enum actionType are given as values to TinyInt
                    // parameters and are converted by SqlClient when the command runs.
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@app_type", System.Data.SqlDbType.TinyInt)).Value = _app_type;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@action_type", System.Data.SqlDbType.TinyInt)).Value = actionType;
                    // Local time, the same clock BuildLogMsg uses for the queue and custom paths.
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@action_date", System.Data.SqlDbType.DateTime)).Value = DateTime.Now;

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (_logActionType == clEnum.cEnum.LogActionTypeEnum.MSMQ)
            {
                // Any failure in building or sending the message, including short.Parse in
                // BuildLogMsg, is swallowed, so on this path logging never interrupts the caller.
                try
                {
                    BLLogMessage logMsg = BuildLogMsg(schoolId, modUserId, ip, method, actionType);
                    // Send log to the queue we've set up in app.config
                    cMQLog log = new cMQLog(clEnum.cEnum.LogTypeEnum.BL);
                    log.SendMessageToQueue(logMsg);
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
            else if (_logActionType == clEnum.cEnum.LogActionTypeEnum.Custom)
            {
                // Unlike the queue path, exceptions from building the message or from the custom
                // logger reach the caller.
                BLLogMessage logMsg = BuildLogMsg(schoolId, modUserId, ip, method, actionType);
                _customLogger.LogBlMessage(logMsg);
            }

            // Default case don't do anything
            else
            {
                // No logging configuration set. Don't write a log.
            }
        }

        /// <summary>
        /// Builds the message shared by the queue and custom paths; app_type goes through
        /// short.Parse, so "0" becomes 0 and a value such as "x" throws FormatException, while
        /// action_type is the enum's numeric value.
        /// </summary>
        private static BLLogMessage BuildLogMsg(int schoolId, int modUserId, string ip, string method, clEnum.cEnum.ActionType actionType)
        {
            BLLogMessage logMsg = new BLLogMessage
            {
                school_id = schoolId,
                user_id = modUserId,
                ip = cNull.SetNullStr(ip),
                method = method,
                version = ApiVersion,
                app_type = short.Parse(_app_type),
                action_type = Convert.ToInt16(actionType),
                action_date = DateTime.Now
            };
            return logMsg;
        }
    }
}
