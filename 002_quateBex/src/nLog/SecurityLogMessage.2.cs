/*
 * Holds a security log record with school, user, a text note and a pdViewState string, labelled
 * SecurityLog. LogToMessageQueue always sends it through a new cMQLog with the Security log type.
 * Unlike the application and exception messages, its constructor sets no timestamp.
 */
using System;

namespace quateBex.nLog
{
  [Serializable]
  public class SecurityLogMessage : BaseLogMessage
  {
    private int _school_id;
    private int _user_id;
    private string _pdViewState;
    private string _text;

    public SecurityLogMessage()
    {
      _mqLabel = MqLabels.SecurityLog;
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

    public string pdViewState
    {
      get { return _pdViewState; }
      set { _pdViewState = value; }
    }

    public string text
    {
      get { return _text; }
      set { _text = value; }
    }

		public void LogToMessageQueue()
		{
			cMQLog cQueue = new cMQLog(clEnum.cEnum.LogTypeEnum.Security);
			cQueue.SendMessageToQueue(this);
		}
	}
}
