/*
 * Sends serialized log messages to one MSMQ queue whose path comes from the QueueMachine and
 * QueueName app settings. The constructor builds the queue. SendMessageToQueue wraps the log
 * object in a binary-formatted message labelled with its MqLabel, sends it, and then disposes both
 * the message and the queue, so each instance serves a single send. If building the queue throws,
 * msgQ stays null and sending does nothing.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Messaging;
using System.Text;

namespace quateBex.nLog
{
  public class cMQLog
  {
    protected MessageQueue msgQ;
    private string _strMachine;
    private string _strName;
    private clEnum.cEnum.LogTypeEnum _intLogType;

    public cMQLog(clEnum.cEnum.LogTypeEnum intLogType)
    {
      _strMachine = ConfigurationManager.AppSettings["QueueMachine"];
      _strName = ConfigurationManager.AppSettings["QueueName"];
      _intLogType = intLogType;

      // GetMessageQueue also assigns msgQ itself; this line then stores its result, which is null
      // on failure.
      msgQ = GetMessageQueue(_intLogType);
    }

    public void SendMessageToQueue(BaseLogMessage LogMessage)
    {
      // A null message, or a queue that could not be built, is skipped silently with no exception.
      if (LogMessage != null && msgQ != null)
      {
        Message message = new Message();
        message.Label = LogMessage.MqLabel.ToString();
        message.Formatter = new BinaryMessageFormatter();
        message.Body = LogMessage;
        try
        {
          msgQ.Send(message);
        }
        finally
        {
          // Runs even when Send throws, so the exception still reaches the caller after cleanup; a
          // second send on the same instance would use the disposed queue.
          message.Dispose();
          msgQ.Dispose();
        }
      }
    }

    private MessageQueue GetMessageQueue(clEnum.cEnum.LogTypeEnum intLogType)
    {
      try
      {
        StringBuilder _strSlash = new StringBuilder(0);

        // The two settings are joined with nothing between them, so any separator must be part of
        // the settings themselves; for example, 'A\' and 'B' give the path 'A\B'.
        _strSlash.Append(_strMachine);
        _strSlash.Append(_strName);

        msgQ = new MessageQueue(_strSlash.ToString());

        return msgQ;
      }
      catch (Exception)
      {
        // Any exception while creating the queue is swallowed and reported as null.
        return null;
      }
    }
  }
}
