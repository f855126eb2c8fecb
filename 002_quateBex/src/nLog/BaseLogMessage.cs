/*
 * Base class for the serializable log records sent to a message queue. Each subclass constructor
 * sets the protected _mqLabel, and the read-only MqLabel becomes the queue message label. The
 * records must be Serializable because the queue sender serializes the whole object with a binary
 * formatter.
 */
using System;

namespace quateBex.nLog
{
    [Serializable]
    public class BaseLogMessage
    {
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
        /// <summary>
        /// If no constructor assigns this field it holds the enum default, APILoginLog;
        /// cVendorExceptionLogMessage is such a case.
        /// </summary>
        protected MqLabels _mqLabel;

        public MqLabels MqLabel
        {
            get { return _mqLabel; }
        }
    }

    [Serializable]
    public class cVendorExceptionLogMessage : BaseLogMessage
    {
        public cVendorExceptionLogMessage() : base()
        {
        }

        public string exception_message { get; set; }

        public string stack_trace { get; set; }

        public string vendor_key { get; set; }

        public string url { get; set; }

        public string client_os { get; set; }

        public Int32 ?  major_version { get; set; }
    }
}
