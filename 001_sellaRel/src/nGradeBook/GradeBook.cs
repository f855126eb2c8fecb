/*
 * Reads gradebook grid rows for one section and marking period through the school's data provider
 * and turns each result row into a GradeBook object. One path forwards two dates and three integer
 * options to the provider. The limited path asks only for chosen student and assignment cells,
 * given either as ready XML or as GradeBookSave pairs that are first turned into that XML. The
 * same GradeBook objects are what GradeBookSave.GradeBookGridSave serialises and writes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nGradeBook;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using sellaRel.nTools;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace sellaRel.nGradeBook
{
    /// <summary>
    /// One cell of the grid: a student's result on one assignment, with its flags and comment. Each
    /// DALColumn attribute names the result column its property pairs with.
    /// </summary>
    [DataContract()]
    public class GradeBook : BaseObj, iGradeBook
    {
        [DALColumn("assignment_id")]
        [DataMember()]
        public int AssignmentId { get; set; }
        [DALColumn("student_user_id")]
        [DataMember()]
        public int StudentUserId { get; set; }
        [DALColumn("value_id")]
        [DataMember()]
        public int ValueId { get; set; }
        /// <summary>
        /// Written back as the grade attribute by GradeBookGridSave.
        /// </summary>
        [DALColumn("points_earned")]
        [DataMember()]
        public decimal PointsEarned { get; set; }
        [DALColumn("comment")]
        [DataMember()]
        public string Comment { get; set; }
        [DALColumn("attendance_required")]
        [DataMember()]
        public bool AttendanceRequired { get; set; }
        [DALColumn("exempt")]
        [DataMember()]
        public bool Exempt { get; set; }
        [DALColumn("incomplete")]
        [DataMember()]
        public bool Incomplete { get; set; }
        [DALColumn("late")]
        [DataMember()]
        public bool Late { get; set; }
        [DALColumn("aa")]
        [DataMember()]
        public string AA { get; set; }
        [DALColumn("ad")]
        [DataMember()]
        public string AD { get; set; }
        [DALColumn("display_name")]
        [DataMember()]
        public string DisplayName { get; set; }
        [DALColumn("scale_id")]
        [DataMember()]
        public int ScaleId { get; set; }
        [DALColumn("days_late")]
        [DataMember()]
        public int DaysLate { get; set; }
        [DALColumn("missing")]
        [DataMember()]
        public bool Missing { get; set; }


        /// <summary>
        /// Passes xml to the provider unchanged. The overload below builds this XML from a list of
        /// student and assignment pairs: a Gradebook root with student_id and assignment_id
        /// attributes on each DataItem.
        /// </summary>
        public static List<GradeBook> GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, string xml)
        {
            List<GradeBook> lsGradeBook = cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGetLimited(sectionId, markingPeriodId, xml));
            return lsGradeBook;
        }

        /// <summary>
        /// Builds XML such as &lt;Gradebook&gt;&lt;DataItem student_id="7" assignment_id="3"
        /// /&gt;&lt;/Gradebook&gt;, with one DataItem per pair in list order. An empty list gives
        /// an empty Gradebook element.
        /// </summary>
        public static List<GradeBook> GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, List<GradeBookSave> gradebookList)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // With no XML declaration, the result is a bare element string for the provider.
            settings.OmitXmlDeclaration = true;
            StringBuilder sb = new StringBuilder(string.Empty);
            
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("Gradebook");

                foreach (GradeBookSave gb in gradebookList)
                {
                    writer.WriteStartElement("DataItem");
                    writer.WriteAttributeString("student_id", gb.StudentUserId.ToString());
                    writer.WriteAttributeString("assignment_id", gb.AssignmentId.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Closing flushes the writer into sb, which must happen before sb.ToString() is
                // read below, or the text could be incomplete.
                writer.Close();
            }

            List<GradeBook> lsGradeBook = cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGetLimited(sectionId, markingPeriodId, sb.ToString()));

            return lsGradeBook;
        }

        /// <summary>
        /// Forwards every argument unchanged to the provider and maps its rows. The integer options
        /// are not validated here.
        /// </summary>
        public static List<GradeBook> GradeBookMainGet(int schoolId, int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groypBy)
        {
            List<GradeBook> lsGradeBook = cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGet(sectionId, markingPeriodId, dateOne, dateTwo, assignOrDue, orderBy, groypBy));
            return lsGradeBook;
        }

    }
}
