/*
 * Security log record with the SecurityLog label; unlike the other records, its constructor sets
 * no timestamp. LogToMessageQueue sends it through a new cMQLog of the Security log type.
 */
using System;
using clEnum;

namespace quateBex.nLog
{
	/// <summary>
	/// Summary description for cSecurityLog.
	/// </summary>
    /// 
    [Serializable]
    public class SecurityLogMessage : BaseLogMessage
	{
        public SecurityLogMessage() : base()
        {
            _mqLabel = MqLabels.SecurityLog;
        }

        public int      school_id   { get; set; }

        public int      user_id     { get; set; }

        public string   pdViewState { get; set; }

        public string   text        { get; set; }

        public void LogToMessageQueue()
        {
            var objLog = new cMQLog(cEnum.LogTypeEnum.Security);
            objLog.SendMessageToQueue(this);
        }
     }
}
