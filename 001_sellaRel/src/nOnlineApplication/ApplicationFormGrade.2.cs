/*
 * Converts a form's grade options between an XML string of grade elements and a list of
 * ApplicationFormGrade objects, and builds a comma list of the selected grades' descriptions.
 * FillGrades reads the XML, GenerateGradesXml writes it under a grades root, and GetGradeList uses
 * only Selected and Description.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nOnlineApplication
{
    public class ApplicationFormGrade
    {
        public int GradeId { get; set; }

        public string Description { get; set; }

        public bool Selected { get; set; }

        public bool InUse { get; set; }

        public static List<ApplicationFormGrade> FillGrades(string gradesXML)
        {
            // The string is parsed as an element fragment, so it can hold bare grade elements with
            // no declaration.
            XmlTextReader xmlReader = new XmlTextReader(gradesXML, XmlNodeType.Element, null);

            List<ApplicationFormGrade> retVal = new List<ApplicationFormGrade>();

            while (xmlReader.Read())
            {
                // Only start tags named grade that carry at least one attribute become objects.
                // End tags, other elements and attribute-less grade tags are skipped.
                if (xmlReader.Name == "grade" && xmlReader.NodeType == XmlNodeType.Element && xmlReader.AttributeCount > 0)
                {
                    ApplicationFormGrade grade = new ApplicationFormGrade();
                    string attrValue = xmlReader.GetAttribute("grade_id");
                    // A missing attribute leaves the property at its default (0, null or false). A
                    // present but non-numeric value makes Convert.ToInt32 throw FormatException.
                    if (attrValue != null) grade.GradeId = Convert.ToInt32(attrValue);
                    attrValue = xmlReader.GetAttribute("display_description");
                    if (attrValue != null) grade.Description = attrValue;
                    attrValue = xmlReader.GetAttribute("selected_ind");
                    // The flag is read as an integer first, so "1" or any nonzero number gives
                    // true and "0" gives false.
                    if (attrValue != null) grade.Selected = Convert.ToBoolean(Convert.ToInt32(attrValue));
                    attrValue = xmlReader.GetAttribute("used_ind");
                    if (attrValue != null) grade.InUse = Convert.ToBoolean(Convert.ToInt32(attrValue));

                    retVal.Add(grade);
                }
            }

            return retVal;
        }

        public static string GenerateGradesXml(List<ApplicationFormGrade> grades)
        {
            XElement gradesElement = new XElement("grades");

            if (grades != null && grades.Count > 0)
            {
                foreach (ApplicationFormGrade grade in grades)
                {
                    XElement gradeElement = new XElement("grade");
                    gradeElement.SetAttributeValue("grade_id", grade.GradeId);
                    gradeElement.SetAttributeValue("display_description", grade.Description);
                    gradeElement.SetAttributeValue("selected_ind", grade.Selected);
                    gradeElement.SetAttributeValue("used_ind", grade.InUse);
                    gradesElement.Add(gradeElement);
                }

                return gradesElement.ToString();
            }

            // A null or empty list yields null rather than an empty grades element.
            return null;
        }

        public static string GetGradeList(List<ApplicationFormGrade> grades)
        {
            string gradeList = string.Empty;

            if (grades != null && grades.Count > 0)
            {
                // Example: K (selected), 1 (not selected) and 2 (selected) give "K,2". With none
                // selected the result is an empty string.
                gradeList = string.Join(",", grades.Where(g => g.Selected).Select(g => g.Description));
            }

            return gradeList;
        }
    }
}
