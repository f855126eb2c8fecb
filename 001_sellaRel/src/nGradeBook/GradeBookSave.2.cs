/*
 * Saves a batch of grade edits for a section and marking period in one provider call.
 * GradeBookGridSave serializes the GradeBook list into Gradebook/DataItem XML and passes it, with
 * masterUserId, to the provider chosen by schoolId; schoolId itself is not passed on. The class's
 * own two properties are the id pair that GradeBook.GradeBookMainGetLimited reads when it builds
 * its filter XML.
 */
using System.Collections.Generic;
using System.Text;
using sellaRel;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nGradeBook;
using quateBex;
using System.Xml;

namespace sellaRel.nGradeBook
{
    public class GradeBookSave : BaseObj
    {
        #region Private Instance Variables
        private int _assignment_id;
        private int _student_user_id;
        #endregion

        #region Properties

        [DALColumn("assignment_id")]
        public int AssignmentId { get { return _assignment_id; } set { _assignment_id = value; } }

        [DALColumn("student_user_id")]
        public int StudentUserId { get { return _student_user_id; } set { _student_user_id = value; } }

        #endregion

        #region Public Methods

        public static void GradeBookGridSave(int schoolId, int sectionId, int markingPeriodId, List<GradeBook> gradebookList, int masterUserId)
        {
            XmlWriterSettings options = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true,
            };

            StringBuilder sb = new StringBuilder(string.Empty);
            XmlWriter xw = XmlWriter.Create(sb, options);

            xw.WriteStartElement("Gradebook");
            // Every item becomes one DataItem with all its grade fields as attributes. The writer
            // escapes characters such as & and < in Comment, and CheckCharacters makes it throw
            // ArgumentException on characters not allowed in XML. An empty list still makes one
            // provider call with <Gradebook />.
            foreach (GradeBook gradebook in gradebookList)
            {
                xw.WriteStartElement("DataItem");
                xw.WriteAttributeString("student_id", gradebook.StudentUserId.ToString());
                xw.WriteAttributeString("assignment_id", gradebook.AssignmentId.ToString());
                // decimal and bool values go through ToString. As a result, grade follows the
                // current culture's number format, and the flags appear as True or False.
                xw.WriteAttributeString("grade", gradebook.PointsEarned.ToString());
                xw.WriteAttributeString("value_id", gradebook.ValueId.ToString());
                xw.WriteAttributeString("exempt", gradebook.Exempt.ToString());
                xw.WriteAttributeString("incomplete", gradebook.Incomplete.ToString());
                xw.WriteAttributeString("late", gradebook.Late.ToString());
                xw.WriteAttributeString("days_late", cNull.GetNull(gradebook.DaysLate).ToString());
                xw.WriteAttributeString("comment",gradebook.Comment);
                xw.WriteAttributeString("missing", gradebook.Missing.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // Close flushes the writer, so sb holds the complete XML only after this call.
            xw.Close();

            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookGridSave(sectionId, markingPeriodId, sb.ToString(), masterUserId);
        }

        #endregion
    }
}
