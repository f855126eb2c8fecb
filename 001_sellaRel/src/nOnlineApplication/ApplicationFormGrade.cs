/*
 * Converts grade choices between an XML string of grade elements and a list of objects, and builds
 * a comma-separated text of the chosen grades. FillGrades reads each grade element's attributes
 * into a new object. GenerateGradesXml writes a list back under a grades root. GetGradeList joins
 * the descriptions of the selected grades.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace sellaRel.nOnlineApplication
{
    public class ApplicationFormGrade
    {
        public int GradeId { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        public bool InUse { get; set; }

        /// <summary>
        /// Parses gradesXML as an XML fragment, so several top-level grade elements are accepted
        /// without a single root. Only grade start elements that carry at least one attribute
        /// become entries. A missing attribute leaves that property at its default.
        /// </summary>
        public static List<ApplicationFormGrade> FillGrades(string gradesXML)
        {
            using (XmlTextReader rdr = new XmlTextReader(gradesXML, XmlNodeType.Element, null))
            {
                List<ApplicationFormGrade> grades = new List<ApplicationFormGrade>();

                while (rdr.Read())
                {
                    if (rdr.Name == "grade" && rdr.NodeType == XmlNodeType.Element && rdr.AttributeCount > 0)
                    {
                        ApplicationFormGrade grade = new ApplicationFormGrade();
                        string val = rdr.GetAttribute("grade_id");
                        if (val != null)
                            grade.GradeId = Convert.ToInt32(val);

                        val = rdr.GetAttribute("display_description");
                        if (val != null)
                            grade.Description = val;

                        // The flag is read as an integer and then turned into a bool, so "1" gives
                        // true and "0" gives false. A value such as "true" or "false" is read as
                        // an XML boolean; any other text throws FormatException.
                        val = rdr.GetAttribute("selected_ind");
                        if (val != null)
                            grade.Selected = ParseFlag(val);

                        val = rdr.GetAttribute("used_ind");
                        if (val != null)
                            grade.InUse = ParseFlag(val);

                        grades.Add(grade);
                    }
                }

                return grades;
            }
        }

        private static bool ParseFlag(string val)
        {
            int n;
            return int.TryParse(val, out n) ? n != 0 : XmlConvert.ToBoolean(val);
        }

        /// <summary>
        /// Returns null rather than an empty grades element when the list is null or empty, so
        /// callers must handle a null result.
        /// </summary>
        public static string GenerateGradesXml(List<ApplicationFormGrade> grades)
        {
            XElement root = new XElement("grades");
            if (grades != null && grades.Count > 0)
            {
                XElement row;
                foreach (ApplicationFormGrade grade in grades)
                {
                    row = new XElement("grade");
                    row.SetAttributeValue("grade_id", grade.GradeId);
                    row.SetAttributeValue("display_description", grade.Description);
                    row.SetAttributeValue("selected_ind", grade.Selected);
                    row.SetAttributeValue("used_ind", grade.InUse);
                    root.Add(row);
                }

                return root.ToString();
            }

            return null;
        }

        public static string GetGradeList(List<ApplicationFormGrade> grades)
        {
            string result = string.Empty;

            // Example: grades A (selected), B and C (selected) give "A,C". A null or empty list
            // gives an empty string.
            if (grades != null && grades.Count > 0)
                result = string.Join(",", grades.Where(g => g.Selected).Select(g => g.Description));

            return result;
        }
    }
}
