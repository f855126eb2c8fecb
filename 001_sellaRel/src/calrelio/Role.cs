/*
 * A role of a user at a school, as the web service returns it.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.calrelio
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Apollo/")]
    public class Role
    {
        public int role_id { get; set; }

        public string role_description { get; set; }
    }
}
