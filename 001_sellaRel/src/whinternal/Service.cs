/*
 * The SOAP client of the internal web service: each method sends one request and returns the
 * answer.
 * Part of the client of the "whinternal" web reference, addressed by the setting
 * sellaRel_whsvc_Service (My/Settings.Designer.cs).
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace sellaRel.whinternal
{
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Ns)]
    public class Service : SoapHttpClientProtocol
    {
        private const string Ns = "http://webservice.torbera.com/api/Internal/";

        public Service()
        {
            Url = global::My.Settings.Default.sellaRel_whsvc_Service;
        }

        [SoapDocumentMethod(Ns + "StyleTemplateDataGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public cStyleTemplateData StyleTemplateDataGet(int schoolId, int styleId)
        {
            return (cStyleTemplateData)Invoke("StyleTemplateDataGet", new object[] { schoolId, styleId })[0];
        }
    }
}
