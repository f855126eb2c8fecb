/*
 * Reads and saves a school's current-grade list. InqCurrentGradeGet loads rows from the school's
 * database provider into CurrentGrade objects. ListUpdate turns an edited list into one GRADES XML
 * string and hands it, with the acting user id, to the provider in a single call. The XML builder
 * is private and only ListUpdate uses it, so each batch save is one provider call.
 */
namespace sellaRel.nInquiry
{
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nInquiry;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    public class CurrentGrade : BaseObj, ICurrentGrade, IBaseObj
    {
        [DataMember, DALColumn("pk")]
        public int? SendingGradeId { get; set; }

        [DataMember, DALColumn("equivalent_grade_id")]
        public int? EquivGradeId { get; set; }

        [DALColumn("equivalent_grade_description"), DataMember]
        public string EquivGradeLabel { get; set; }

        [DataMember, DALColumn("short_description")]
        public string SendingGradeLabel { get; set; }

        [DALColumn("sort_order"), DataMember]
        public int? SortOrder { get; set; }

        [DataMember, DALColumn("lock_ind")]
        public int LockInd { get; set; }

        [DataMember]
        public int DeleteInd { get; set; }

        /// <summary>
        /// Only schoolId picks the provider; the provider call receives null, and loggedInUserId is
        /// not used.
        /// </summary>
        public static List<CurrentGrade> InqCurrentGradeGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<CurrentGrade>(DbProviderFactory.GetDbProvider(schoolId).InqCurrentGradeGet(null));
        }

        /// <summary>
        /// Builds &lt;GRADES&gt; with one &lt;GRADE&gt; per item, leaving out SID and EID when
        /// their ids are null; a grade with SendingGradeId 5, label K, no equivalent grade and
        /// DeleteInd 1 becomes &lt;GRADE SID="5" SName="K" Delete="1" /&gt;.
        /// </summary>
        private static string GenerateGradesXml(List<CurrentGrade> grades)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            XmlWriter writer = XmlWriter.Create(sb, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("GRADES");
            foreach (CurrentGrade grade in grades)
            {
                writer.WriteStartElement("GRADE");
                if (grade.SendingGradeId.HasValue)
                {
                    writer.WriteAttributeString("SID", grade.SendingGradeId.Value.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("SName", grade.SendingGradeLabel);
                if (grade.EquivGradeId.HasValue)
                {
                    writer.WriteAttributeString("EID", grade.EquivGradeId.Value.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("Delete", Convert.ToInt32(grade.DeleteInd).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Closing flushes the writer into the StringBuilder, so sb must not be read before
            // this point or the XML may be incomplete.
            writer.Close();
            return sb.ToString();
        }

        public static void ListUpdate(int schoolId, int loggedInUserId, List<CurrentGrade> grades)
        {
            // An empty list returns before any logging or database call, and a null list throws on
            // Count.
            if (grades.Count <= 0)
            {
                return;
            }
            cLogger.LogBLAction(schoolId, loggedInUserId, "CurrentGrade.CurrentGradeListSave", cEnum.ActionType.Error);
            DbProviderFactory.GetDbProvider(schoolId).InqCurrentGradeListUpdate(GenerateGradesXml(grades), loggedInUserId);
        }
    }
}
