/*
 * The password rules of a staff user, as the web service returns them.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.calrelio
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Apollo/")]
    public class UserPasswordRules
    {
        public int p_length { get; set; }

        public int req_numbers { get; set; }

        public int freq_of_change { get; set; }

        public int reuse { get; set; }
    }
}
