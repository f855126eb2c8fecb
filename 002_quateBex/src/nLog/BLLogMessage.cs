/*
 * Log record with the BLLog label; the constructor stamps action_date with the local time at
 * creation. It has no send method of its own, so a caller must pass it to a queue sender such as
 * cMQLog.
 */
using clEnum;
using System;

namespace quateBex.nLog
{
    /// <summary>
    /// Summary description for cBLLog.
    /// </summary>
    /// 
    [Serializable]
    public class BLLogMessage : BaseLogMessage
    {
        public BLLogMessage() : base ()
        {
            action_date = DateTime.Now;
            _mqLabel = MqLabels.BLLog;
        }
        public int      school_id       { get; set; }

        public int      user_id         { get; set; }

        public string   method          { get; set; }

        public string version           { get; set; }

        public short    app_type     { get; set; }

        public short    action_type     { get; set; }
     
        public DateTime action_date     { get; set; }

        public string   ip              { get; set; }
    }
}
