/*
 * Defines two business-layer exception types in a chain: cBLSecurityException derives from
 * cBLException, and cBLAuthorizationException derives from it, so a catch for security exceptions
 * also catches authorization ones. Each type's constructors pass their arguments straight to the
 * base class.
 */
using System;

namespace sellaRel.nBlExceptions
{
	public class cBLSecurityException : cBLException
	{
		/// <summary>
		/// The message-only overload supplies the default value of ExceptionCode as the code.
		/// </summary>
		public cBLSecurityException( string message ) : base( message, default( ExceptionCode ) ) { }
		public cBLSecurityException( string message, ExceptionCode exCode ) : base( message, exCode ) { }
		public cBLSecurityException( string message, Exception innerException ) : base( message, innerException ) { }
		public cBLSecurityException( string message, ExceptionCode exCode, Exception innerException ) : base( message, exCode, innerException ) { }
	}

	public class cBLAuthorizationException : cBLSecurityException
	{
		public cBLAuthorizationException( string message ) : base( message, default( ExceptionCode ) ) { }
		public cBLAuthorizationException( string message, ExceptionCode exCode ) : base( message, exCode ) { }
		public cBLAuthorizationException( string message, Exception innerException ) : base( message, innerException ) { }
		public cBLAuthorizationException( string message, ExceptionCode exCode, Exception innerException ) : base( message, exCode, innerException ) { }
	}
}
