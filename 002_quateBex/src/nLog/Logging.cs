/*
 * Serializable log message types sharing a MqLabels label, held in a protected field that
 * subclasses assign; the vendor exception message adds error, client and version fields.
 */
namespace quateBex.nLog
{
    using System;
    [Serializable]
    public class BaseLogMessage
    {
        /// <summary>
        /// A subclass that never assigns this keeps the enum default, APILoginLog.
        /// </summary>
        protected MqLabels _mqLabel;

        public MqLabels MqLabel => this._mqLabel;

        public enum MqLabels
        {
            APILoginLog,
            ApplicationLog,
            BLLog,
            ExceptionLog,
            LoginLog,
            SecurityLog,
            SillLog
        }
    }

    [Serializable]
    public class cVendorExceptionLogMessage : BaseLogMessage
    {
        public string exception_message { get; set; }

        public string stack_trace { get; set; }

        public string vendor_key { get; set; }

        public string url { get; set; }

        public string client_os { get; set; }

        public int? major_version { get; set; }
    }
}
