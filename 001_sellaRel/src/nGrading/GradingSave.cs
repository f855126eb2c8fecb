/*
 * Sends grading saves to the grading provider, first turning lists of GradingSave objects into
 * small XML strings. Each method builds its XML in a StringBuilder and skips the writer entirely
 * when the input list is null, so an empty string is passed instead. It then calls the provider
 * for the school and, in most methods, converts the returned rows with cCBO.FillList. The class
 * therefore plays two roles: an input carrier whose unmapped properties feed the XML, and a result
 * row whose DALColumn properties are filled from provider output.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    [DataContract]
    public class GradingSave : BaseObj
    {
        [DALColumn("student_user_id")]
        [DataMember]
        public int StudentUserId { get; set; }

        [DataMember]
        [DALColumn("grade_id")]
        public int GradeId { get; set; }

        [DataMember]
        [DALColumn("grade_type")]
        public byte GradeType { get; set; }

        /// <summary>
        /// The properties without DALColumn from here on are the ones the XML builders below read:
        /// SectionId, StudentId, Score, Comment and the Data values.
        /// </summary>
        [DataMember]
        public int SectionId { get; set; }

        [DataMember]
        public int DataGradeId { get; set; }

        [DataMember]
        public int DataGradeType { get; set; }

        [DataMember]
        public decimal Score { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DALColumn("missing_required")]
        [DataMember]
        public bool MissingRequired { get; set; }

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
        /// Only the section list becomes XML. The grade id, student, grade type, score text,
        /// comment and incomplete flag go to the provider as plain arguments, and nothing is
        /// returned.
        /// </summary>
        public static void GradingRecordStandardSave(int schoolId, List<GradingSave> sectionIdList, int gradeId, int? studentUserId, byte gradeType, string score, string comment, bool incomplete, int masterUserId)
        {
      
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb = new StringBuilder((string.Empty));
            // A null list writes no XML at all, so the provider gets an empty string; an empty
            // list gives <sections />.
            if (sectionIdList != null)
            {
                using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
                {

                    xWriter.WriteStartElement("sections");
                    foreach (GradingSave section in sectionIdList)
                    {
                        // Example: sections 4 and 9 give <sections><section id="4" /><section
                        // id="9" /></sections>.
                        xWriter.WriteStartElement("section");
                        xWriter.WriteAttributeString("id", section.SectionId.ToString());
                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();


                }
            }

            ((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardSave(sb.ToString(), gradeId, studentUserId, gradeType, score, comment, incomplete, masterUserId);

        }
       
        /// <summary>
        /// Each list item contributes its StudentId, not its StudentUserId, to a students document;
        /// a null list sends an empty string. The provider's result rows come back as GradingSave
        /// objects.
        /// </summary>
        public static List<GradingSave> GradingRecordStandardReviewSave(int schoolId, int sectionId, int gradePlanId, byte reviewStatus, List<GradingSave> studentUserId, int masterUserId)
        {
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb = new StringBuilder((string.Empty));

            if (studentUserId != null)
            {
                using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
                {
                     
                    xWriter.WriteStartElement("students");
                    foreach (GradingSave studentId in studentUserId)
                    {
                        xWriter.WriteStartElement("student");
                        xWriter.WriteAttributeString("id", studentId.StudentId.ToString());
                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();


                }
            }
            
            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardReviewSave(sectionId, gradePlanId, reviewStatus, sb.ToString(), masterUserId));
           
        }
        /// <summary>
        /// Builds two independent documents, grades from gradeId and students from studentUserId,
        /// each left empty when its list is null. Both are passed with the optional reviewStatus.
        /// </summary>
        public static List<GradingSave> GradingRecordAssessmentSave(int schoolId, int sectionId, int gradePlanId, List<GradingSave> gradeId, List<GradingSave> studentUserId, int? reviewStatus, int masterUserId)
        {
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb = new StringBuilder((string.Empty));
            if (gradeId != null)
            {
                using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
                {

                    xWriter.WriteStartElement("grades");
                    foreach (GradingSave grad in gradeId)
                    {
                        xWriter.WriteStartElement("grade");
                        // Every grade element always carries id and grade_type, taken from
                        // DataGradeId and DataGradeType.
                        xWriter.WriteAttributeString("id", grad.DataGradeId.ToString());
                        xWriter.WriteAttributeString("grade_type", grad.DataGradeType.ToString());
                        // The score is compared as text: a Score whose string form is exactly -99
                        // is left out, while any other value, zero included, is written. Example:
                        // 85 gives score="85".
                        if (grad.Score.ToString() != "-99")
                        {
                            xWriter.WriteAttributeString("score", grad.Score.ToString());
                        }
                        // A null or empty comment omits the attribute. Otherwise the writer
                        // escapes quotes and angle brackets in the text.
                        if (!string.IsNullOrEmpty(grad.Comment))
                        {
                            xWriter.WriteAttributeString("comment", grad.Comment.ToString());
                        }


                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();


                }
            }
            // A separate builder and settings let the students document be written independently
            // of the grades one.
            var settings1 = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb1 = new StringBuilder((string.Empty));
            if (studentUserId != null)
            {
                using (XmlWriter xWriter = XmlWriter.Create(sb1, settings1))
                {
                  
                    xWriter.WriteStartElement("students");
                    foreach (GradingSave studentId in studentUserId)
                    {
                        xWriter.WriteStartElement("student");
                        xWriter.WriteAttributeString("id", studentId.StudentId.ToString());
                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();

                }
            }
            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingRecordAssessmentSave(sectionId, gradePlanId, sb.ToString(), sb1.ToString(), reviewStatus, masterUserId));
      
        }
        
        /// <summary>
        /// studentXml may be null, giving an empty student string. formulaXml is read through
        /// Count, so it must not be null; an empty formulaXml sends an empty formula string.
        /// </summary>
        public static List<GradingSave> GradingFormulaApply(int schoolId, int gradeId, int sectionId, List<GradingSave> studentXml, int? formulaId, List<GradingSave> formulaXml, int masterUserId)
        {
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb = new StringBuilder((string.Empty));
            if (studentXml != null)
            {
                using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
                {
                    
                    xWriter.WriteStartElement("students");
                    foreach (GradingSave student in studentXml)
                    {
                        xWriter.WriteStartElement("student");
                        xWriter.WriteAttributeString("id", student.StudentId.ToString());
                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();

                }
            } 

            var settings1 = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb1 = new StringBuilder((string.Empty));
            if (formulaXml.Count > 0)
            {
                 
                using (XmlWriter xWriter = XmlWriter.Create(sb1, settings1))
                {
                    string previous;

                    // Example: two rows with description Avg, 2 decimals and rounding on give
                    // <formula dscrp="Avg" dcml="2" rnd="1"> followed by two grades children, with
                    // the header attributes coming only from the first row.
                    xWriter.WriteStartElement("formula");
                    previous = null;
                    foreach (GradingSave formula in formulaXml)
                    {
                        // previous starts null, so the first row with a non-null description
                        // writes the header attributes right after the start tag, while attributes
                        // on formula are still allowed. Later rows with the same description skip
                        // them.
                        if (previous != formula.DataDescription)
                        {
                            xWriter.WriteAttributeString("dscrp", formula.DataDescription.ToString());
                            xWriter.WriteAttributeString("dcml", formula.DataDecimal.ToString());
                            // Rounding is sent as 1 or 0 rather than True or False.
                            xWriter.WriteAttributeString("rnd", (formula.DataRound == true) ? "1" : "0");
                        }
                        // Each row adds one grades child with its detail id, grade type, grade
                        // type id and percent.
                        xWriter.WriteStartElement("grades");
                        xWriter.WriteAttributeString("fdid", formula.DataDetailId.ToString());
                        xWriter.WriteAttributeString("gtype", formula.DataGradeType.ToString());
                        xWriter.WriteAttributeString("gtypeid", formula.DataGradeTypeId.ToString());
                        xWriter.WriteAttributeString("prcnt", formula.DataPercent.ToString());
                        xWriter.WriteEndElement();
                        previous = formula.DataDescription;
                    }

                    xWriter.WriteEndElement();
                    xWriter.Close();


                }

            }
            // formulaId is passed through as given, null included, alongside both XML strings.
            return cCBO.FillList<GradingSave>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingFormulaApply(gradeId, sectionId, sb.ToString(), formulaId, sb1.ToString(), masterUserId));
        }
    }
}
