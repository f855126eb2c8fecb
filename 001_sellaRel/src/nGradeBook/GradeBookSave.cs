/*
 * Writes a whole gradebook grid back for a section and marking period in one provider call. It
 * serialises GradeBook rows into a Gradebook XML string with one DataItem per cell and passes the
 * acting user as masterUserId. GradeBookSave itself carries just a student and assignment id pair,
 * the input that GradeBook.GradeBookMainGetLimited uses to pick cells.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using sellaRel.nTools;

namespace sellaRel.nGradeBook
{
    [DataContract()]
    public class GradeBookSave : BaseObj
    {
        [DALColumn("assignment_id")]
        [DataMember()]
        public int AssignmentId { get; set; }
        [DALColumn("student_user_id")]
        [DataMember()]
        public int StudentUserId { get; set; }


        /// <summary>
        /// Each DataItem carries student_id, assignment_id, grade taken from PointsEarned,
        /// value_id, the exempt, incomplete, late and missing flags, days_late and comment. Bools
        /// are written as "True" or "False" by bool.ToString.
        /// </summary>
        public static void GradeBookGridSave(int schoolId, int sectionId, int markingPeriodId, List<GradeBook> gradebookList, int masterUserId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            StringBuilder sb = new StringBuilder(string.Empty);

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("Gradebook");
                foreach (GradeBook gb in gradebookList)
                {
                    writer.WriteStartElement("DataItem");
                    writer.WriteAttributeString("student_id", gb.StudentUserId.ToString());
                    writer.WriteAttributeString("assignment_id", gb.AssignmentId.ToString());
                    writer.WriteAttributeString("grade", gb.PointsEarned.ToString());
                    writer.WriteAttributeString("value_id", gb.ValueId.ToString());
                    writer.WriteAttributeString("exempt", gb.Exempt.ToString());
                    writer.WriteAttributeString("incomplete", gb.Incomplete.ToString());
                    writer.WriteAttributeString("late", gb.Late.ToString());
                    // DaysLate goes through cNull.GetNull before being turned into text, unlike
                    // the other numeric attributes.
                    writer.WriteAttributeString("days_late", cNull.GetNull(gb.DaysLate).ToString());
                    writer.WriteAttributeString("comment", gb.Comment);
                    writer.WriteAttributeString("missing", gb.Missing.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Closing flushes the writer into sb, so the provider call after this block sees
                // the complete XML.
                writer.Close();
            }

            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookGridSave(sectionId, markingPeriodId, sb.ToString(), masterUserId);
        }

    }
}
