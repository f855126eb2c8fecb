/*
 * The SOAP client of the PCR "Parties" web service: ValidateUser checks a user's name and password
 * there, the account given in UserInfoHeaderValue travelling as the SOAP header.
 * Part of the client of the "PCR_Service_Crap" web reference, whose address is the setting
 * sellaRel_PCR_Service_Crap_Parties (My/Settings.Designer.cs).
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace sellaRel.nSecurity.PCR_Service_Crap
{
    [WebServiceBinding(Name = "PartiesSoap", Namespace = Ns)]
    public class Parties : SoapHttpClientProtocol
    {
        private const string Ns = "http://tempuri.org/";

        /// <summary>
        /// One service address serves every school; the school's own account goes in the header.
        /// </summary>
        public Parties(int schoolId)
        {
            Url = global::My.Settings.Default.sellaRel_PCR_Service_Crap_Parties;
        }

        public UserInfoHeader UserInfoHeaderValue { get; set; }

        [SoapHeader("UserInfoHeaderValue")]
        [SoapDocumentMethod(Ns + "ValidateUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ValidateUser(string userName, string password)
        {
            return (bool)Invoke("ValidateUser", new object[] { userName, password })[0];
        }
    }
}
