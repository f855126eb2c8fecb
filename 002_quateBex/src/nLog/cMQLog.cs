/*
 * Sends one log record to a message queue whose path comes from the QueueMachine and QueueName app
 * settings. The constructor resolves the queue. SendMessageToQueue wraps the record in a message
 * labelled with its MqLabel, serializes it with BinaryMessageFormatter, sends it, and then
 * disposes both the message and the queue, so each instance sends at most once.
 */
using System;
using System.Configuration;
using System.Messaging;
using System.Text;
using clEnum;
using System.Diagnostics.CodeAnalysis;

namespace quateBex.nLog
{
    /// <summary>
    /// Summary description for cMQ.
    /// </summary>
    public class cMQLog
    {
        private string m_strMachine;
        private string m_strName;
        private cEnum.LogTypeEnum m_intLogType;
        protected MessageQueue msgQ;

        public cMQLog(cEnum.LogTypeEnum intLogType)
        {
            var settings = ConfigurationManager.AppSettings;
            m_strMachine = settings["QueueMachine"];
            m_strName = settings["QueueName"];
            m_intLogType = intLogType;
            msgQ = GetMessageQueue(m_intLogType);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Historical code, pre-dates code rule.")]
        public void SendMessageToQueue(BaseLogMessage LogMessage)
        {
            // A null record, or a queue that failed to open, makes this call a silent no-op.
            if (LogMessage != null && msgQ != null)
            {
                var MQMessage = new Message
                {
                    Label = LogMessage.MqLabel.ToString(),
                    Formatter = new BinaryMessageFormatter(),
                    Body = LogMessage
                };
                try
                {
                    msgQ.Send(MQMessage);
                }
                finally
                {
                    MQMessage.Dispose();
                    msgQ.Dispose();
                }
            }
        }

        private MessageQueue GetMessageQueue(cEnum.LogTypeEnum intLogType)
        {
            try
            {
                var strQueueName = new StringBuilder(0);
                // The two settings are joined with nothing between them, so any separator must be
                // part of one of them; a missing setting reads as null and appends nothing.
                strQueueName.Append(m_strMachine);
                strQueueName.Append(m_strName);
                msgQ = new MessageQueue(strQueueName.ToString());
                return msgQ;
            }
            catch (Exception)
            {                
                return null;
            }
        }

    private string _strMachine;

    private string _strName;

    private clEnum.cEnum.LogTypeEnum _intLogType;
    }
}
