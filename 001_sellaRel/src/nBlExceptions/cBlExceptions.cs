/*
 * Business-layer exceptions that carry an ExceptionCode, and optionally the class and property
 * involved, alongside the message.
 */
using System;

namespace sellaRel.nBlExceptions
{
	/// <summary>
	/// Summary description for cBlExceptions.
	/// </summary>
	public class cBLException : Exception
	{
		private ExceptionCode _exCode;
        private string _excclass;
        private string _excproperty;

		public cBLException(string message)
			: base(message)
		{
            // Message-only exceptions are tagged UNEXPECTED_ERROR.
            _exCode = ExceptionCode.UNEXPECTED_ERROR;
		}

		public cBLException(string message, ExceptionCode exCode)
			: base(message)
		{
            _exCode = exCode;
		}

		/// <summary>
		/// This constructor sets no code, so ExceptionCode stays at the enum's default value.
		/// </summary>
		public cBLException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

        public cBLException(string message, ExceptionCode exCode, Exception innerException)
            : base(message, innerException)
        {
            _exCode = exCode;
        }

        public cBLException(string message, ExceptionCode exCode, string excClass, string excProperty)
            : base(message)
        {
            _exCode = exCode;
            _excclass = excClass;
            _excproperty = excProperty;
        }

		/// <summary>
		/// Puts the code name in front of the text, so SEC_INVALID_API_KEY with "Vendor disabled."
		/// gives "SEC_INVALID_API_KEY: Vendor disabled."; BaseMessage returns the text alone.
		/// </summary>
		public override string Message
		{
			get 
			{ 
				return string.Format("{0}: {1}", _exCode.ToString(), base.Message);
			}			
		}

		public string BaseMessage
		{
			get { return base.Message; }
		}

		public ExceptionCode ExceptionCode
		{
			get { return _exCode; }
		}
        
        public string ExcClass
        {
            get { return _excclass; }
        }

        public string ExcProperty
        {
            get { return _excproperty; }
        }
	}

	/// <summary>
	/// Fixes the code at INPUT_INVALID.
	/// </summary>
	public class cBLInputException : cBLException
	{
		public cBLInputException(string message)
			: base(message, ExceptionCode.INPUT_INVALID)
		{
		}
	}

	/// <summary>
	/// Fixes the code at DATA_ACESS.
	/// </summary>
	public class cBLDataAccessException : cBLException
	{
		public cBLDataAccessException(string message)
			: base(message, ExceptionCode.DATA_ACESS)
		{
		}
	}
}
