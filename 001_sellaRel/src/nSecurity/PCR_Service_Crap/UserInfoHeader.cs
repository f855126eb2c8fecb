/*
 * The SOAP header that carries the school's account (school name, user name and password) on each
 * call of the PCR "Parties" web service.
 * Part of the client of the "PCR_Service_Crap" web reference, whose address is the setting
 * sellaRel_PCR_Service_Crap_Parties (My/Settings.Designer.cs).
 */
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace sellaRel.nSecurity.PCR_Service_Crap
{
    [XmlRoot(Namespace = "http://tempuri.org/", IsNullable = false)]
    public class UserInfoHeader : SoapHeader
    {
        public string SchoolName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
