/*
 * Defines two business-layer exceptions in a chain, the authorization one deriving from the
 * security one, so one catch of the security type handles both.
 */
using System;

namespace sellaRel.nBlExceptions
{
    /// <summary>
    /// Each constructor forwards its arguments unchanged to cBLException, and the message-only form
    /// supplies ExceptionCode.Undefined itself.
    /// </summary>
    public class cBLSecurityException : cBLException
    {
    public cBLSecurityException(string message)
        : base(message, ExceptionCode.Undefined)
    {
    }

    public cBLSecurityException(string message, ExceptionCode exCode)
        : base(message, exCode)
    {
    }

    public cBLSecurityException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public cBLSecurityException(string message, ExceptionCode exCode, Exception innerException)
        : base(message, exCode, innerException)
    {
    }

    }

    /// <summary>
    /// Its constructors mirror the parent's one for one and just forward their arguments upward.
    /// </summary>
    public class cBLAuthorizationException : cBLSecurityException
    {
    public cBLAuthorizationException(string message)
        : base(message, ExceptionCode.Undefined)
    {
    }

    public cBLAuthorizationException(string message, ExceptionCode exCode)
        : base(message, exCode)
    {
    }

    public cBLAuthorizationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public cBLAuthorizationException(string message, ExceptionCode exCode, Exception innerException)
        : base(message, exCode, innerException)
    {
    }

    }

}
