#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Data;
using System.Xml.Serialization;
using Newtonsoft.Json;

using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using sellaRel.nBlExceptions;

#endregion

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// The AdmChecklistCandidateApply represents the BLL object that relates to the features on the 
    /// Admissions Checklist page that allow it to be assigned (queued) to all applicants.
    /// </summary>
    public class AdmChecklistCandidateApply : BaseObj, IAdmChecklistCandidateApply
    {

        /// <summary>
        /// Indicates if the checklist should be assigned to candidates
        /// </summary>
        [DataMemberAttribute]
        public bool ApplyToCandidates { get; set; }

        /// <summary>
        /// School years to assign to
        /// </summary>
        [DataMemberAttribute]
        public string[] SchoolYears { get; set; }

        /// <summary>
        /// Grade levels to Assign to
        /// </summary>
        [DataMemberAttribute]
        public int[] GradeLevels { get; set; }

        /// <summary>
        /// Years in XML format
        /// </summary>
        [DataMemberAttribute]
        public string YearsXML
        {
            get { return GenerateXml(SchoolYears); }
        }

        /// <summary>
        /// Grades in XML format
        /// </summary>
        [DataMemberAttribute]
        public string GradesXML
        {
            get
            {
                if (GradeLevels == null || GradeLevels.Length == 0)
                    return string.Empty;

                string[] apply = GradeLevels.Select(i => i.ToString()).ToArray();

                return GenerateXml(apply);
            }
        }

        /// <summary>
        /// Generates XML for the years and grades list data
        /// </summary>
        /// <param name="s">array of strings</param>
        /// <returns>xml as string</returns>
        public static string GenerateXml(string[] s)
        {
            if (s == null || s.Length == 0)
                return string.Empty;

            //define a string builder
            StringBuilder sb = new StringBuilder();
            //string builder must be wrapped in xml settings and xml writer
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement("List");
            //build children tags
            foreach (string value in s)
            {
                writer.WriteStartElement("D"); //dimension, same as item
                writer.WriteAttributeString("V", value.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("S", Convert.ToInt32(1).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();
            return sb.ToString();
        }
    }
}
