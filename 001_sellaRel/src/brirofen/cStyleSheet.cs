/*
 * One site style sheet of a school, as the internal web service lists it.
 * Part of the client of the "brirofen" web reference, addressed by the setting
 * sellaRel_whsvc_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.brirofen
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Internal/")]
    public class cStyleSheet
    {
        public int StyleID { get; set; }

        public string ShortDescription { get; set; }
    }
}
