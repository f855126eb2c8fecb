/*
 * Carries one application log record, stamped with the local time it was built, and sends it
 * either to the message queue or straight to the database. LogToMessageQueue hands the whole
 * object to a new cMQLog for the caller's log type, which serializes it as the message body under
 * the ApplicationLog label. LogToDatabase instead asks cSqlDataProvider for the provider of
 * school_id and passes the object to AppLogSet. Set the properties before calling either method,
 * since both read the object as it stands.
 */
using quateBex;
using System;
using System.Messaging;
using System.Security.Principal;
using System.Web;

namespace quateBex.nLog
{
  /// <summary>
  /// Serializable because cMQLog writes the object with BinaryMessageFormatter; every field type
  /// here must stay serializable, or serialization throws when the message is sent.
  /// </summary>
  [Serializable]
  public class ApplicationLogMessage : BaseLogMessage
  {
    private int _school_id;
    private int _user_id;
    private int _master_user_id;
    private string _app_path;
    private int _task_id;
    private string _task_name;
    private int _sub_task_id;
    private string _sub_task_name;
    private DateTime _log_date;
    private string _ip;
    private string _web_server;
    private string _app_pool;
    private string _app_name;
    private int _site_id;
    private string _url;
    private string _request_headers;
    private string _client_os;
    private string _client_browser;
    /// <summary>
    /// Nullable, so an unknown client version or build can stay empty instead of reading as zero.
    /// </summary>
    private int? _client_major_version;
    private double? _client_build;

    /// <summary>
    /// Stamps log_date with DateTime.Now, the local server time, and sets the inherited label that
    /// cMQLog uses as the queue message label.
    /// </summary>
    public ApplicationLogMessage()
    {
      log_date = DateTime.Now;
      _mqLabel = MqLabels.ApplicationLog;
    }

    public int school_id
    {
      get { return _school_id; }
      set { _school_id = value; }
    }

    public int user_id
    {
      get { return _user_id; }
      set { _user_id = value; }
    }

    public int master_user_id
    {
      get { return _master_user_id; }
      set { _master_user_id = value; }
    }

    public string app_path
    {
      get { return _app_path; }
      set { _app_path = value; }
    }

    public int task_id
    {
      get { return _task_id; }
      set { _task_id = value; }
    }
    public string task_name
    {
      get { return _task_name; }
      set { _task_name = value; }
    }

    public int sub_task_id
    {
      get { return _sub_task_id; }
      set { _sub_task_id = value; }
    }

    public string sub_task_name
    {
      get { return _sub_task_name; }
      set { _sub_task_name = value; }
    }

    public DateTime log_date
    {
      get { return _log_date; }
      set { _log_date = value; }
    }
    public string ip
    {
      get { return _ip; }
      set { _ip = value; }
    }

    public string web_server
    {
      get { return _web_server; }
      set { _web_server = value; }
    }

    public string app_pool
    {
      get { return _app_pool; }
      set { _app_pool = value; }
    }

    public string app_name
    {
      get { return _app_name; }
      set { _app_name = value; }
    }

    public int site_id
    {
      get { return _site_id; }
      set { _site_id = value; }
    }

    public string url
    {
      get { return _url; }
      set { _url = value; }
    }

    public string request_headers
    {
      get { return _request_headers; }
      set { _request_headers = value; }
    }

    public string client_os
    {
      get { return _client_os; }
      set { _client_os = value; }
    }

    public string client_browser
    {
      get { return _client_browser; }
      set { _client_browser = value; }
    }

		public int? client_major_version
		{
			get { return _client_major_version; }
			set { _client_major_version = value; }
		}

		public double? client_build
		{
			get { return _client_build; }
			set { _client_build = value; }
		}

		/// <summary>
		/// Builds a new cMQLog on every call because cMQLog disposes its queue after one send.
		/// </summary>
		public void LogToMessageQueue(clEnum.cEnum.LogTypeEnum logType)
		{
			cMQLog cQueue = new cMQLog(logType);
			cQueue.SendMessageToQueue(this);
		}
		public void LogToDatabase()
		{
			// school_id picks the provider, so it must be set before this call; otherwise it holds
			// its default of 0.
			cSqlDataProvider dataProvider = cSqlDataProvider.Instance(this.school_id);
			dataProvider.AppLogSet(this);
		}
	}
}
