/*
 * Stores each quiz's questions and answer options as one XML string on an Assessment row and
 * rebuilds them as objects when the quiz is loaded. On create or update, GenerateAssessmentXML
 * first turns Questions into AssessmentXML, and then the database provider saves the whole object.
 * On load, the provider row fills an Assessment, populateQuestions parses the XML back into
 * AssessmentQuestion and AssessmentAnswer lists, and the raw XML is then dropped. Parsing can
 * blank correct answers, and questions are ordered by SortOrder through QuestionComparer. The
 * check for whether a student may take a quiz is passed straight to the provider.
 */
using System;
using System.Collections.Generic;
using quateBex;
using System.Xml;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;
using System.Text;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Quiz-level settings map to columns through DALColumn, while the question set travels only
    /// inside AssessmentXML.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class Assessment : BaseObj, IAssessment
    {
        #region properties

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("assignment_id")]
        public int AssignmentId
        {
            get;
            set;
        }



        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("assessment_id")]
        public int AssessmentId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("assessment_description")]
        public string AssessmentDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the serialized form of Questions. It is rebuilt before every save and set to null
        /// after AssessmentGet has parsed it, and it is not a data contract member.
        /// </summary>
        [DALColumn("assessment_xml")]
        [WebApiNotExposed]
        [DBNotExposed]
        public string AssessmentXML
        {
            get;
            set;
        }

        /// <summary>
        /// Has no DALColumn, so it gets its content only from populateQuestions parsing
        /// AssessmentXML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<AssessmentQuestion> Questions
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("show_time")]
        public bool ShowTime
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("show_score")]
        public bool ShowScore
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("show_try_again")]
        public bool ShowTryAgain
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("reveal_answer")]
        public bool ShowAnswers
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("show_report")]
        public bool ShowOnComplete
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("restrict_results")]
        public bool RestrictResults
        {
            get;
            set;
        } 

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("score_only")]
        public bool ScoreOnly
        {
            get;
            set;
        } 


        /// <summary>
        /// Read from its own column; GenerateAssessmentXML does not change it when Questions
        /// changes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("question_count")]
        public int QuestionCount
        {
            get;
            set;
        }


        #endregion

        /// <summary>
        /// The XML must be generated before AssessmentSave so the provider receives the current
        /// questions; the id the provider returns becomes AssessmentId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            GenerateAssessmentXML();
            AssessmentId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentSave(this);            
            return AssessmentId;
        }

        /// <summary>
        /// Saves through the same AssessmentSave call as creation. The in-memory sort runs after
        /// the XML was generated, so the stored XML keeps the list order from before sorting, and
        /// the order is fixed again by the sort in populateQuestions on the next load.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            GenerateAssessmentXML();
            AssessmentId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentSave(this);
            if(Questions != null && Questions.Count > 0)
                Questions.Sort(new AssessmentQuestion.QuestionComparer());
            return AssessmentId;
        }

        /// <summary>
        /// Fills an Assessment from the provider's result for this id, user and assignment index,
        /// then builds Questions from the stored XML. The includeCorrectAnswers flag decides
        /// whether PossibleAnswers and each IsCorrect keep their stored values.
        /// </summary>
        public static Assessment AssessmentGet(int schoolId, int assessmentId, bool includeCorrectAnswers, bool studentPreview, int? userId, int? assignmentIndexId)
        {
            
            Assessment assessment = cCBO.FillType<Assessment>(DbProviderFactory.GetDbProvider(schoolId).AssessmentGet(assessmentId,userId, assignmentIndexId));

            if (assessment == null)
                return null;

            populateQuestions(assessment,includeCorrectAnswers);

            // The raw XML still holds every correct and possible attribute whatever
            // includeCorrectAnswers was, so it is cleared before the object is returned.
            assessment.AssessmentXML = null;
            return assessment;
        }

        /// <summary>
        /// Always replaces Questions with a new list, so a null or empty XML string gives an empty
        /// list, never null. The reader streams through the XML, and each answer element is
        /// attached to the most recent question element read before it.
        /// </summary>
        public static void populateQuestions(Assessment assessment, bool includeCorrectAnswers)
        {
            assessment.Questions = new List<AssessmentQuestion>();

            if (!string.IsNullOrEmpty((string)assessment.AssessmentXML))
            {
                // q is the question currently being filled, and later answer elements are added to
                // its Answers list.
                AssessmentQuestion q = new AssessmentQuestion();
                AssessmentAnswer a;

                // Parsed as an element fragment, which matches the writer's output because that
                // output has no XML declaration.
                XmlTextReader reader = new XmlTextReader((string)assessment.AssessmentXML, XmlNodeType.Element, null);

                try{
                    // Counts the answers marked correct in the current question and is reset at
                    // each new question.
                    int cnt = 0;

                    while (reader.Read()) {
                        if (reader.Name == "question" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0){
                            cnt = 0;

                            q = new AssessmentQuestion();
                            q.Checkboxes = false;
                            assessment.Questions.Add(q);

                            // Convert.ToInt32 and Convert.ToSingle turn a missing attribute (null)
                            // into 0 but throw FormatException on non-numeric text. Points is read
                            // with current-culture parsing, matching the current-culture ToString
                            // used when writing.
                            q.QuestionTypeId = Convert.ToInt32(reader.GetAttribute("type"));
                            q.Description = reader.GetAttribute("desc");
                            q.SortOrder = Convert.ToInt32(reader.GetAttribute("sort"));
                            q.Points = Convert.ToSingle(reader.GetAttribute("points"));
                            q.CharacterLimit = Convert.ToInt32(reader.GetAttribute("limit"));

                            // When answers are hidden, PossibleAnswers becomes an empty string
                            // rather than null.
                            if (includeCorrectAnswers){
                                q.PossibleAnswers = reader.GetAttribute("possible");
                            }else{
                                q.PossibleAnswers ="";
                            }

                            //for scripts with old format
                            q.UseEditor = reader.GetAttribute("editor") == "1";

                            q.Embed = reader.GetAttribute("embed");
                            q.EmbedTitle = reader.GetAttribute("embedTitle");

                            q.AlbumId = cNull.CheckNullInteger(reader.GetAttribute("albumId"));
                            q.ContentId = cNull.CheckNullInteger(reader.GetAttribute("contentId"));


                            // Ids 1 to 4 get a display name, and any other id leaves QuestionType
                            // unset.
                            switch (q.QuestionTypeId)
                            {
                                case 1:
                                    q.QuestionType = "Essay";
                                    break;
                                case 2:
                                    q.QuestionType = "Fill in the Blank";
                                    break;
                                case 3:
                                    q.QuestionType = "Multi Choice";
                                    break;
                                case 4:
                                    q.QuestionType = "True/False";
                                    break;
                            }

                            // Only ids above 2 (multiple choice, true/false) get an Answers list,
                            // so essay and fill-in-the-blank questions keep Answers null and are
                            // expected to carry no answer elements.
                            if (q.QuestionTypeId > 2){
                                q.Answers = new List<AssessmentAnswer>();
                            }
                        }

                        // Answer elements are attached to q, the last question element read before
                        // them, when q has an Answers list; otherwise they are skipped.
                        if (reader.Name == "answer" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0 && q.Answers != null){
                            a = new AssessmentAnswer();
                            a.Description = reader.GetAttribute("desc");
                            a.SortOrder = Convert.ToInt32(reader.GetAttribute("sort"));

                            // When answers are hidden, every option reports IsCorrect false, so a
                            // client cannot tell the right choice.
                            if(includeCorrectAnswers){
                                a.IsCorrect = reader.GetAttribute("correct") == "1";
                            }else{
                                a.IsCorrect = false;
                            }

                            q.Answers.Add(a);

                            // Reads the raw attribute regardless of includeCorrectAnswers, so
                            // students still see checkboxes on a question with several correct
                            // options. For example, options marked 1, 0, 1 bring cnt to 1 and then
                            // 2, and the second correct one sets Checkboxes.
                            if(reader.GetAttribute("correct") == "1"){
                                cnt++;

                                if(cnt > 1){
                                    q.Checkboxes = true;
                                }
                            }

                        }
                    }
                    
                    // Sorting happens once after all questions are read. List.Sort is not stable,
                    // so questions sharing a SortOrder may come out in any order.
                    assessment.Questions.Sort(new AssessmentQuestion.QuestionComparer());


                }finally{
                    // Closes the reader even when a conversion above throws.
                    if (reader != null)
                        reader.Close();
                }
            
            }
        }



        /// <summary>
        /// Writes a questions root holding one question element per question, each with its answer
        /// children. A null or empty Questions list gives an empty string, which populateQuestions
        /// reads back as no questions.
        /// </summary>
        public void GenerateAssessmentXML()
        {
            if (Questions != null && Questions.Count > 0)
            {

                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Makes the writer throw ArgumentException when a description or embed contains
                // characters that XML does not allow.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // Keeps the output a bare element fragment, which is the form the fragment-mode
                // reader in populateQuestions expects.
                settings.OmitXmlDeclaration = true;
                
                
                XmlWriter xWriter = XmlWriter.Create(sb, settings);

                try
                {
                    xWriter.WriteStartDocument();
                    xWriter.WriteStartElement("questions");

                    foreach(AssessmentQuestion que in Questions)
                    {
                        xWriter.WriteStartElement("question");
                        xWriter.WriteAttributeString("type", que.QuestionTypeId.ToString());
                        // A null Description is written as an empty attribute, so it comes back as
                        // an empty string, not null.
                        xWriter.WriteAttributeString("desc", que.Description);
                        xWriter.WriteAttributeString("sort", que.SortOrder.ToString());
                        xWriter.WriteAttributeString("points", que.Points.ToString());
                        xWriter.WriteAttributeString("limit", que.CharacterLimit.ToString());
                        // PossibleAnswers is always written, so saving an assessment that was
                        // loaded with answers hidden stores the empty string it was given.
                        xWriter.WriteAttributeString("possible", que.PossibleAnswers);

                        //for scripts with old format
                        if (que.UseEditor)
                        {
                            xWriter.WriteAttributeString("editor", "1");
                        }
                        else
                        {
                            xWriter.WriteAttributeString("editor", "0");
                        }


                        // The embed pair is written only when Embed has text, and on load the
                        // missing attributes give null for both.
                        if (!string.IsNullOrEmpty(que.Embed))
                        {
                            xWriter.WriteAttributeString("embed", que.Embed);
                            xWriter.WriteAttributeString("embedTitle", que.EmbedTitle);
                        }

                        // Album and content ids are written together, and only when AlbumId is
                        // positive; ContentId is dropped whenever AlbumId is 0 or less.
                        if(que.AlbumId >0){
                            xWriter.WriteAttributeString("albumId", que.AlbumId.ToString());
                            xWriter.WriteAttributeString("contentId", que.ContentId.ToString());
                        }

                        if (que.Answers != null)
                        {
                            foreach (AssessmentAnswer ans in que.Answers)
                            {
                                xWriter.WriteStartElement("answer");
                                xWriter.WriteAttributeString("desc", ans.Description);

                                // Stored as 1 or 0, which the reader compares against "1" both for
                                // IsCorrect and for the checkbox count.
                                if (ans.IsCorrect)
                                {
                                    xWriter.WriteAttributeString("correct", "1");
                                }
                                else
                                {
                                    xWriter.WriteAttributeString("correct", "0");
                                }

                                xWriter.WriteAttributeString("sort", ans.SortOrder.ToString());

                                xWriter.WriteEndElement();


                            }
                        }
                        xWriter.WriteEndElement(); 




                    }
                    xWriter.WriteEndElement(); 

                    xWriter.WriteEndDocument();
                    // Closing flushes everything into sb, which has to happen before
                    // sb.ToString(). The finally block closes the writer again in case an
                    // exception stopped it earlier.
                    xWriter.Close();

                }
                finally
                {
                    if(xWriter != null)
                        xWriter.Close();
                }

                // Assigned only after writing finishes, so an exception while writing leaves the
                // previous AssessmentXML in place.
                AssessmentXML = sb.ToString();
            }
            else
            {
                AssessmentXML = string.Empty;
            }
        }

        /// <summary>
        /// Returns whatever the provider decides for this assessment, user and assignment index,
        /// and does no checking of its own.
        /// </summary>
        public static bool AssessmentCanTake(int schoolId, int assessmentId, int userId, int assignmentIndexId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).AssessmentCanTake(assessmentId,userId,assignmentIndexId);
        }


       


        // Members that only Assessment.2.cs had (that copy stays out of the build).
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
    }

    /// <summary>
    /// Holds one question's definition, read from or written to the XML. It also has result fields
    /// (Response, Correct, PointsEarned and the counters) that nothing in this file sets.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class AssessmentQuestion : BaseObj
    {
        #region properties
        /// <summary>
        /// Grading states a question result can hold, with numeric values fixed from 0 to 3.
        /// </summary>
        public enum correctType : int
        {
            INCORRECT = 0,
            CORRECT = 1,
            PENDING = 2,
            PARTIAL = 3
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("question_type_id")]
        public int QuestionTypeId
        {
            get;
            set;
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get;
            set;
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        public float Points
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<AssessmentAnswer> Answers
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from QuestionTypeId during parsing and never written to the XML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("question_type")]
        public string QuestionType{
            get;
            set;
        }

        /// <summary>
        /// Stored as the possible attribute and replaced by an empty string when correct answers
        /// are hidden.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("possible_answers")]
        public string PossibleAnswers
        {   
            get;
            set;
        }

        /// <summary>
        /// Stored as the limit attribute, and a missing attribute reads back as 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("character_limit")]
        public int CharacterLimit{
            get;
            set;
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("use_editor")]
        public bool UseEditor
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("response_order")]
        public int ResponseOrder
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Response
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public correctType Correct
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public float PointsEarned
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberCorrect
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberIncorrect
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberPartial
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberAwaiting
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PercentCorrect
        {
            get;
            set;
        }

        #region embeds to document

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Embed
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmbedTitle
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AlbumId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ContentId
        {
            get;
            set;
        }
        #endregion

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by populateQuestions when more than one option is marked correct, and never
        /// written to the XML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Checkboxes
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Orders questions by ascending SortOrder. For example, sorts 3 and 1 give Compare(3, 1) =
        /// 1, so 1 comes first. It compares values instead of subtracting them, so extreme int
        /// values cannot overflow.
        /// </summary>
        public class QuestionComparer : IComparer<AssessmentQuestion>
        {
            public int Compare(AssessmentQuestion x, AssessmentQuestion y)
            {
                int xSort = x.SortOrder;
                int ySort = y.SortOrder;

                if (xSort == ySort)
                    return 0; 
                else if (xSort < ySort)
                    return -1; 
                else
                    return 1;             
           }
        }

    }

  

    /// <summary>
    /// One answer option. Only its description, correct flag and sort order are kept in the XML,
    /// and the selection fields are not.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class AssessmentAnswer :BaseObj
    {
        
        /// <summary>
        /// Backing fields for the explicit properties below, which only pass values through without
        /// any checks.
        /// </summary>
        private int _sortOrder;
        private bool _isCorrect;
        private string _description;
        private bool _selected;

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("is_correct")]
        public bool IsCorrect
        {
            get
            {
                return _isCorrect;
            }
            set
            {
                _isCorrect = value;
            }
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Not part of the XML, so a student's selection is kept only on the object.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Selected // selected by student
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        /// <summary>
        /// Neither this count nor PercentSelected is set anywhere in this file.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberSelected
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PercentSelected
        {
            get;
            set;
        }
    }
}
