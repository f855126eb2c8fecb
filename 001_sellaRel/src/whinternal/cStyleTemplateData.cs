/*
 * A site style's template data as the internal web service returns it.
 * Part of the client of the "whinternal" web reference: the internal web service whose address is
 * the setting sellaRel_whsvc_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.whinternal
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Internal/")]
    public class cStyleTemplateData
    {
        public int StyleID { get; set; }

        public string StyleSchoolXML { get; set; }

        public string StyleSchoolHtmlXml { get; set; }

        public string ArgSavedXml { get; set; }

        public string StyleCategoryXml { get; set; }

        public string StyleCategorySettingsXml { get; set; }

        public string StyleClassXml { get; set; }

        public string StyleSchoolClassXml { get; set; }
    }
}
