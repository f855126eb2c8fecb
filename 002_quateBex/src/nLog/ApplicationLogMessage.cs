/*
 * Application log record that can be sent two ways: LogToMessageQueue wraps it in a new cMQLog for
 * the given log type and sends it, and LogToDatabase writes it through the data provider for its
 * school_id. The constructor stamps log_date with the local time and sets the ApplicationLog
 * label. log_date therefore records when the object was created, not when it is sent.
 */
using System;
using clEnum;

namespace quateBex.nLog
{
	/// <summary>
	/// Summary description for cApplicationLog.
	/// </summary>
    /// 
    [Serializable]
    public class ApplicationLogMessage : BaseLogMessage
	{
        public ApplicationLogMessage () : base ()
        {
            log_date = DateTime.Now;
            _mqLabel = MqLabels.ApplicationLog;
        }
        public int      school_id           { get; set; }

        public int      user_id             { get; set; }

        public int      master_user_id      { get; set; }

        public string   app_path            { get; set; }

        public int      task_id             { get; set; }

        public string   task_name           { get; set; }

        public int      sub_task_id         { get; set; }

        public string   sub_task_name       { get; set; }

        public DateTime log_date            { get; set; }

        public string   ip                  { get; set; }

        public string   web_server          { get; set; }

        public string   app_pool            { get; set; }

        public string   app_name            { get; set; }

        /// <summary>
        /// The id (IIS Site id) of the web site that is running the app
        /// </summary>
        /// 
        public int site_id { get; set; }

        /// <summary>
        /// Url at which the exception occurred on the web page
        /// </summary>
        /// 
        public string url { get; set; }

        /// <summary>
        /// List of request headers of the request that resulted in the exception
        /// </summary>
        /// 
        public string request_headers { get; set; }

        /// <summary>
        /// Operating system of the client machine from which the exception is being reporteds
        /// </summary>
        /// 
        public string client_os { get; set; }

        /// <summary>
        /// Browser of the client machine from which the exception is being reported
        /// </summary>
        /// 
        public string client_browser { get; set; }

        /// <summary>
        /// Major version of the client browser
        /// </summary>
        /// 
        public int? client_major_version { get; set; }

        /// <summary>
        /// Build version of the client browser
        /// </summary>
        /// 
        public double? client_build { get; set; }

        /// <summary>
        /// Each call builds a new cMQLog, which opens the configured queue and disposes it after
        /// one send; if the queue cannot be created, nothing is sent and no error is raised.
        /// </summary>
        public void LogToMessageQueue(cEnum.LogTypeEnum logType)
        {
            var objLog = new cMQLog(logType);
            objLog.SendMessageToQueue(this);
        }

        public void LogToDatabase()
        {
            // Set school_id before this call, because it selects which school's provider writes
            // the entry.
            var dataProvider = cSqlDataProvider.Instance(school_id);
            dataProvider.AppLogSet(this);
        }
     }
}
