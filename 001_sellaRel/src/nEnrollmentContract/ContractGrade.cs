/*
 * Describes one grade and whether it is selected, for use inside a fee's grade list. FillGrades
 * reads the XML fragment kept in a fee's grades_xml column into these objects. GenerateGradesXml
 * writes the same four attributes back, with SelectedInd as 0 or 1. That lets a list pass through
 * both methods and come back with the same values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using sellaRel;
using System.Globalization;

namespace sellaRel.nEnrollmentContract
{
    public class ContractGrade:BaseObj
    {
        #region "Properties"

        private int m_GradeId;
        public int GradeId
        {
            get { return m_GradeId; }
            set { m_GradeId = value; }
        }

        private int m_GradeLevel;
        public int GradeLevel
        {
            get { return m_GradeLevel; }
            set { m_GradeLevel = value; }
        }

        private string m_ShortDescription;
        public string ShortDescription
        {
            get { return m_ShortDescription; }
            set { m_ShortDescription = value; }
        }

        private bool m_SelectedInd;
        public bool SelectedInd
        {
            get { return m_SelectedInd; }
            set { m_SelectedInd = value; }
        }

        /// <summary>
        /// Grades 1 through 12 show as their number; every other level shows ShortDescription. For
        /// example, level 0 with description "K" shows "K", and level 12 shows "12".
        /// </summary>
        public string GradeLevelDisplay
        {
            get
            {
                if (GradeLevel >= 1 && GradeLevel <= 12)
                {
                    return GradeLevel.ToString();
                }
                else
                {
                    return ShortDescription;
                }
            }
        }

        #endregion

        #region "Methods"

        public static List<ContractGrade> FillGrades(string gradesXML)
        {
            // The text is read as an element fragment, so a list of sibling grade elements works
            // without a single root. A null XmlResolver stops the reader from fetching any
            // external resource the text refers to.
            XmlTextReader t = new XmlTextReader(gradesXML, XmlNodeType.Element, null);
            t.XmlResolver = null;
            List<ContractGrade> feeList = new List<ContractGrade>();
            while (t.Read())
            {
                // Only grade elements that carry attributes become objects. Missing attributes
                // leave the property at its default, such as 0, null or false.
                if (t.Name == "grade" && t.NodeType == XmlNodeType.Element && t.AttributeCount > 0)
                {
                    ContractGrade cg = new ContractGrade();
                    string attr = t.GetAttribute("grade_id");
                    if (attr != null) cg.GradeId = Convert.ToInt32(attr);
                    attr = t.GetAttribute("grade_level");
                    if (attr != null) cg.GradeLevel = Convert.ToInt32(attr);
                    attr = t.GetAttribute("short_description");
                    if (attr != null) cg.ShortDescription = attr;
                    attr = t.GetAttribute("used_ind");
                    // used_ind is parsed as a number, and any nonzero value counts as selected, so
                    // "1" gives true and "0" gives false. Non-numeric text makes Convert throw a
                    // FormatException.
                    if (attr != null) cg.SelectedInd = Convert.ToBoolean(Convert.ToInt32(attr));
                    feeList.Add(cg);
                }
            }
            return feeList;
        }

        /// <summary>
        /// Writes a grades element with one grade element per item, in the attribute names
        /// FillGrades reads. An empty list yields just an empty grades element.
        /// </summary>
        public static string GenerateGradesXml(List<ContractGrade> grades)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.CheckCharacters = true;
            xmlSettings.CloseOutput = true;
            xmlSettings.OmitXmlDeclaration = true;
            XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("grades");
            foreach (ContractGrade grade in grades)
            {
                xmlWriter.WriteStartElement("grade");
                xmlWriter.WriteAttributeString("grade_id", grade.GradeId.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("grade_level", grade.GradeLevel.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("short_description", grade.ShortDescription);
                xmlWriter.WriteAttributeString("used_ind", Convert.ToInt32(grade.SelectedInd).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            string sortOrderXml = sb.ToString();
            return sortOrderXml;
        }

        #endregion
    }
}
