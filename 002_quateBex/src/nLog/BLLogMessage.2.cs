/*
 * Holds one log record of a called method: its version, app and action type codes, user, school
 * and IP, under the BLLog queue label. The constructor sets action_date to the local time of
 * construction. The class has no send method of its own. Because it is serializable and a
 * BaseLogMessage, it can be passed to cMQLog.SendMessageToQueue like the other messages.
 */
using System;

namespace quateBex.nLog
{
  [Serializable]
  public class BLLogMessage : BaseLogMessage
  {
    private int _school_id;
    private int _user_id;
    private string _method;
    private string _version;
    private short _app_type;
    private short _action_type;
    private DateTime _action_date;
    private string _ip;

    public BLLogMessage()
    {
      _action_date = DateTime.Now;
      _mqLabel = MqLabels.BLLog;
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

    public string method
    {
      get { return _method; }
      set { _method = value; }
    }

    public string version
    {
      get { return _version; }
      set { _version = value; }
    }

    public short app_type
    {
      get { return _app_type; }
      set { _app_type = value; }
    }

    public short action_type
    {
      get { return _action_type; }
      set { _action_type = value; }
    }

    public DateTime action_date
    {
      get { return _action_date; }
      set { _action_date = value; }
    }

    public string ip
    {
      get { return _ip; }
      set { _ip = value; }
    }
  }
}
