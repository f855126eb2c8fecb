/*
 * Business-layer exception that tags its message with ExceptionCode.DataTypeException.
 */
namespace sellaRel.nBlExceptions
{
	public class cBLDataTypeException : cBLException
	{
		public cBLDataTypeException(string message) : base(message, ExceptionCode.DataTypeException)
		{
		}
	}
}
