/*
 * Sends grade entries, review marks and formula applications to the grading data provider of a
 * school. Each static method turns its GradingSave lists into small XML strings, one per list, and
 * passes them with the scalar arguments in a single provider call. Three of the four methods
 * return the provider's result as GradingSave rows. The Data* properties, along with SectionId,
 * StudentId, Score and Comment, carry the input that the XML builders read. A list passed as null
 * becomes an empty string, not an empty element, except for the formula list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Xml;
using System.IO;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nBusObjInterfaces.nGrading;
using System.Runtime.Serialization;

namespace sellaRel.nGrading
{
    public class GradingSave : BaseObj
    {
        /// <summary>
        /// StudentUserId, GradeId, GradeType and MissingRequired carry DALColumn names, and none of
        /// the XML builders below read them.
        /// </summary>
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }
        [DALColumn("grade_id")]
        public int GradeId { get; set; }
        [DALColumn("grade_type")]
        public Byte GradeType { get; set; }
        /// <summary>
        /// Read by GradingRecordStandardSave as each &lt;section&gt; id.
        /// </summary>
        [DataMember]
        public int SectionId { get; set; }
        [DataMember]
        public int DataGradeId { get; set; }
        [DataMember]
        public int DataGradeType { get; set; }
        [DataMember]
        public decimal Score { get; set; }
        /// <summary>
        /// Read as the student id by the review, assessment and formula builders.
        /// </summary>
        [DataMember]
        public int StudentId { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DALColumn("missing_required")]
        public bool MissingRequired { get; set; }
        /// <summary>
        /// DataDetailId, DataGradeTypeId, DataPercent, DataDescription, DataDecimal and DataRound
        /// are read only by GradingFormulaApply, which also reads DataGradeType.
        /// </summary>
        [DataMember]
        public int DataDetailId { get; set; }
        [DataMember]
        public int DataGradeTypeId { get; set; }
        [DataMember]
        public decimal DataPercent { get; set; }
        [DataMember]
        public string DataDescription { get; set; }
        [DataMember]
        public int DataDecimal { get; set; }
        [DataMember]
        public bool DataRound { get; set; }

        /// <summary>
        /// Only the sections list becomes XML; score and comment go to the provider as plain
        /// strings. A null sectionIdList sends an empty string and an empty list sends &lt;sections
        /// /&gt;. Two items with SectionId 4 and 9 send &lt;sections&gt;&lt;section id="4"
        /// /&gt;&lt;section id="9" /&gt;&lt;/sections&gt;.
        /// </summary>
        public static void GradingRecordStandardSave(int schoolId, List<GradingSave> sectionIdList, int gradeId, int? studentUserId, byte gradeType, string score, string comment, bool incomplete, int masterUserId)
        {
            // CheckCharacters makes the writer throw ArgumentException on characters that XML
            // forbids. OmitXmlDeclaration leaves only the root element in the string. The same
            // settings recur in every builder below.
            XmlWriterSettings sectionIdSetting = new XmlWriterSettings();
            sectionIdSetting.CheckCharacters = true;
            sectionIdSetting.CloseOutput = true;
            sectionIdSetting.OmitXmlDeclaration = true;
            
            System.Text.StringBuilder sectionIdSb = new System.Text.StringBuilder(string.Empty);
            if (sectionIdList != null)
            {
                using (XmlWriter wtr = XmlWriter.Create(sectionIdSb, sectionIdSetting))
                {
                    wtr.WriteStartElement("sections");
                    foreach (var si in sectionIdList)
                    {
                        wtr.WriteStartElement("section");
                        wtr.WriteAttributeString("id", si.SectionId.ToString());
                        wtr.WriteEndElement();
                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }
            ((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardSave(sectionIdSb.ToString(), gradeId, studentUserId, gradeType, score, comment, incomplete, masterUserId);
        }

        /// <summary>
        /// Applies reviewStatus to the listed students for one section and grade plan. The list
        /// parameter named studentUserId supplies StudentId values, not StudentUserId. For example,
        /// students 21 and 22 give &lt;students&gt;&lt;student id="21" /&gt;&lt;student id="22"
        /// /&gt;&lt;/students&gt;, and null sends an empty string.
        /// </summary>
        public static List<GradingSave> GradingRecordStandardReviewSave(int schoolId, int sectionId, int gradePlanId, byte reviewStatus, List<GradingSave> studentUserId, int masterUserId)
        {
            XmlWriterSettings StudentUserIdSetting = new XmlWriterSettings();
            StudentUserIdSetting.CheckCharacters = true;
            StudentUserIdSetting.CloseOutput = true;
            StudentUserIdSetting.OmitXmlDeclaration = true;

            System.Text.StringBuilder StudentUserIdSb = new System.Text.StringBuilder(string.Empty);
            if (studentUserId != null)
            {
                using (XmlWriter wtr = XmlWriter.Create(StudentUserIdSb, StudentUserIdSetting))
                {
                    wtr.WriteStartElement("students");
                    foreach (var si in studentUserId)
                    {
                        wtr.WriteStartElement("student");
                        wtr.WriteAttributeString("id", si.StudentId.ToString());
                        wtr.WriteEndElement();

                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }

            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardReviewSave(sectionId, gradePlanId, reviewStatus, StudentUserIdSb.ToString(), masterUserId));
        }

        /// <summary>
        /// Builds two independent XML strings, grades first and then students; each is empty when
        /// its list is null. reviewStatus is nullable and is forwarded unchanged.
        /// </summary>
        public static List<GradingSave> GradingRecordAssessmentSave(int schoolId, int sectionId, int gradePlanId, List<GradingSave> gradeId, List<GradingSave> studentUserId, int? reviewStatus, int masterUserId)
        {
            XmlWriterSettings gradeIdSetting = new XmlWriterSettings();
            gradeIdSetting.CheckCharacters = true;
            gradeIdSetting.CloseOutput = true;
            gradeIdSetting.OmitXmlDeclaration = true;

            System.Text.StringBuilder gradeIdSb = new System.Text.StringBuilder(string.Empty);
            if (gradeId != null)
            {
                using (XmlWriter wtr = XmlWriter.Create(gradeIdSb, gradeIdSetting))
                {
                    wtr.WriteStartElement("grades");
                    foreach (var g in gradeId)
                    {
                        wtr.WriteStartElement("grade");
                        // Every grade element always carries id and grade_type; score and comment
                        // are optional.
                        wtr.WriteAttributeString("id", g.DataGradeId.ToString());
                        wtr.WriteAttributeString("grade_type", g.DataGradeType.ToString());
                        // The check compares text. A Score of -99 prints "-99" and is left out,
                        // but decimal keeps its scale, so -99.00 prints "-99.00" and is written.
                        // Any other score, 0 included, is written; for example, 87.5 becomes
                        // score="87.5" under a period-decimal culture.
                        if (g.Score.ToString() != "-99")
                        {
                            wtr.WriteAttributeString("score", g.Score.ToString());
                        }
                        // A null or empty comment is omitted, but a comment made only of spaces is
                        // still written.
                        if (!string.IsNullOrEmpty(g.Comment))
                        {
                            wtr.WriteAttributeString("comment", g.Comment.ToString());
                        }
                        wtr.WriteEndElement();

                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }

            XmlWriterSettings StudentUserIdSetting = new XmlWriterSettings();
            StudentUserIdSetting.CheckCharacters = true;
            StudentUserIdSetting.CloseOutput = true;
            StudentUserIdSetting.OmitXmlDeclaration = true;

            System.Text.StringBuilder StudentUserIdSb = new System.Text.StringBuilder(string.Empty);
            if (studentUserId != null)
            {
                using (XmlWriter wtr = XmlWriter.Create(StudentUserIdSb, StudentUserIdSetting))
                {
                    wtr.WriteStartElement("students");
                    foreach (var si in studentUserId)
                    {
                        wtr.WriteStartElement("student");
                        wtr.WriteAttributeString("id", si.StudentId.ToString());
                        wtr.WriteEndElement();

                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }            
            
            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingRecordAssessmentSave(sectionId, gradePlanId, gradeIdSb.ToString(), StudentUserIdSb.ToString(), reviewStatus, masterUserId));
        }

        /// <summary>
        /// Builds a students list and a formula description, and forwards the nullable formulaId as
        /// given. Unlike studentXml, formulaXml is read for Count with no null check, so it must be
        /// non-null. An empty formula list sends an empty string.
        /// </summary>
        public static List<GradingSave> GradingFormulaApply(int schoolId, int gradeId, int sectionId, List<GradingSave> studentXml, int? formulaId, List<GradingSave> formulaXml, int masterUserId)
        {
            XmlWriterSettings studentXmlSetting = new XmlWriterSettings();
            studentXmlSetting.CheckCharacters = true;
            studentXmlSetting.CloseOutput = true;
            studentXmlSetting.OmitXmlDeclaration = true;

            System.Text.StringBuilder studentXmlSb = new System.Text.StringBuilder(string.Empty);
            if (studentXml != null)
            {
                using (XmlWriter wtr = XmlWriter.Create(studentXmlSb, studentXmlSetting))
                {
                    wtr.WriteStartElement("students");
                    foreach (var s in studentXml)
                    {
                        wtr.WriteStartElement("student");
                        wtr.WriteAttributeString("id", s.StudentId.ToString());
                        wtr.WriteEndElement();

                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }

            XmlWriterSettings formulaXmlSetting = new XmlWriterSettings();
            formulaXmlSetting.CheckCharacters = true;
            formulaXmlSetting.CloseOutput = true;
            formulaXmlSetting.OmitXmlDeclaration = true;

            System.Text.StringBuilder formulaXmlSb = new System.Text.StringBuilder(string.Empty);
            if (formulaXml.Count > 0)
            {
                using (XmlWriter wtr = XmlWriter.Create(formulaXmlSb, formulaXmlSetting))
                {
                    wtr.WriteStartElement("formula");
                    // tmpDes holds the previous item's DataDescription and starts at null. The
                    // first item therefore writes the dscrp, dcml and rnd attributes on <formula>,
                    // unless its description is null.
                    string tmpDes = null;
                    foreach (var d in formulaXml)
                    {
                        // Attributes can go on <formula> only before its first <grades> child, so
                        // every item must share the first item's DataDescription; a later change
                        // makes the writer throw InvalidOperationException. Example: items with
                        // description "Final", DataDecimal 2, DataRound true and DataPercent 40
                        // and 60 give <formula dscrp="Final" dcml="2" rnd="1"><grades ...
                        // prcnt="40" /><grades ... prcnt="60" /></formula>.
                        if (tmpDes != d.DataDescription)
                        {
                            wtr.WriteAttributeString("dscrp", d.DataDescription.ToString());
                            wtr.WriteAttributeString("dcml", d.DataDecimal.ToString());
                            // DataRound is sent as "1" or "0" rather than the True or False text
                            // from bool.ToString.
                            string roundingValue = d.DataRound ? "1" : "0";
                            wtr.WriteAttributeString("rnd", roundingValue);
                        }                        
                        // Each item becomes one <grades> element that holds its detail id, grade
                        // type, grade type id and percent.
                        wtr.WriteStartElement("grades");
                        wtr.WriteAttributeString("fdid", d.DataDetailId.ToString());
                        wtr.WriteAttributeString("gtype", d.DataGradeType.ToString());
                        wtr.WriteAttributeString("gtypeid", d.DataGradeTypeId.ToString());
                        wtr.WriteAttributeString("prcnt", d.DataPercent.ToString());
                        wtr.WriteEndElement();
                        tmpDes = d.DataDescription;
                    }
                    wtr.WriteEndElement();
                    wtr.Close();
                }
            }

            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingFormulaApply(gradeId, sectionId, studentXmlSb.ToString(), formulaId, formulaXmlSb.ToString(), masterUserId)); 
        }
    }
}
