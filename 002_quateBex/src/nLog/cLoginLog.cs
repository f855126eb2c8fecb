/*
 * Login log records. The constructor stamps log_date with the local time at construction and sets
 * the queue label. cAPILoginLogMessage runs that constructor first, so log_date is kept, then
 * replaces the label with APILoginLog and adds a school name.
 */
using System;

namespace quateBex.nLog
{
    /// <summary>
    /// Summary description for cLoginLog.
    /// </summary>
    /// 
    [Serializable]
    public class cLoginLogMessage : BaseLogMessage
    {
        public cLoginLogMessage() : base ()
        {
            log_date = DateTime.Now;
            _mqLabel = MqLabels.LoginLog;
        }
        public int school_id { get; set; }

        public int user_id { get; set; }

        public int result { get; set; }

        public string user_name { get; set; }

        public string password { get { return null; } set { } }

        public string ip { get; set; }

        public DateTime log_date { get; set; }
    }

    [Serializable]
    public class cAPILoginLogMessage : cLoginLogMessage
    {
        public string school_name { get; set; }

        public cAPILoginLogMessage() : base()
        {
            _mqLabel = MqLabels.APILoginLog;
        }
    }
}
