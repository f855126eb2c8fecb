/*
 * Asks the school's registration data provider whether a user already has registration rows, and
 * passes the answer straight back to the caller.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Security.Cryptography;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Xml.XPath;
using System.Net.Mail;

namespace sellaRel.nAlumni
{
	/// <summary>
	/// business logic for registration DB interactions
	/// </summary>
	public static class Register
	{
		/// <summary>
		/// returns true if the user already has rows in Registration
		/// </summary>
		/// <param name="SchoolID"></param>
		/// <param name="UserId"></param>
		/// <returns></returns>
		public static bool HasRegistartionRows(int SchoolID, int UserId)
		{
			// The provider is chosen by school id, while the check itself runs against UserId
			// only.
			return ((IDbDataProviderForRegister)(DbProviderFactory.GetDbProvider(SchoolID))).HasRegistartionRows(UserId);
		}
	}
}
