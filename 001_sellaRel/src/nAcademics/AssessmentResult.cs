using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using quateBex;
using System.Xml;
using clEnum;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    
    /// <summary>
    /// Contains information about a student's taken assessment\assignment.
    /// </summary>
    [DataContract]
    public class AssessmentResult : BaseObj
    {
        /// <summary>
        /// Unique ID of the assessment result.
        /// </summary>
        [DataMember]
        [DALColumn("assessment_results_id")]
        public int AssessmentResultId { get; set; }

        /// <summary>
        /// Unique ID of the assignment the assessment was linked to.
        /// </summary>
        [DataMember]
        [DALColumn("assignment_id")]
        public int AssignmentId { get; set; }

        /// <summary>
        /// Unique ID of the assignment ndex the assessment was linked to.
        /// </summary>
        [DALColumn("assignment_index_id")]
        [DataMember]
        public int AssignmentIndexId { get; set; }

        /// <summary>
        /// Unique ID of the assessment.
        /// </summary>
        [DALColumn("assessment_id")]
        [DataMember]
        public int AssessmentId { get; set; }

        /// <summary>
        /// Unique ID of the user who created the assessment result.
        /// </summary>
        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// XML containing the results from the assessment.
        /// </summary>
        [DALColumn("assessment_results_xml")]
        [DataMember]
        public string ResultsXml { get; set; }

        /// <summary>
        /// List containing the responses from the assessment.
        /// </summary>
        [DataMember]
        public List<AssessmentQuestion> Responses { get; set; }

        /// <summary>
        /// Submit the results for faculty view or grading.
        /// </summary>
        [DataMember]
        public bool SubmitResults { get; set; }

        /// <summary>
        /// Number of points earned for the assessment.
        /// </summary>
        [DataMember]
        [DALColumn("results_total_points")]
        public float? TotalPoints { get; set; }

        /// <summary>
        /// Number of questions correct on the assessment.
        /// </summary>
        [DataMember]
        public int QuestionsCorrect { get; set; }

        /// <summary>
        /// Percentag of the assessment correct.
        /// </summary>
        [DataMember]
        public int Percentage { get; set; }

        /// <summary>
        /// Date the assessment result was submitted.
        /// </summary>
        [DataMember]
        [DALColumn("submitted_date_server")]
        public DateTime SubmittedDate { get; set; }

        #region Retake

        /// <summary>
        /// Attempt number of the assessment.
        /// </summary>
        [DALColumn("assessment_attempt_number")]
        [DataMember]
        public int AttemptNumber { get; set; }

        /// <summary>
        /// Whether or not the result can be retaken.
        /// </summary>
        [DataMember]
        public bool CanRetake { get; set; }

        /// <summary>
        /// Post the score to the online gradebook.
        /// </summary>
        [DataMember]
        public bool PostToGradebook { get; set; }

        /// <summary>
        /// Indicate if the results need to be reviewed by the teacher.
        /// </summary>
        [DataMember]
        public bool TeacherReview { get; set; }

        /// <summary>
        /// Indicate that the student was exempt from the result.
        /// </summary>
        [DataMember]
        public bool Exempt { get; set; }
        
        /// <summary>
        /// Indicate that the student did not finish the assessment.
        /// </summary>
        [DataMember]
        public bool Incomplete { get; set; }
        
        /// <summary>
        /// Indicate that the student did not complete the assessment.
        /// </summary>
        [DataMember]
        public bool Missing { get; set; }
        
        /// <summary>
        /// Indicate that the student submitted the assessment late.
        /// </summary>
        [DataMember]
        public bool Late { get; set; }

        /// <summary>
        /// Number of days the assessment is late.
        /// </summary>
        [DataMember]
        [DALColumn("num_days_late")]
        public int DaysLate { get; set; }

        /// <summary>
        /// Number of points earned.
        /// </summary>
        [DataMember]
        [DALColumn("points_earned")]
        public float PointsEarned { get; set; }

        /// <summary>
        /// Letter grade assigned for the result.
        /// </summary>
        [DataMember]
        [DALColumn("letter_grade")]
        public string LetterGrade { get; set; }

        /// <summary>
        /// Date the result was created or modified.
        /// </summary>
        [DataMember]
        public DateTime ResultTime { get; set; }

        /// <summary>
        /// Time the assignment was submitted or the last time it was saved.
        /// </summary>
        [DataMember]
        [DALColumn("results_total_time")]
        public TimeSpan SavedTime { get; set; }

        /// <summary>
        /// Time the assignment was submitted or the last time it was saved.
        /// </summary>
        [DataMember]
        public double? SavedMilliseconds { get { return SavedTime.TotalMilliseconds; } private set { } }

        /// <summary>
        /// Date the assignment was submitted or the last time it was saved.
        /// </summary>
        [DataMember]
        public DateTime SavedDateTime { get { return DateTime.Today.Add(SavedTime); } private set { } }
        
        /// <summary>
        /// Indicates whether or not the student will be able to retake the assessment.
        /// </summary>
        [DataMember]
        [DALColumn("force_retake")]
        public bool AllowRetake { get; set; }

        /// <summary>
        /// Whether or not the result is a preview or has been submitted to the gradebook.
        /// </summary>
        [DataMember]
        public bool IsPreview { get; set; }

        /// <summary>
        /// Pause the assignment so that students can continue it later.
        /// </summary>
        [DALColumn("paused_ind")]
        [DataMember]
        public bool SaveForLater { get; set; }
        #endregion Retake

        /// <summary>
        /// Create a new result record.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {
            // calculate results based upon faculty review
            if (SubmitResults)
            {
                if (TeacherReview)
                    updateTotalPoints();
                else
                    scoreQuestions();
            }

            // generate the results xml
            GenerateResultXML();
            if (!IsPreview) 
                AssessmentResultId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentResultSave(AssessmentId, UserId, AssignmentIndexId, ResultsXml, AssessmentResultId, last_modify_user_id.Value, SubmitResults, PostToGradebook, TotalPoints, Exempt, Incomplete, Missing, Late, DaysLate, ResultTime, AllowRetake,SaveForLater,TeacherReview);

            if (SubmitResults && !TeacherReview)
            {
                if (!IsPreview)
                    getRetakeStatus();
                SavedTime = this.ResultTime.TimeOfDay;
            }
            return AssessmentId;
        }

        /// <summary>
        /// Update the result record.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // calculate results based upon faculty review
            if (SubmitResults)
            {
                if (TeacherReview)
                    updateTotalPoints();
                else
                    scoreQuestions();
            }

            // generate the results xml
            GenerateResultXML();

            AssessmentResultId = DbProviderFactory.GetDbProvider(school_id.Value).AssessmentResultSave(AssessmentId, UserId, AssignmentIndexId, ResultsXml, AssessmentResultId, last_modify_user_id.Value, SubmitResults, PostToGradebook, TotalPoints, Exempt, Incomplete, Missing, Late, DaysLate, ResultTime, AllowRetake,SaveForLater,TeacherReview);

            if (SubmitResults && !TeacherReview)
            {
                getRetakeStatus();
                SavedTime = ResultTime.TimeOfDay;
                Responses = null;
            }

            ResultsXml = null;
            return AssessmentId;
        }

        /// <summary>
        /// Get the specified result
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="assessmentId"></param>
        /// <param name="userId"></param>
        /// <param name="assignmentIndexId"></param>
        /// <param name="assessmentIndexId"></param>
        /// <param name="doSort"></param>
        /// <param name="viewerId">The user who is viewing the results (student\faculty)</param>
        /// <returns></returns>
        public static AssessmentResult AssessmentResultGet(int schoolId, int assessmentId, int userId, int assignmentIndexId,
            int assessmentIndexId, bool doSort, int viewerId, bool studentViewer)
        {
            var result = cCBO.FillType<AssessmentResult>(
                DbProviderFactory.GetDbProvider(schoolId).AssessmentResultGet(assessmentId, userId, assignmentIndexId,
                                                                              assessmentIndexId, viewerId));
            if (result != null)
            {
                result.AssessmentId = assessmentId;
                result.school_id = schoolId;
                result.UserId = userId;
                var studentReview = result.SubmittedDate != DateTime.MinValue && studentViewer;
                populateResponses(result, studentReview, !studentViewer);

                if (doSort)
                {
                    result.Responses.Sort(new AssessmentQuestion.QuestionComparer());
                }
            }

            return result;
        }

        /// <summary>
        /// Show breakdown of question results.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="assessmentId"></param>
        /// <param name="assignmentIndexId"></param>
        /// <returns></returns>
        public static AssessmentResult AssessmentBreakdownGet(int schoolId, int assessmentId, int assignmentIndexId)
        {
            AssessmentResult result = new AssessmentResult();
            // get answer key
            Assessment answerKey = Assessment.AssessmentGet(schoolId, assessmentId, true, false);

            List<AssessmentResult> results = cCBO.FillList<AssessmentResult>
                (DbProviderFactory.GetDbProvider(schoolId).AssessmentBreakdownGet(assignmentIndexId));
            // get counts for each question
            foreach (AssessmentResult aResult in results)
            {
                updateQuestionResults(aResult, answerKey);
            }

            // sort then format
            foreach (AssessmentQuestion question in answerKey.Questions)
            {
                
                if (question.NumberCorrect > 0)
                    question.PercentCorrect = (question.NumberCorrect * 100) / results.Count;
                if (question.Answers != null && question.Answers.Count > 0)
                {
                    foreach (AssessmentAnswer answer in question.Answers)
                    {
                        if (answer.NumberSelected > 0)
                            answer.PercentSelected = (answer.NumberSelected * 100) / results.Count;
                    }
                }
                // clean up fill in the blank descriptions.
                if (question.QuestionTypeId == (int) clEnum.QuestionTypes.FILL_IN_THE_BLANK)
                {
                    question.Description = question.Description.Replace("_", "_________");
                }
            }

            result.Responses = answerKey.Questions;
            
            return result;
        }

        /// <summary>
        /// Submit all Assessment results that were awaiting review.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="assignmentIndexId"></param>
        /// <param name="lastModifyUserId"></param>
        public static void AssessmentResultBulkCommit(int schoolId, int assignmentIndexId, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AssessmentResultBulkCommit(assignmentIndexId, lastModifyUserId);
        }

        /// <summary>
        /// Populate the responses from result xml.
        /// </summary>
        /// <param name="result">Result object that contains xml data.</param>
        /// <param name="studentReview">Indicates that the student received a review of the assessment.</param>
        public static void populateResponses(AssessmentResult result, bool studentReview, bool isFaculty)
        {
            var populateAnswerKey = studentReview || isFaculty; // populate the answer key if the student received a review.
            var answerKey = Assessment.AssessmentGet(result.school_id.Value, result.AssessmentId, populateAnswerKey, studentReview);
            bool showAnswerKey = studentReview && answerKey.ShowAnswers || isFaculty;
            result.Responses = new List<AssessmentQuestion>();

            if (!String.IsNullOrEmpty(result.ResultsXml))
            {                
                using (XmlTextReader reader = new XmlTextReader(result.ResultsXml, XmlNodeType.Element, null))
                {
                    reader.XmlResolver = null;
                    var aQuestion = new AssessmentQuestion();
                    while (reader.Read())
                    {
                        if (reader.Name == "response" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                        {
                            aQuestion = getQuestionBySort(Convert.ToInt32(reader.GetAttribute("question_order")), answerKey.Questions);
                            result.Responses.Add(aQuestion);
                            aQuestion.Response = reader.GetAttribute("response");
                            aQuestion.SortOrder = Convert.ToInt32(reader.GetAttribute("question_order"));
                            aQuestion.ResponseOrder = Convert.ToInt32(reader.GetAttribute("response_order"));
                            if (result.SubmittedDate != DateTime.MinValue)
                            {
                                aQuestion.Correct = (AssessmentQuestion.correctType) Convert.ToInt32(reader.GetAttribute("correct"));
                                aQuestion.PointsEarned = Convert.ToSingle(reader.GetAttribute("points"));
                                if (aQuestion.QuestionTypeId == (int)QuestionTypes.MULTIPLE_CHOICE_MULTIPLE || aQuestion.QuestionTypeId == (int)QuestionTypes.MULTIPLE_CHOICE_SINGLE)
                                {
                                    int i = -1;
                                    foreach (AssessmentAnswer answer in aQuestion.Answers)
                                    {
                                        i++;
                                        if (responseHasIndex(aQuestion.Response, i))
                                            answer.Selected = true;

                                        if (!showAnswerKey && aQuestion.Correct != AssessmentQuestion.correctType.CORRECT)
                                            answer.IsCorrect = false; // wipe detailed results for a preview to prevent used from inspecting single question.
                                    }
                                }

                                if (!showAnswerKey)
                                    aQuestion.PossibleAnswers = "";
                                aQuestion.Comment = reader.GetAttribute("comment");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get count of response and possible answers.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="assess"></param>
        public static void updateQuestionResults(AssessmentResult result, Assessment assess)
        {
            if (!String.IsNullOrEmpty(result.ResultsXml))
            {
                using (XmlTextReader reader = new XmlTextReader(result.ResultsXml, XmlNodeType.Element, null))
                {
                    reader.XmlResolver = null;
                    AssessmentQuestion aQuestion = new AssessmentQuestion();
                    while (reader.Read())
                    {
                        if (reader.Name == "response" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                        {
                            aQuestion = getQuestionBySort(Convert.ToInt32(reader.GetAttribute("question_order")), assess.Questions);
                            string responseText = reader.GetAttribute("response");

                            AssessmentQuestion.correctType ct = 
                                (AssessmentQuestion.correctType) Convert.ToInt32(reader.GetAttribute("correct"));
                            switch (ct)
                            {
                                case AssessmentQuestion.correctType.CORRECT:
                                    aQuestion.NumberCorrect++;
                                    break;
                                case AssessmentQuestion.correctType.INCORRECT:
                                    aQuestion.NumberIncorrect++;
                                    break;
                                case AssessmentQuestion.correctType.PARTIAL:
                                    aQuestion.NumberPartial++;
                                    break;
                                case AssessmentQuestion.correctType.PENDING:
                                    aQuestion.NumberAwaiting++;
                                    break;
                            }

                            switch((QuestionTypes) aQuestion.QuestionTypeId)
                            {
                                case QuestionTypes.MULTIPLE_CHOICE_MULTIPLE:
                                case QuestionTypes.MULTIPLE_CHOICE_SINGLE:
                                    int i = -1;
                                    foreach (AssessmentAnswer answer in aQuestion.Answers)
                                    {
                                        i++;
                                        if (responseHasIndex(responseText, i))
                                            answer.NumberSelected++;
                                    }
                                    break;
                                case QuestionTypes.FILL_IN_THE_BLANK:
                                    if (aQuestion.Answers == null)
                                    {
                                        aQuestion.Answers = new List<AssessmentAnswer>();
                                        AssessmentAnswer aAnswer = new AssessmentAnswer();
                                        aAnswer.Description = responseText.Trim();
                                        aAnswer.NumberSelected = 1;
                                        if (ct == AssessmentQuestion.correctType.CORRECT)
                                        {
                                            aAnswer.IsCorrect = true;
                                        }
                                        aQuestion.Answers.Add(aAnswer);
                                    }
                                    else
                                    {
                                        bool addAnswer = true;
                                        // check for duplicate answers
                                        foreach (AssessmentAnswer answerC in aQuestion.Answers)
                                        {
                                            
                                            if (answerC.Description.ToLower() == responseText.Trim().ToLower())
                                            {
                                                addAnswer = false;
                                                answerC.NumberSelected++;
                                                break;
                                            }
                                        }
                                        if (addAnswer)
                                        {
                                            AssessmentAnswer aAnswer = new AssessmentAnswer();
                                            aAnswer.Description = responseText.Trim();
                                            aAnswer.NumberSelected = 1;
                                            if (ct == AssessmentQuestion.correctType.CORRECT)
                                            {
                                                aAnswer.IsCorrect = true;
                                            }
                                            aQuestion.Answers.Add(aAnswer);
                                        }
                                    }
                                    break;
                            }
                            
                         }

                        
                    }
                }
            }

        }

        /// <summary>
        /// Generate xml of resutls.
        /// </summary>
        public void GenerateResultXML()
        {
            if (Responses != null && Responses.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings
                {CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true};
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    // <responses>
                    writer.WriteStartElement("responses");
                    foreach (AssessmentQuestion question in Responses)
                    {
                        // <response>
                        writer.WriteStartElement("response");
                        writer.WriteAttributeString("question_order", question.SortOrder.ToString());
                        writer.WriteAttributeString("response_order", question.ResponseOrder.ToString());
                        writer.WriteAttributeString("response", question.Response);
                        if (SubmitResults)
                        {
                            writer.WriteAttributeString("correct", ((int) question.Correct).ToString("D"));
                            writer.WriteAttributeString("points", question.PointsEarned.ToString());
                        }
                        if (!string.IsNullOrEmpty(question.Comment))
                            writer.WriteAttributeString("comment", question.Comment);
                        writer.WriteEndElement(); // </response>
                    }
                    writer.WriteEndElement(); // </responses>
                    writer.WriteEndDocument();
                    writer.Close();
                }
                ResultsXml = sb.ToString();
            }
            else
                ResultsXml = string.Empty;
        }

        /// <summary>
        /// Scroe the responses based upon the soring rule of the assignment.
        /// </summary>
        protected void scoreQuestions()
        {
            // get the assignment
            if (Responses != null && Responses.Count > 0)
            {
                Assignment2 assign = new Assignment2();
                assign.school_id = (int)school_id;
                assign.AssignmentId = AssignmentId;
                assign.Get();
                Assessment answerKey = Assessment.AssessmentGet((int)school_id, AssessmentId, true, false);
                float pointsPerQuestion = 0;
                if (assign.MaxScoreInd == (int) Assignment2.maxScoreIndType.INDICATOR_USE_MAX_SCORE)
                    pointsPerQuestion = (assign.MaxScore / (float)Responses.Count);

                QuestionsCorrect = 0;
                TotalPoints = 0;
                PointsEarned = 0;
                foreach (AssessmentQuestion question in Responses)
                {
                    AssessmentQuestion oQuestion = getQuestionBySort(question.SortOrder);
                    switch ((QuestionTypes) oQuestion.QuestionTypeId)
                    {
                        case QuestionTypes.ESSAY:
                            oQuestion.Correct = AssessmentQuestion.correctType.PENDING;
                            break;
                        case QuestionTypes.FILL_IN_THE_BLANK:
                            oQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            AssessmentQuestion item = getQuestionBySort(oQuestion.SortOrder, answerKey.Questions);
                            if (!string.IsNullOrEmpty(item.PossibleAnswers) && !string.IsNullOrEmpty(oQuestion.Response))
                            {
                                string[] possibleAnswers = item.PossibleAnswers.Split(',');
                                foreach (string answer in possibleAnswers)
                                {
                                    if (answer.ToLower().Trim() == oQuestion.Response.ToLower().Trim())
                                    {
                                        oQuestion.Correct = AssessmentQuestion.correctType.CORRECT;
                                        break;
                                    }
                                }
                            }
                            break;
                        case QuestionTypes.MULTIPLE_CHOICE_MULTIPLE:
                            oQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            if (!string.IsNullOrEmpty(oQuestion.Response))
                            {
                                oQuestion.Correct = AssessmentQuestion.correctType.CORRECT;
                                int i = -1;
                                item = getQuestionBySort(oQuestion.SortOrder, answerKey.Questions);
                                foreach (AssessmentAnswer answer in item.Answers)
                                {
                                    i++;
                                    if (responseHasIndex(oQuestion.Response, i))
                                    {
                                        answer.Selected = true;
                                        if (!answer.IsCorrect)
                                            oQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                                    }
                                    else
                                    {
                                        if (answer.IsCorrect)
                                            //wrong - answer was not selected but should have been
                                            oQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                                    }
                                }
                            }
                            break;
                        case QuestionTypes.MULTIPLE_CHOICE_SINGLE:
                            oQuestion.Correct = AssessmentQuestion.correctType.INCORRECT;
                            if (!string.IsNullOrEmpty(oQuestion.Response))
                            {
                                int idx = Convert.ToInt32(oQuestion.Response);
                                oQuestion.Answers[idx].Selected = true;
                                item = getQuestionBySort(oQuestion.SortOrder, answerKey.Questions);
                                if (item.Answers[idx].IsCorrect)
                                    oQuestion.Correct = AssessmentQuestion.correctType.CORRECT;
                            }
                            break;
                    }

                    if (oQuestion.Correct == AssessmentQuestion.correctType.CORRECT)
                    {
                        if (assign.MaxScoreInd == (int) Assignment2.maxScoreIndType.INDICATOR_USE_MAX_SCORE)
                            oQuestion.PointsEarned = pointsPerQuestion;
                        else
                            oQuestion.PointsEarned = oQuestion.Points;
                        QuestionsCorrect += 1;
                        TotalPoints += oQuestion.PointsEarned;
                    }
                    else
                        oQuestion.PointsEarned = 0;

                    if (assign.MaxScoreInd == (int)Assignment2.maxScoreIndType.INDICATOR_USE_MAX_SCORE)
                        question.Points = pointsPerQuestion;
                    else
                        question.Points = oQuestion.Points;
                }

                // calculate the percentage
                if (QuestionsCorrect > 0)
                    Percentage = (int)(TotalPoints.Value * 100d / assign.MaxScore);
                else
                    Percentage = 0;
            }
        }

        /// <summary>
        /// Get a question based on the sort order.
        /// </summary>
        /// <param name="sortOrder"></param>
        /// <returns></returns>
        protected AssessmentQuestion getQuestionBySort(int sortOrder)
        {
            AssessmentQuestion returnQuestion = new AssessmentQuestion();
            foreach (AssessmentQuestion question in Responses)
            {
                if (question.SortOrder == sortOrder)
                {
                    returnQuestion = question;
                    break;
                }
            }
            return returnQuestion;
        }

        /// <summary>
        /// Get a question based on the sort order.
        /// </summary>
        /// <param name="sortOrder"></param>
        /// <param name="questions">List of questions to search through.</param>
        /// <returns></returns>
        public static AssessmentQuestion getQuestionBySort(int sortOrder, List<AssessmentQuestion> questions)
        {
            AssessmentQuestion returnQuestion = new AssessmentQuestion();
            foreach (AssessmentQuestion question in questions)
            {
                if (question.SortOrder == sortOrder)
                {
                    returnQuestion = question;
                    break;
                }
            }
            return returnQuestion;
        }

        /// <summary>
        /// Determine whether the response lists the given answer index.
        /// </summary>
        private static bool responseHasIndex(string response, int index)
        {
            return response.Split(response.Where(c => !char.IsDigit(c)).Distinct().ToArray()).Contains(index.ToString());
        }

        /// <summary>
        /// Determine if the assessment can be retaken by the student.
        /// </summary>
        protected void getRetakeStatus()
        {
                CanRetake = Assessment.AssessmentCanTake((int)school_id, AssessmentId, UserId, AssignmentIndexId);
        }

        protected void updateTotalPoints()
        {
            TotalPoints = 0;
            foreach (var response in Responses)
            {
                TotalPoints += response.PointsEarned;
            }
        }

        public static void PauseAssessments(int schoolId, int lastModifyUser, string resultIds, int assignmentIndexId)
        {
            DbProviderFactory.GetDbProvider(schoolId).PauseAssessments(GetAssessmentResultXml(resultIds), assignmentIndexId, lastModifyUser);            
        }

        public static string GetAssessmentResultXml(string resultIds)
        {
            string returnXml = string.Empty;
            if (!String.IsNullOrEmpty(resultIds))
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings
                {CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true};
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("results"); // <results>
                    foreach (var id in resultIds.Split(','))
                    {
                        writer.WriteStartElement("result"); // <result>
                        writer.WriteAttributeString("id", id);
                        writer.WriteEndElement(); // </result>
                    }
                    writer.WriteEndElement(); // </results>
                    writer.WriteEndDocument();
                    writer.Close();
                }
                returnXml = sb.ToString();
            }
            return returnXml;
        }
    }
}
