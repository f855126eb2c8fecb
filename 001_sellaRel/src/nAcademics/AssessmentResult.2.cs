/*
 * Holds one user's answers and scores for an assessment within an assignment, and stores them as a
 * results XML string. On create or update, a submitted result is scored first: automatically by
 * question type, or, for a teacher review, by summing the points already set. GenerateResultXML
 * then writes the responses to XML and the school's database provider saves them, after which
 * retake status and the saved time are set. Reading works the other way: AssessmentResultGet fills
 * the object from the provider, and populateResponses parses the XML, matching each response to a
 * question by sort order. AssessmentBreakdownGet runs updateQuestionResults over every stored
 * result for an assignment to tally counts and percentages per question and per answer.
 */
using quateBex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using quateBex.nDalInterfaces;
namespace sellaRel.nAcademics
{
    /// <summary>
    /// school_id and last_modify_user_id, used below, are not declared here, and their .Value is
    /// read without a check, so they must be set before saving or loading responses.
    /// </summary>
    public class AssessmentResult : BaseObj    
    {
        private int _assessmentId;
        private int _assignmentId;
        private int _userId;
        private int _assessmentResultId;
        /// <summary>
        /// AssignmentIndexId is separate from AssignmentId: scoring loads the assignment by
        /// AssignmentId, while saves, retake checks and breakdowns are keyed on AssignmentIndexId.
        /// </summary>
        private int _assignmentIndexId;
        /// <summary>
        /// Holds a responses root with one response element per question, carrying question_order,
        /// response_order and response; once submitted it also carries correct and points, and
        /// optionally a comment.
        /// </summary>
        private string _resultsXML;
        /// <summary>
        /// Question objects carrying this user's Response, Correct and PointsEarned;
        /// populateResponses rebuilds them and scoreQuestions scores them in place.
        /// </summary>
        private List<AssessmentQuestion> _responses;
        /// <summary>
        /// When true, a save scores the responses and writes correct and points into the XML; when
        /// false, only the raw responses are stored.
        /// </summary>
        private bool _submitResults;        
        private int _questionsCorrect;
        /// <summary>
        /// Set by scoreQuestions from TotalPoints over the assignment's MaxScore and truncated to
        /// an int.
        /// </summary>
        private int _percentage;
        private DateTime _submittedDate;
        private int _attemptNumber;
        /// <summary>
        /// Filled after a submitted save from Assessment.AssessmentCanTake; it is not the same as
        /// _allowRetake, which is saved in the force_retake column.
        /// </summary>
        private bool _canRetake;
        private bool _postToGradebook;
        private bool _teacherReview;

        private bool _exempt;
        private bool _incomplete;
        private bool _missing;
        private bool _late;
        private int _daysLate;
        private float _pointsEarned;
        private string _letterGrade;

        /// <summary>
        /// _resultTime is passed to the save; after a submitted save, its time of day is copied
        /// into _savedTime.
        /// </summary>
        private DateTime _resultTime;
        private TimeSpan _savedTime;

        private bool _allowRetake;

        private bool _isPreview;

        [DALColumn("assessment_results_id")]
        [DataMember]
        public int AssessmentResultId
        {
            get { return _assessmentResultId; }
            set { _assessmentResultId = value; }
        }

        [DALColumn("assignment_id")]
        [DataMember]
        public int AssignmentId
        {
            get { return _assignmentId; }
            set { _assignmentId = value; }
        }

        [DALColumn("assignment_index_id")]
        [DataMember]
        public int AssignmentIndexId
        {
            get { return _assignmentIndexId; }
            set { _assignmentIndexId = value; }
        }

        [DataMember]
        [DALColumn("assessment_id")]
        public int AssessmentId
        {
            get { return _assessmentId; }
            set { _assessmentId = value; }
        }

        [DALColumn("user_id")]
        [DataMember]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [DALColumn("assessment_results_xml")]
        [DataMember]
        public string ResultsXml
        {
            get { return _resultsXML; }
            set { _resultsXML = value; }
        }

        [DataMember]
        public List<AssessmentQuestion> Responses
        {
            get { return _responses; }
            set { _responses = value; }
        }

        [DataMember]
        public bool SubmitResults
        {
            get { return _submitResults; }
            set { _submitResults = value; }
        }

        /// <summary>
        /// Holds float.MinValue, not 0, until scoring or a fill sets it; scoreQuestions and
        /// updateTotalPoints reset it to 0 before summing.
        /// </summary>
        private float _totalPoints = float.MinValue;
        [DALColumn("results_total_points")]
        [DataMember]
        public float TotalPoints
        {
            get { return _totalPoints; }
            set { _totalPoints = value; }
        }
        
        [DataMember]
        public int QuestionsCorrect
        {
            get { return _questionsCorrect; }
            set { _questionsCorrect = value; }
        }

        [DataMember]
        public int Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }

        [DALColumn("submitted_date_server")]
        [DataMember]
        public DateTime SubmittedDate
        {
            get { return _submittedDate; }
            set { _submittedDate = value; }
        }

        [DALColumn("assessment_attempt_number")]
        [DataMember]
        public int AttemptNumber
        {
            get { return _attemptNumber; }
            set { _attemptNumber = value; }
        }

        [DataMember]
        public bool CanRetake
        {
            get { return _canRetake; }
            set { _canRetake = value; }
        }

        [DataMember]
        public bool PostToGradebook
        {
            get { return _postToGradebook; }
            set { _postToGradebook = value; }
        }

        [DataMember]
        public bool TeacherReview
        {
            get { return _teacherReview; }
            set { _teacherReview = value; }
        }

        [DataMember]
        public bool Exempt
        {
            get { return _exempt; }
            set { _exempt = value; }
        }

        [DataMember]
        public bool Incomplete
        {
            get { return _incomplete; }
            set { _incomplete = value; }
        }

        [DataMember]
        public bool Missing
        {
            get { return _missing; }
            set { _missing = value; }
        }

        [DataMember]
        public bool Late
        {
            get { return _late; }
            set { _late = value; }
        }

        [DataMember]
        [DALColumn("num_days_late")]
        public int DaysLate
        {
            get { return _daysLate; }
            set { _daysLate = value; }
        }

        [DataMember]
        [DALColumn("points_earned")]
        public float PointsEarned
        {
            get { return _pointsEarned; }
            set { _pointsEarned = value; }
        }

        [DALColumn("letter_grade")]
        [DataMember]
        public string LetterGrade
        {
            get { return _letterGrade; }
            set { _letterGrade = value; }
        }

        [DataMember]
        public DateTime ResultTime
        {
            get { return _resultTime; }
            set { _resultTime = value; }
        }

        [DALColumn("results_total_time")]
        [DataMember]
        public TimeSpan SavedTime
        {
            get { return _savedTime; }
            set { _savedTime = value; }
        }
        
        /// <summary>
        /// SavedTime in total milliseconds, exposed as a nullable double even though it is always
        /// set; for example, 1 minute 30 seconds gives 90000.
        /// </summary>
        [DataMember]
        public double? SavedMilliseconds
        {
            get { return _savedTime.TotalMilliseconds; }
        }

        /// <summary>
        /// SavedTime added to today's midnight, so 00:01:30 gives today at 12:01:30 AM; a span of a
        /// day or more rolls into a later date.
        /// </summary>
        [DataMember]
        public DateTime SavedDateTime
        {
            get { return DateTime.Today.Add(_savedTime); }
        }

        [DALColumn("force_retake")]
        [DataMember]
        public bool AllowRetake
        {
            get { return _allowRetake; }
            set { _allowRetake = value; }
        }

        [DataMember]
        public bool IsPreview
        {
            get { return _isPreview; }
            set { _isPreview = value; }
        }
        

        /// <summary>
        /// Builds ResultsXml only after any scoring, so the correct and points attributes carry the
        /// new values, then saves unless IsPreview. Returns AssessmentId, while the id the provider
        /// returns is stored in AssessmentResultId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (SubmitResults)
            {
                // A teacher-reviewed submission keeps the PointsEarned already set on each
                // response and only totals them, because automatic scoring would overwrite them.
                if (TeacherReview)
                {
                    updateTotalPoints();
                }
                else
                {
                    scoreQuestions(); //Score first and then generate the XML
                }    
                
            }       
            GenerateResultXML();

            // In preview nothing is written and AssessmentResultId keeps its value; otherwise the
            // value the provider returns replaces it.
            if (!IsPreview) { AssessmentResultId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentResultSave(AssessmentId, UserId, AssignmentIndexId, ResultsXml, AssessmentResultId, last_modify_user_id.Value, SubmitResults, PostToGradebook, TotalPoints, Exempt, Incomplete, Missing, Late, DaysLate, ResultTime, AllowRetake); }
            
            // Retake status and SavedTime are set only after a student's own submission, not after
            // a teacher review; the retake check is skipped in preview because nothing was saved.
            if (SubmitResults && !TeacherReview)
            {
                if (!IsPreview) { getRetakeStatus(); }
                // Only the time-of-day part of ResultTime is kept, so 14:05:30 on any date gives a
                // SavedTime of 14:05:30.
                SavedTime = ResultTime.TimeOfDay;  //Now that its submitted, populate the time     
            }

            return AssessmentId;
        }

        /// <summary>
        /// Same steps as CreateObject, but without the IsPreview checks: the provider save and the
        /// retake lookup always run.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (SubmitResults)
            {
                if (TeacherReview)
                {
                    updateTotalPoints();
                }
                else
                {
                    scoreQuestions(); //Score first and then generate the XML
                }

            }
            GenerateResultXML();

            AssessmentResultId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentResultSave(AssessmentId, UserId, AssignmentIndexId, ResultsXml, AssessmentResultId, last_modify_user_id.Value, SubmitResults, PostToGradebook, TotalPoints, Exempt, Incomplete, Missing, Late, DaysLate, ResultTime, AllowRetake);

            if (SubmitResults && !TeacherReview)
            {
                getRetakeStatus();
                SavedTime = ResultTime.TimeOfDay;  //Now that its submitted, populate the time 
            }
            
            return  AssessmentId;
        }

        /// <summary>
        /// Loads the stored row, then sets AssessmentId, school_id and UserId from the arguments,
        /// which populateResponses needs, before rebuilding Responses from the XML.
        /// assessmentIndexId and viewerId go only to the provider.
        /// </summary>
        public static AssessmentResult AssessmentResultGet(int schoolId, int assessmentId, int userId, int assignmentIndexId, int assessmentIndexId, bool doSort, int viewerId, bool studentViewer)
        {
            AssessmentResult tReturn = cCBO.FillType<AssessmentResult>(DbProviderFactory.GetDbProvider(schoolId).AssessmentResultGet(assessmentId, userId, assignmentIndexId, assessmentIndexId, viewerId));
            tReturn.AssessmentId = assessmentId;
            tReturn.school_id = schoolId;
            tReturn.UserId = userId;
            
            bool isFaculty = !studentViewer; 
            // A DateTime.MinValue submitted date means the result is not yet submitted, so a
            // student viewing an unsubmitted attempt loads with answers hidden.
            bool studentReview = tReturn.SubmittedDate != DateTime.MinValue && studentViewer; 

            populateResponses(tReturn, studentReview, isFaculty);
            
                // Without sorting, Responses follow the order of the response elements in the
                // stored XML.
                if (doSort){tReturn.Responses.Sort(new AssessmentQuestion.QuestionComparer());}

            return tReturn;
        }

        /// <summary>
        /// Builds class-wide statistics: it loads the assessment with answers, tallies every stored
        /// result for the assignment index into the assessment's own question objects, then turns
        /// counts into integer percentages of the number of results. The returned object carries
        /// only Responses.
        /// </summary>
        public static AssessmentResult AssessmentBreakdownGet(int schoolId, int assessmentId, int assignmentIndexId)
        {
            AssessmentResult aBreakdown = new AssessmentResult();
            Assessment assessment = Assessment.AssessmentGet(schoolId, assessmentId, true, false);
            List<AssessmentResult> results = cCBO.FillList<AssessmentResult>(DbProviderFactory.GetDbProvider(schoolId).AssessmentBreakdownGet(assignmentIndexId));
            foreach (AssessmentResult result in results) { updateQuestionResults(result, assessment); }
            foreach (AssessmentQuestion question in assessment.Questions) 
            {
                // Integer division truncates: 2 correct out of 3 results gives 200 / 3 = 66.
                if (question.NumberCorrect > 0) { question.PercentCorrect = (question.NumberCorrect * 100) / results.Count; }
                if (question.Answers != null && question.Answers.Count>0)
                {
                    foreach (AssessmentAnswer answer in question.Answers)
                    {
                        if (answer.NumberSelected > 0) { answer.PercentSelected = (answer.NumberSelected * 100) / results.Count; }
                    }
                }
                // For question type 2, each underscore in the description is widened to nine
                // underscores, so every blank shows as a longer line.
                if (question.QuestionTypeId == 2) { question.Description = question.Description.Replace("_", "_________"); } //Bulk Fill in Blank Missing Line Fix
            }
            aBreakdown.Responses = assessment.Questions; 
            return aBreakdown;
        }

        /// <summary>
        /// Passes the assignment index and the user to the provider in a single call; no objects
        /// are loaded or changed here.
        /// </summary>
        public static void AssessmentResultBulkCommit(int schoolId, int assignmentIndexId, int lastModifyUserId)
        {

            DbProviderFactory.GetDbProvider(schoolId).AssessmentResultBulkCommit(assignmentIndexId, lastModifyUserId);
        
        }


        /// <summary>
        /// Rebuilds result.Responses from ResultsXml. Each question object is taken by
        /// question_order from a freshly loaded assessment, and the stored response and order, plus
        /// correctness, points and comment once submitted, are copied onto it. A null or empty
        /// ResultsXml leaves Responses as an empty list.
        /// </summary>
        public static void populateResponses(AssessmentResult result, bool studentReview, bool isFaculty) //Get the question order and the student's response
        {
            bool showAnswers = studentReview || isFaculty; //in not student we always want to show answers

            Assessment assessment = Assessment.AssessmentGet(result.school_id.Value, result.AssessmentId, showAnswers, studentReview);
            // Faculty always see correct answers; a student reviewing a submission sees them only
            // when the assessment's ShowAnswers is set, so studentReview true with ShowAnswers
            // false gives false.
            bool showCorrectAnswers = (studentReview && assessment.ShowAnswers) ? true : isFaculty;
            result.Responses = new List<AssessmentQuestion>();
            AssessmentQuestion tQuestion;
            if (!string.IsNullOrEmpty(result.ResultsXml))
            {
                // Passing XmlNodeType.Element makes the reader parse the string as a fragment,
                // which matches the declaration-free string GenerateResultXML writes.
                XmlTextReader reader = new XmlTextReader(result.ResultsXml, XmlNodeType.Element, null);
                while (reader.Read())
                {
                    // Only response elements with attributes are used; the responses root and end
                    // tags are skipped.
                    if (reader.Name == "response" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        // If no question has that sort order, getQuestionBySort returns a new
                        // blank AssessmentQuestion, and that blank object is still added.
                        tQuestion = getQuestionBySort(Convert.ToInt32(reader.GetAttribute("question_order")),assessment.Questions);
                        result.Responses.Add(tQuestion);
                        
                        tQuestion.Response = reader.GetAttribute("response");
                        tQuestion.SortOrder = Convert.ToInt32(reader.GetAttribute("question_order"));
                        tQuestion.ResponseOrder = Convert.ToInt32(reader.GetAttribute("response_order"));
                        // Scoring attributes are read only for submitted results; before
                        // submission GenerateResultXML writes no correct or points attribute.
                        if (result.SubmittedDate != DateTime.MinValue)
                        {
                            tQuestion.Correct = (AssessmentQuestion.correctType)Convert.ToInt32(reader.GetAttribute("correct"));
                            tQuestion.PointsEarned = Convert.ToSingle(reader.GetAttribute("points"));
                            // For types 3 and 4 the response lists answer indexes, and answer i is
                            // marked Selected when i appears in it; a response of 0,2 selects the
                            // first and third answers.
                            if (tQuestion.QuestionTypeId == 3 || tQuestion.QuestionTypeId == 4)
                            {
                                int i =-1;
                                foreach (AssessmentAnswer answer in tQuestion.Answers)
                                {
                                    i++;
                                    if (responseHasIndex(tQuestion.Response, i)) { answer.Selected = true; }
                                    // When correct answers may not be shown, IsCorrect is cleared
                                    // on every answer of any question not marked CORRECT, so the
                                    // view cannot reveal the right choice.
                                    if (!showCorrectAnswers && tQuestion.Correct != AssessmentQuestion.correctType.CORRECT) { answer.IsCorrect = false; }
                                }
                            }

                            if (!showCorrectAnswers)
                            {
                                tQuestion.PossibleAnswers = ""; //Hide possible correct answers from student!
                            }

                            tQuestion.Comment = reader.GetAttribute("comment");
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Adds one result's responses to the running counts on assess.Questions, so calling it for
        /// every result of an assignment accumulates totals. It reads only the response,
        /// question_order and correct attributes.
        /// </summary>
        public static void updateQuestionResults(AssessmentResult result, Assessment assess)
        {
            if (!string.IsNullOrEmpty(result.ResultsXml))
            {
                AssessmentQuestion tQuestion;
                XmlTextReader reader = new XmlTextReader(result.ResultsXml, XmlNodeType.Element, null);                
                while (reader.Read())
                {
                    if (reader.Name == "response" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        tQuestion = getQuestionBySort(Convert.ToInt32(reader.GetAttribute("question_order")), assess.Questions);                                                
                        string response = reader.GetAttribute("response");

                        AssessmentQuestion.correctType correct = (AssessmentQuestion.correctType)Convert.ToInt32(reader.GetAttribute("correct"));
                        // Increments the counter that matches the stored correct value; a value
                        // that matches none of the four cases is not counted.
                        switch (correct)
                        {
                            case AssessmentQuestion.correctType.CORRECT:
                                tQuestion.NumberCorrect+=1;
                                break;
                            case AssessmentQuestion.correctType.INCORRECT:
                                tQuestion.NumberIncorrect+=1;
                                break;
                            case AssessmentQuestion.correctType.PARTIAL:
                                tQuestion.NumberPartial+=1;
                                break;
                            case AssessmentQuestion.correctType.PENDING:
                                tQuestion.NumberAwaiting+=1;
                                break;
                        }
                        int i;
                        AssessmentAnswer tAnswer;
                        switch (tQuestion.QuestionTypeId)
                        {
                            case 3: //Multiple Response
                            case 4: //Multiple choice
                                i = -1;
                                foreach (AssessmentAnswer answer in tQuestion.Answers)
                                {
                                    tAnswer = answer;
                                    i++;
                                    if (responseHasIndex(response, i)) { tAnswer.NumberSelected += 1; }
                                }
                                break;
                            // Fill-in-blank answers are collected from what users typed, matched
                            // ignoring case and outer spaces. " Paris" and "paris" count toward
                            // one answer whose description is the first text seen, trimmed.
                            case 2:
                                if (tQuestion.Answers == null)
                                {
                                    tQuestion.Answers = new List<AssessmentAnswer>();
                                    AssessmentAnswer answer = new AssessmentAnswer();
                                    answer.Description = response.Trim();
                                    answer.NumberSelected = 1;
                                    // The correct flag comes only from the response that created
                                    // the answer; later matching responses only raise
                                    // NumberSelected.
                                    if (correct == AssessmentQuestion.correctType.CORRECT) { answer.IsCorrect = true; }
                                    tQuestion.Answers.Add(answer);
                                }
                                else
                                {
                                    // found starts true and is set false on a match, so true after
                                    // the loop means the response is new and is added below.
                                    bool found = true;
                                    foreach (AssessmentAnswer answer in tQuestion.Answers)
                                    {
                                        tAnswer = answer;
                                        if (tAnswer.Description.ToLower() == response.Trim().ToLower())
                                        {
                                            found = false;
                                            tAnswer.NumberSelected += 1;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        AssessmentAnswer answer = new AssessmentAnswer();
                                        answer.Description = response.Trim();
                                        answer.NumberSelected = 1;
                                        if (correct == AssessmentQuestion.correctType.CORRECT) { answer.IsCorrect = true; }
                                        tQuestion.Answers.Add(answer);
                                    }
                                }
                                 
                                break;
                                
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Serializes Responses to ResultsXml in list order; with no responses, ResultsXml becomes
        /// an empty string, which later loads back as an empty Responses list.
        /// </summary>
        protected void GenerateResultXML()
        {
            //Generate the xml document from the question reponses
            if (Responses != null && Responses.Count > 0)
            {
                 StringBuilder sb = new StringBuilder();
                XmlWriter writer = null;
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;               
                // No XML declaration is written, so the stored string starts at the responses
                // element.
                settings.OmitXmlDeclaration = true;

                writer = XmlWriter.Create(sb, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("responses");
                foreach (AssessmentQuestion question in Responses)
                {
                    writer.WriteStartElement("response");
                    writer.WriteAttributeString("question_order", question.SortOrder.ToString());
                    writer.WriteAttributeString("response_order", question.ResponseOrder.ToString());
                    writer.WriteAttributeString("response", question.Response);
                    if (SubmitResults)
                    {
                        // correct is stored as the enum's integer value, which populateResponses
                        // and updateQuestionResults convert back.
                        writer.WriteAttributeString("correct", ((int)question.Correct).ToString("D"));  //Teacher's updated score overwrites initial score results here
                        writer.WriteAttributeString("points", question.PointsEarned.ToString());
                    }
                    // comment is written only when non-empty, so reading it back where it is
                    // absent gives null.
                    if (!string.IsNullOrEmpty(question.Comment))
                    { writer.WriteAttributeString("comment", question.Comment); }                           

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Closing the writer flushes its buffered output into sb before the string is
                // taken.
                writer.Close();

                ResultsXml = sb.ToString();
            }
            else
            {
                ResultsXml = string.Empty;
            } 
        }

        /// <summary>
        /// Scores each response in place against a fresh copy of the assessment, sets PointsEarned
        /// and Points on each question, and totals QuestionsCorrect, TotalPoints and Percentage.
        /// When MaxScoreInd is 1, points come from the assignment's MaxScore split evenly;
        /// otherwise they come from each question's own Points.
        /// </summary>
        protected void scoreQuestions()
        {
            if (Responses != null && Responses.Count > 0)
            {
                //Grab the assignment to lookup the maximum score possible
                Assignment2 assignment = new Assignment2();
                assignment.school_id = school_id.Value;
                assignment.AssignmentId = AssignmentId;
                assignment.Get();

                Assessment assess = Assessment.AssessmentGet(school_id.Value, AssessmentId, true, false);
                AssessmentQuestion tAssess;
                float maxPointsEach = 0;
                if (assignment.MaxScoreInd == 1) //Assignment Has Max Score
                { 
                    // With MaxScore 10 and 4 responses, each correct answer earns 2.5 points; the
                    // split is by the number of responses, not by the number of questions in the
                    // assessment.
                    maxPointsEach = (float)assignment.MaxScore / Responses.Count;
                }
                QuestionsCorrect = 0;
                TotalPoints = 0;
                PointsEarned = 0;
                AssessmentQuestion tQuestion;
                string[] possibleAnswers;
                foreach (AssessmentQuestion question in Responses)
                {
                    // Searches Responses by sort order, so with unique sort orders tQuestion is
                    // question itself; with duplicate sort orders, the first match is scored for
                    // each of them.
                    tQuestion = getQuestionBySort(question.SortOrder);
                    //Score the question
                    switch (tQuestion.QuestionTypeId)
                    {
                        // File uploads are left PENDING, which earns 0 points here.
                        case 1: //File Upload
                            tQuestion.Correct = AssessmentQuestion.correctType.PENDING;
                            break;
                        case 2: //Fill in Blank
                            tQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            tAssess = getQuestionBySort(tQuestion.SortOrder, assess.Questions);
                            // PossibleAnswers is a comma-separated list, and a response matches
                            // any entry ignoring case and outer spaces; "Paris,Lutetia" accepts "
                            // paris ".
                            if (!string.IsNullOrEmpty(tAssess.PossibleAnswers) && !string.IsNullOrEmpty(tQuestion.Response))
                            {
                                possibleAnswers = tAssess.PossibleAnswers.Split(',');
                                foreach (string possAns in possibleAnswers)
                                {
                                    if (possAns.ToLower().Trim() == tQuestion.Response.ToLower().Trim())
                                    { tQuestion.Correct = AssessmentQuestion.correctType.CORRECT; break; }
                                }
                            }
                            break;
                        case 3: //Multiple Response, we need all of the correct answers
                            // Starts as CORRECT once there is a response, and drops to INCORRECT
                            // if any chosen answer is wrong or any correct answer is left out.
                            // With correct answers 0 and 2, the response 0,2 stays CORRECT but 0
                            // alone does not.
                            tQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            if (!string.IsNullOrEmpty(tQuestion.Response))
                            {
                                tQuestion.Correct = AssessmentQuestion.correctType.CORRECT;
                                int i = -1;
                                tAssess = getQuestionBySort(tQuestion.SortOrder, assess.Questions);
                                foreach(AssessmentAnswer answer in tAssess.Answers)
                                {
                                    i++;
                                    if (responseHasIndex(tQuestion.Response, i)) 
                                    { 
                                        answer.Selected =true;
                                        if (!answer.IsCorrect) { tQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;}
                                    }
                                    else
                                    {
                                        if (answer.IsCorrect) { tQuestion.Correct = AssessmentQuestion.correctType.INCORRECT; }
                                    }
                                }
                            }
                            break;
                        case 4: //Multiple Choice
                            tQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            if (!string.IsNullOrEmpty(tQuestion.Response))
                            {
                                // The response is the single chosen answer index, so 1 marks the
                                // second answer; Selected is set on the response's own answers,
                                // while correctness is read from the assessment's answers.
                                int i = Convert.ToInt32(tQuestion.Response);
                                tQuestion.Answers[i].Selected = true;
                                tAssess = getQuestionBySort(tQuestion.SortOrder, assess.Questions);
                                if (tAssess.Answers[i].IsCorrect) { tQuestion.Correct = AssessmentQuestion.correctType.CORRECT; }
                            }
                            break;
                    }
                    if (tQuestion.Correct == AssessmentQuestion.correctType.CORRECT)
                    {
                        // A correct question earns the even share when a max score applies, and
                        // its own Points otherwise; any other state, PENDING included, earns 0.
                        if (assignment.MaxScoreInd ==1) { tQuestion.PointsEarned = maxPointsEach; } else { tQuestion.PointsEarned = tQuestion.Points; }                         
                        QuestionsCorrect += 1;
                        TotalPoints += tQuestion.PointsEarned;
                        
                    }
                    else { tQuestion.PointsEarned = 0; }

                    // Each response's Points is set to what it could earn, whether or not it was
                    // answered correctly.
                    if (assignment.MaxScoreInd == 1) { question.Points = maxPointsEach; } else { question.Points = tQuestion.Points; } 

                }

                // Percentage is TotalPoints over MaxScore, not questions correct over questions:
                // 7.5 points against a MaxScore of 10 gives 75. With no correct answers it is 0
                // and no division happens.
                if (QuestionsCorrect>0)
                {
                    Percentage = (int)(TotalPoints * 100d/assignment.MaxScore); //Base it off # of points not correct/total quetstions..using total points assigned  
                }
                else
                {
                    Percentage = 0;
                }
                
            }
        }

        /// <summary>
        /// Returns the first response with the given sort order, or a new empty AssessmentQuestion
        /// when none matches, so the result is never null.
        /// </summary>
        protected AssessmentQuestion getQuestionBySort(int sortOrder)
        {
            AssessmentQuestion tReturn = new AssessmentQuestion();
            foreach (AssessmentQuestion question in Responses)
            {
                if (question.SortOrder == sortOrder) 
                { 
                    tReturn = question;
                    break;                   
                }
            }
            return tReturn;
        }              

        /// <summary>
        /// Same lookup over any list; the blank fallback is not added to questions.
        /// </summary>
        public static AssessmentQuestion getQuestionBySort(int sortOrder, List<AssessmentQuestion> questions)
        {
            AssessmentQuestion tReturn = new AssessmentQuestion();
            foreach (AssessmentQuestion question in questions)
            {
                if (question.SortOrder == sortOrder)
                {
                    tReturn = question;
                    break;
                }
            }
            return tReturn;
        }

        /// <summary>
        /// Splits the response on runs of non-digits and compares each piece with the index as
        /// text. "0,2" and "0;2" both contain 0 and 2, "12" matches 12 but not 1 or 2, and an empty
        /// response matches nothing.
        /// </summary>
        private static bool responseHasIndex(string response, int index)
        {
            foreach (string part in Regex.Split(response, @"\D+"))
            {
                if (part == index.ToString()) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Asks Assessment.AssessmentCanTake whether this user may take the assessment again for
        /// this assignment index; school_id must already be set.
        /// </summary>
        protected void getRetakeStatus()
        {
            CanRetake = Assessment.AssessmentCanTake(school_id.Value, AssessmentId, UserId,AssignmentIndexId);
        }

        /// <summary>
        /// Used for teacher review: it sums the PointsEarned already on each response without
        /// rescoring and leaves QuestionsCorrect and Percentage unchanged. Responses must not be
        /// null here.
        /// </summary>
        protected void updateTotalPoints()
        {
            TotalPoints = 0;
            foreach (AssessmentQuestion question in Responses)
            {
               TotalPoints += question.PointsEarned;    
            }
        }

    }
}
