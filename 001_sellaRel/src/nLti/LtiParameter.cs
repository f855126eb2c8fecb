/*
 * Holds one name and value pair for a tool or provider, and turns a list of them into the XML sent
 * with a provider save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nDalInterfaces;

namespace sellaRel.nLti
{
    [DataContract]
    public class LtiParameter : BaseObj, ILtiParameter
    {
        [DataMember]
        [DALColumn("lti_parameter_id")]
        public int ParameterId { get; set; }

        [DataMember]
        [DALColumn("lti_tool_id")]
        public int ToolId { get; set; }

        [DataMember]
        [DALColumn("lti_provider_id")]
        public int ProviderId { get; set; }

        [DataMember]
        [DALColumn("pname")]
        public string PName { get; set; }

        [DataMember]
        [DALColumn("pval")]
        public string PVal { get; set; }

        public static string GetParametersXml(List<LtiParameter> parameterList)
        {
            string xml = null;

            if (parameterList != null && parameterList.Count > 0)
            {
                IEnumerable<XElement> parameters = parameterList.Select(d =>
                        new XElement("parameter",
                            new XAttribute("n", d.PName),
                            new XAttribute("v", d.PVal)
                        )
                    );

                xml = new XElement("parameters", parameters).ToString();
            }

            return xml;
        }
    }
}
