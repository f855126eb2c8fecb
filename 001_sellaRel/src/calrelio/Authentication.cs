/*
 * A staff user's sign-in state, as the web service returns it for a user name.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.calrelio
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Apollo/")]
    public class Authentication
    {
        public int user_id { get; set; }

        public int deny_type { get; set; }

        public bool ldap_enabled { get; set; }

        public int days_to_expire { get; set; }
    }
}
