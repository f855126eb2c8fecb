/*
 * Defines a business-logic exception that stores an error code, and optionally a class and
 * property name, and puts the code's name in front of its message. Each constructor sets a
 * different subset of these fields; the properties read them back, and BaseMessage gives the text
 * without the prefix.
 */
using System;

namespace sellaRel.nBlExceptions
{
    public class cBLException : Exception
    {
        #region Private Members
        private ExceptionCode  _exCode;
        private string         _excclass;
        private string         _excproperty;
        #endregion
        #region Constructors
        public cBLException(string message) : base(message)
        {
            _exCode = ExceptionCode.UNEXPECTED_ERROR;
        }

        public cBLException(string message, ExceptionCode exCode) : base(message)
        {
            _exCode = exCode;
        }

        /// <summary>
        /// No code is assigned here, so _exCode keeps the enum's default value.
        /// </summary>
        public cBLException(string message, Exception innerException) : base(message, innerException)
        {

        }

        public cBLException(string message, ExceptionCode exCode, Exception innerException): base(message, innerException)
        {
            _exCode = exCode;
        }

        public cBLException(string message, ExceptionCode exCode, string excClass, string excProperty) : base (message)
        {
            _exCode = exCode;
            _excclass = excClass;
            _excproperty = excProperty;
        }
        #endregion

       
        #region Properties
        public override string Message
        {
            get
            {
                // For code UNEXPECTED_ERROR and message "x", this yields "UNEXPECTED_ERROR: x".
                return string.Format("{0}: {1}", _exCode.ToString(), base.Message);
            }
        }

        public string BaseMessage
        {
            get
            {
                return base.Message;
            }

        }

        public ExceptionCode ExceptionCode { get { return _exCode; } }

        /// <summary>
        /// ExcClass and ExcProperty stay null unless the four-argument constructor set them.
        /// </summary>
        public string ExcClass { get { return _excclass; } }

        public string ExcProperty { get { return _excproperty; } }

        #endregion
    }
}
