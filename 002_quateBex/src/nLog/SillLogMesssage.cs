/*
 * Log record with the SillLog label and no send method; the constructor does not set attempt_date,
 * so it stays DateTime.MinValue unless the caller assigns it.
 */
using System;

namespace quateBex.nLog
{
    /// <summary>
    /// Summary description for cSillLog.
    /// </summary>
    [Serializable]
    public class SillLogMesssage : BaseLogMessage
    {
        public SillLogMesssage() : base()
        {
            _mqLabel = MqLabels.SillLog;
        }
        public string   user_name       { get; set; }

        public DateTime attempt_date    { get; set; }

        public int      school_id       { get; set; }

        public bool     success         { get; set; }
    }
}
