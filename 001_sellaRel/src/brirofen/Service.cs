/*
 * The SOAP client of the internal web service's style sheet list: each method sends one request
 * and returns the answer.
 * Part of the client of the "brirofen" web reference, addressed like the other style calls of the
 * internal web service by the setting sellaRel_whsvc_Service (My/Settings.Designer.cs).
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace sellaRel.brirofen
{
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Ns)]
    public class Service : SoapHttpClientProtocol
    {
        private const string Ns = "http://webservice.torbera.com/api/Internal/";

        public Service()
        {
            Url = global::My.Settings.Default.sellaRel_whsvc_Service;
        }

        [SoapDocumentMethod(Ns + "StyleSheetsGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public cStyleSheet[] StyleSheetsGet(int schoolId)
        {
            return (cStyleSheet[])Invoke("StyleSheetsGet", new object[] { schoolId })[0];
        }
    }
}
