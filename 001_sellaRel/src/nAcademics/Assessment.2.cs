/*
 * Loads and saves an assessment whose questions and answers are kept in one XML string,
 * AssessmentXML, not in rows of their own. On save, CreateObject and UpdateObject first call
 * GenerateAssessmentXML to turn the Questions list into AssessmentXML. They then pass the whole
 * object to the school's database provider, which returns the id. On load, AssessmentGet fills the
 * flat columns from a data reader, and populateQuestions parses AssessmentXML back into
 * AssessmentQuestion and AssessmentAnswer objects, withholding correct answers unless asked for
 * them. Loading sorts Questions by SortOrder, and so does UpdateObject after it saves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using quateBex;
using System.Xml;
using quateBex.nBusObjInterfaces.nAcademics;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    public class Assessment:BaseObj, IAssessment
    {
        #region members
        private int _assignmentId;
        private int _assessmentId;
        private string _assessmentDescription;
        private string _assessmentXML;
        /// <summary>
        /// Null until populateQuestions runs or a caller assigns it. GenerateAssessmentXML treats
        /// null and an empty list alike and writes an empty AssessmentXML.
        /// </summary>
        private List<AssessmentQuestion> _questions;
        private bool _showTime;
        private bool _showScore;
        private bool _showTryAgain;
        private bool _showAnswers;
        private bool _showOnComplete;
        private bool _restrictResults;
        private bool _scoreOnly;
        #endregion



        #region properties
       
        [DALColumn("assignment_id")]
        [DataMember]
        public int AssignmentId
        {
            get { return _assignmentId; }
            set { _assignmentId = value; }
        }
       
        [DALColumn("assessment_id")]
        [DataMember]
        public int AssessmentId
        {
            get { return _assessmentId; }
            set { _assessmentId = value; }
        }

        [DataMember]
        [DALColumn("assessment_description")]
        public string AssessmentDescription
        {
            get { return _assessmentDescription; }
            set { _assessmentDescription = value; }
        }
       
        [DALColumn("assessment_xml")]
        [DataMember]
        public string AssessmentXML
        {
            get { return _assessmentXML; }
            set { _assessmentXML = value; }
        }

        /// <summary>
        /// Has no DALColumn, unlike the properties around it. It is built from AssessmentXML by
        /// populateQuestions and turned back into AssessmentXML by GenerateAssessmentXML.
        /// </summary>
        [DataMember]
        public List<AssessmentQuestion> Questions
        {
            get { return _questions; }
            set { _questions = value; }
        }

        [DataMember]
        [DALColumn("show_time")]
        public bool ShowTime
        {
            get { return _showTime; }
            set { _showTime = value; }
        }

        [DALColumn("show_score")]
        [DataMember]
        public bool ShowScore
        {
            get { return _showScore; }
            set { _showScore = value; }
        }

        [DALColumn("show_try_again")]
        [DataMember]
        public bool ShowTryAgain
        {
            get { return _showTryAgain; }
            set { _showTryAgain = value; }
        }
        [DALColumn("reveal_answer")]
        [DataMember]
        public bool ShowAnswers
        {
            get { return _showAnswers; }
            set { _showAnswers = value; }
        }

        [DataMember]
        [DALColumn("show_report")]
        public bool ShowOnComplete
        {
            get { return _showOnComplete; }
            set { _showOnComplete = value; }
        }
        [DALColumn("restrict_results")]
        [DataMember]
        public bool RestrictResults
        {
            get { return _restrictResults; }
            set { _restrictResults = value; }
        }

        [DataMember]
        [DALColumn("score_only")]
        public bool ScoreOnly
        {
            get { return _scoreOnly; }
            set { _scoreOnly = value; }
        }
        #endregion

        #region methods

        /// <summary>
        /// The XML must be regenerated before AssessmentSave, since the provider receives this
        /// object and the questions reach it only through AssessmentXML. The id the provider
        /// returns is stored on the object and returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            GenerateAssessmentXML();
            this.AssessmentId = DbProviderFactory.GetDbProvider(this.school_id.Value).AssessmentSave(this);
            return AssessmentId;
        }

        /// <summary>
        /// Saves the same way as CreateObject and also stores the returned id. The sort afterwards
        /// reorders only the in-memory list; the XML already saved keeps the order the list had
        /// before the sort.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            GenerateAssessmentXML();
            this.AssessmentId = DbProviderFactory.GetDbProvider(this.school_id.Value).AssessmentSave(this);
            //Set the display_order if not already
            if (this.Questions != null && this.Questions.Count>0)
            {
               this.Questions.Sort(new AssessmentQuestion.QuestionComparer());
            }
            return this.AssessmentId;
        }

        /// <summary>
        /// Returns null when FillType yields no object, and in that case skips question parsing.
        /// includeCorrectAnswers is passed on to populateQuestions and decides whether
        /// PossibleAnswers and IsCorrect are filled.
        /// </summary>
        public static Assessment AssessmentGet(int schoolId, int assessmentId, bool includeCorrectAnswers, bool studentPreview)
        {
            IDataReader reader = null;
            Assessment ass = null;
            reader = DbProviderFactory.GetDbProvider(schoolId).AssessmentGet(assessmentId);
            ass = cCBO.FillType<Assessment>(reader);
            if (ass != null)
            {
                Assessment.populateQuestions(ass, includeCorrectAnswers);
            }
            return ass;
        }

        /// <summary>
        /// Always replaces Questions with a new list, so a null or empty AssessmentXML leaves the
        /// assessment with zero questions rather than null. The XML is read forward once: each
        /// question element opens a new current question, and the answer elements after it attach
        /// to that question until the next question element.
        /// </summary>
        public static void populateQuestions(Assessment assessment, bool includeCorrectAnswers)
        {
            //Now get the assessment 
            assessment.Questions = new List<AssessmentQuestion>();
            //Create entities from XML
            if (!String.IsNullOrEmpty(assessment.AssessmentXML))
            {
                // This placeholder has a null Answers list, so any answer element met before the
                // first question element is skipped by the Answers != null check.
                AssessmentQuestion newQuestion = new AssessmentQuestion();
                AssessmentAnswer newAnswer;
                // The string is parsed as an element fragment with no parser context. With
                // XmlResolver set to null, external references in it are not resolved.
                XmlTextReader reader = new XmlTextReader(assessment.AssessmentXML, XmlNodeType.Element, null);
                reader.XmlResolver = null;
                // Counts the answers marked correct within the current question and is reset at
                // each question element.
                int numCorrect = 0;
                while (reader.Read())
                {
                    // AttributeCount > 0 skips question elements that have no attributes;
                    // GenerateAssessmentXML always writes several on each question.
                    if (reader.Name == "question" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        numCorrect = 0;
                        newQuestion = new AssessmentQuestion();
                        newQuestion.Checkboxes = false;
                        assessment.Questions.Add(newQuestion);
                        // GetAttribute returns null for a missing attribute, and Convert.ToInt32
                        // turns null into 0. So a missing type, sort, points or limit reads as 0,
                        // while a non-numeric value throws FormatException.
                        newQuestion.QuestionTypeId = Convert.ToInt32(reader.GetAttribute("type"));
                        newQuestion.Description = reader.GetAttribute("desc");
                        newQuestion.SortOrder = Convert.ToInt32(reader.GetAttribute("sort"));
                        newQuestion.Points = Convert.ToInt32(reader.GetAttribute("points"));
                        newQuestion.CharacterLimit = Convert.ToInt32(reader.GetAttribute("limit"));
                        // When correct answers are withheld, PossibleAnswers becomes an empty
                        // string rather than null.
                        if (includeCorrectAnswers == true)
                        {
                            newQuestion.PossibleAnswers = reader.GetAttribute("possible");
                        }
                        else
                        {
                            newQuestion.PossibleAnswers = "";
                        }
                        newQuestion.UseEditor = reader.GetAttribute("editor") == "1" ? true : false; 
                        newQuestion.Embed = reader.GetAttribute("embed");
                        newQuestion.EmbedTitle = reader.GetAttribute("embedTitle");
                        newQuestion.AlbumId = cNull.CheckNullInteger(reader.GetAttribute("albumId"));
                        newQuestion.ContentId = cNull.CheckNullInteger(reader.GetAttribute("contentId"));

                        // Ids outside 1 to 4 leave QuestionType unset.
                        switch (newQuestion.QuestionTypeId)
                        {
                            case 1: newQuestion.QuestionType = "Essay"; break;
                            case 2: newQuestion.QuestionType = "Fill in the Blank"; break;
                            case 3: newQuestion.QuestionType = "Multi Choice"; break;
                            case 4: newQuestion.QuestionType = "True/False"; break;
                        }
                        // Only type ids above 2 get an answer list, so answer elements under Essay
                        // or Fill in the Blank questions are ignored. For example, a type 2
                        // question followed by two answer elements ends with Answers still null.
                        if (newQuestion.QuestionTypeId > 2)
                        {
                            newQuestion.Answers = new List<AssessmentAnswer>();
                        }
                    }
                    if (reader.Name == "answer" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0 && newQuestion.Answers != null)
                    {
                        newAnswer = new AssessmentAnswer();
                        newAnswer.Description = reader.GetAttribute("desc");
                        newAnswer.SortOrder = Convert.ToInt32(reader.GetAttribute("sort"));
                        if (includeCorrectAnswers)
                        {
                            newAnswer.IsCorrect = reader.GetAttribute("correct") == "1" ? true : false;
                        }
                        else
                        {
                            //If the student is answering, do not show the correct answers
                            newAnswer.IsCorrect = false;
                        }
                        
                        newQuestion.Answers.Add(newAnswer);
                        
                        // This reads the raw attribute, not IsCorrect, so Checkboxes is set even
                        // when correct answers are withheld. Example: answers marked 1, 0, 1 give
                        // numCorrect 1, 1, 2, and Checkboxes turns true at the third answer.
                        if (reader.GetAttribute("correct") == "1")
                        {
                            numCorrect++;
                            if (numCorrect > 1)
                            {
                                //If more than one answer is correct, set the question to Checkboxes
                                newQuestion.Checkboxes = true;
                            }
                        }
                    }
                }
                //Set the display_order if not already
                if (assessment.Questions != null && assessment.Questions.Count > 0)
                {
                    // List.Sort is not stable, so questions with equal SortOrder may end in any
                    // relative order. Answers are not sorted and keep their document order.
                    assessment.Questions.Sort(new AssessmentQuestion.QuestionComparer());
                }
            }
        }

        /// <summary>
        /// Writes a questions root holding one question element per question, in list order. Each
        /// carries type, desc, sort, points, limit, possible and editor attributes, with its answer
        /// elements nested inside. These attribute names must match the ones populateQuestions
        /// reads.
        /// </summary>
        protected void GenerateAssessmentXML()
        {
            if (this.Questions != null && this.Questions.Count>0)
            {
                StringBuilder sb = new StringBuilder();
                XmlWriter w = null;
                XmlWriterSettings xws = new XmlWriterSettings();
                // CheckCharacters makes the writer throw on characters not allowed in XML.
                // OmitXmlDeclaration keeps the text starting at the questions element, which
                // populateQuestions parses as a fragment.
                xws.CheckCharacters = true;
                xws.CloseOutput = true;
                xws.OmitXmlDeclaration = true;
                w = XmlWriter.Create(sb, xws);
                w.WriteStartDocument();

                w.WriteStartElement("questions");

                foreach (AssessmentQuestion q in this.Questions)
	            {
                    w.WriteStartElement("question");
                    w.WriteAttributeString("type",  q.QuestionTypeId.ToString());
                    w.WriteAttributeString("desc", q.Description);
                    w.WriteAttributeString("sort", q.SortOrder.ToString());
                    w.WriteAttributeString("points", q.Points.ToString());
                    w.WriteAttributeString("limit", q.CharacterLimit.ToString());
                    w.WriteAttributeString("possible", q.PossibleAnswers);
                    if (q.UseEditor)
                    {
                        w.WriteAttributeString("editor", "1");
                    }
                    else
                    {
                        w.WriteAttributeString("editor", "0");
                    }
                    // embed and embedTitle are written only for a non-empty Embed, and albumId and
                    // contentId only when AlbumId is positive. On load, absent attributes reach
                    // cNull.CheckNullInteger as null from GetAttribute.
                    if (!String.IsNullOrEmpty(q.Embed))
                    {
                        w.WriteAttributeString("embed", q.Embed);
                        w.WriteAttributeString("embedTitle", q.EmbedTitle);
                    }
                    if (q.AlbumId > 0)
                    {
                        w.WriteAttributeString("albumId", q.AlbumId.ToString());
                        w.WriteAttributeString("contentId", q.ContentId.ToString());
                    }
                    if (q.Answers != null)
                    {
                        foreach (AssessmentAnswer a in q.Answers)
                        {
                            w.WriteStartElement("answer");
                            w.WriteAttributeString("desc", a.Description);
                            // correct is always written as 1 or 0, the value populateQuestions
                            // compares against.
                            if (a.IsCorrect)
                            {
                                w.WriteAttributeString("correct", "1");
                            }
                            else
                            {
                                w.WriteAttributeString("correct", "0");
                            }
                            w.WriteAttributeString("sort", a.SortOrder.ToString());
                            w.WriteEndElement();
                        }
                    }
                    w.WriteEndElement();
                }

                w.WriteEndElement();
                w.WriteEndDocument();
                // Close flushes the writer, so the StringBuilder holds the full text only after
                // this call; that is why AssessmentXML is read from it afterwards.
                w.Close();
                this.AssessmentXML = sb.ToString();
            }
            else
            {
                // No questions gives an empty AssessmentXML, which populateQuestions later reads
                // back as zero questions.
                this.AssessmentXML = string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Leaves the whole check to the school's database provider; no rule is applied here.
        /// </summary>
        public static bool AssessmentCanTake(int schoolId, int assessmentId, int userId, int assignmentIndexId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).AssessmentCanTake(assessmentId, userId, assignmentIndexId);
        }
    }
}
