/*
 * A school as the web service lists it for the staff console: its addresses, database and cluster.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System;
using System.Xml.Serialization;

namespace sellaRel.calrelio
{
    [Serializable]
    [XmlType(Namespace = "http://webservice.torbera.com/api/Apollo/")]
    public class School
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Image { get; set; }

        public string LiveUrl { get; set; }

        public string DevUrl { get; set; }

        public string SiteUrl { get; set; }

        public string QaInitialUrl { get; set; }

        public string QaInitialSiteUrl { get; set; }

        public string QaFinalUrl { get; set; }

        public string QaFinalSiteUrl { get; set; }

        public string MirrorUrl { get; set; }

        public string MirrorSiteUrl { get; set; }

        public string Db { get; set; }

        public string Cluster { get; set; }

        public bool Favorite { get; set; }
    }
}
