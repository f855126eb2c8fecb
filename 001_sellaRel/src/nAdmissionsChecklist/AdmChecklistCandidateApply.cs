/*
 * Holds the school years and grade levels a checklist step applies to for candidates, and turns
 * each array into the list XML the save procedure reads. YearsXML and GradesXML are recomputed
 * from the arrays on every read, so they always match the current arrays. Both go through
 * GenerateXml; grades are first converted to strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using System.Globalization;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Business Object for retrieving and saving checklist step candidate apply (school years and grade levels)
    /// </summary>
    [DataContract]
    public class AdmChecklistCandidateApply : BaseObj, IAdmChecklistCandidateApply
    {
        [DataMember]
        public bool ApplyToCandidates { get; set; }

        [DataMember]
        public string[] SchoolYears { get; set; }

        [DataMember]
        public int[] GradeLevels { get; set; }

        [DataMember]
        public string YearsXML
        {
            get
            {
                return GenerateXml(SchoolYears);
            }
        }

        [DataMember]
        public string GradesXML
        {
            get
            {
                // Null or empty grades give an empty string, not an empty List element.
                if (GradeLevels == null || GradeLevels.Length == 0)
                    return string.Empty;

                // convert the array to list of strings to use the method below
                string[] g = GradeLevels.Select(i => i.ToString()).ToArray();

                return GenerateXml(g);
            }
        }

        /// <summary>
        /// Generates the xml that will be passed into the save stored procedure
        /// </summary>
        public static string GenerateXml(string[] s)
        {
            // Null or empty input yields an empty string rather than a packet with an empty List
            // root.
            if (s == null || s.Length == 0)
                return string.Empty;

            StringBuilder xmlsb = new StringBuilder();
            XmlWriterSettings xset = new XmlWriterSettings();

            xset.CheckCharacters = true;
            xset.CloseOutput = true;
            xset.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(xmlsb, xset))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("List");

                foreach (string i in s)
                {
                    writer.WriteStartElement("D");
                    writer.WriteAttributeString("V", i.ToString(CultureInfo.InvariantCulture));
                    // Every entry gets the same S of 1. For grades 9 and 10 the packet is <List><D
                    // V="9" S="1" /><D V="10" S="1" /></List>.
                    writer.WriteAttributeString("S", Convert.ToInt32(1).ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return xmlsb.ToString();
        }
    }
}
