/*
 * Holds one assessment question: its type, text, points and display order, and for choice types
 * its answer list. It also carries a response and its grading in Response, Correct and
 * PointsEarned, along with Number and Percent counters. Assessment writes the setup fields into
 * its XML, rebuilds them from it and orders questions with the nested QuestionComparer. The nested
 * correctType enum names the grading state stored in Correct.
 */
using System.Collections.Generic;
using quateBex;
using sellaRel.nAcademics;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    public class AssessmentQuestion:BaseObj
    {
        #region members

        /// <summary>
        /// Assessment maps 1 to Essay, 2 to Fill in the Blank, 3 to Multi Choice and 4 to
        /// True/False. It builds an answer list only for ids above 2.
        /// </summary>
        private int _questionTypeId;
        private int _sortOrder;
        private float _points;
        private string _description;
        private List<AssessmentAnswer> _answers;
        private string _questionType;
        private int _characterLimit;
        /// <summary>
        /// Assessment sets this to an empty string when loading with correct answers withheld.
        /// </summary>
        private string _possibleAnswers;
        private bool _useEditor;
        private int _responseOrder;
        private string _response;
        private correctType _correct;
        private float _pointsEarned;

        #endregion

        #region properties

        [DataMember]
        [DALColumn("question_type_id")]
        public int QuestionTypeId
        {
            get { return _questionTypeId; }
            set { _questionTypeId = value; }
        }
        
        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        [DataMember]
        public float Points
        {
            get { return _points; }
            set { _points = value; }
        }

        [DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [DataMember]
        public List<AssessmentAnswer> Answers
        {
            get { return _answers; }
            set { _answers = value; }
        }

        [DataMember]
        [DALColumn("question_type")]
        public string QuestionType
        {
            get { return _questionType; }
            set { _questionType = value; }
        }

        [DataMember]
        [DALColumn("possible_answers")]
        public string PossibleAnswers
        {
            get { return _possibleAnswers; }
            set { _possibleAnswers = value; }
        }
        [DALColumn("character_limit")]
        [DataMember]
        public int CharacterLimit
        {
            get { return _characterLimit; }
            set { _characterLimit = value; }
        }
        [DALColumn("use_editor")]
        [DataMember]
        public bool UseEditor
        {
            get { return _useEditor; }
            set { _useEditor = value; }
        }
        [DALColumn("response_order")]
        [DataMember]
        public int ResponseOrder
        {
            get { return _responseOrder; }
            set { _responseOrder = value; }
        }
        [DataMember]
        public string Response
        {
            get { return _response; }
            set { _response = value; }
        }
        [DataMember]
        public correctType Correct
        {
            get { return _correct; }
            set { _correct = value; }
        }
        [DataMember]
        public float PointsEarned
        {
            get { return _pointsEarned; }
            set { _pointsEarned = value; }
        }
        [DataMember]
        public int NumberCorrect { get; set; }

        [DataMember]
        public int NumberIncorrect { get; set; }

        [DataMember]
        public int NumberPartial { get; set; }

        [DataMember]
        public int NumberAwaiting { get; set; }

        [DataMember]
        public int PercentCorrect { get; set; }
        [DataMember]
        public string Embed { get; set; }
        [DataMember]
        public string EmbedTitle { get; set; }
        /// <summary>
        /// Assessment writes albumId and contentId to the XML only when AlbumId is positive, so
        /// ContentId is not saved when AlbumId is 0 or less.
        /// </summary>
        [DataMember]
        public int AlbumId { get; set; }
        [DataMember]
        public int ContentId { get; set; }
        [DataMember]
        public string Comment { get; set; }
        /// <summary>
        /// Set by Assessment when two or more of the question's answers are marked correct in the
        /// XML, even when IsCorrect is withheld.
        /// </summary>
        [DataMember]
        public bool Checkboxes { get; set; }

        #endregion

        /// <summary>
        /// Orders questions by ascending SortOrder. For example, sort values 3, 1, 2 come out as 1,
        /// 2, 3. Equal values compare as 0, and List.Sort may then leave those questions in any
        /// relative order.
        /// </summary>
        public class QuestionComparer : IComparer<AssessmentQuestion>
        {
            /// <summary>
            /// Compare two Questions and returns results based on SortOrder
            /// </summary>
            public int Compare(AssessmentQuestion x, AssessmentQuestion y)
            {
                int xSort = x.SortOrder;
                int ySort = y.SortOrder;
                if (xSort == ySort) return 0;
                if (xSort < ySort) return -1;
                return 1;
            }
        }

        /// <summary>
        /// No explicit values are given, so INCORRECT is 0, and it is also the default value of
        /// Correct on a new question.
        /// </summary>
        public enum correctType
        {
            INCORRECT,
            CORRECT,
            PENDING,
            PARTIAL
        }
    }
}
