/*
 * A user the staff console can act as, as the web service returns it.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.calrelio
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Apollo/")]
    public class User
    {
        public int Id { get; set; }

        public int SchoolId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Image { get; set; }

        public bool Favorite { get; set; }

        public bool Recent { get; set; }
    }
}
