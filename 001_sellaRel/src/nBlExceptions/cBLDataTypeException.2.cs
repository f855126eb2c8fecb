/*
 * Defines an exception for bad parameter data that always carries the InvalidParameter code.
 */
using sellaRel.nBlExceptions;

namespace sellaRel.nBlExceptions
{
    public class cBLDataTypeException : cBLException
    {
        public cBLDataTypeException(string message) : base(message, ExceptionCode.InvalidParameter) { }
    }
}
