/*
 * Holds one trivia answer as a data object with no behavior. Most of its properties carry a
 * DALColumn name for filling from a row, and all of them are marked DataMember. Unlike the other
 * content classes here, it has no base class and no DataContract attribute.
 */
using System.Runtime.Serialization;


using quateBex;
using quateBex.nContent;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    public class TriviaItemAnswer
    {
        private int _trivia_group_id;
        [DataMember]
        [DALColumn("trivia_group_id")]
        public int TriviaGroupId
        {
            get { return _trivia_group_id; }
            set { _trivia_group_id = value; }
        }

        private int _trivia_id;
        [DataMember]
        [DALColumn("trivia_id")]
        public int TriviaId
        {
            get { return _trivia_id; }
            set { _trivia_id = value; }
        }

        private int _trivia_answer_id;
        [DataMember]
        [DALColumn("trivia_answer_id")]
        public int TriviaAnswerId
        {
            get { return _trivia_answer_id; }
            set { _trivia_answer_id = value; }
        }

        /// <summary>
        /// Has no DALColumn, so it is not filled from a column; only callers or deserialization set
        /// it.
        /// </summary>
        private int _counter_val;
        [DataMember]
        public int CounterVal
        {
            get { return _counter_val; }
            set { _counter_val = value; }
        }
        private string _answer_text;
        [DataMember]
        [DALColumn("answer_text")]
        public string AnswerText
        {
            get { return _answer_text; }
            set { _answer_text = value; }
        }

        private bool _correct_ans;
        [DataMember]
        [DALColumn("correct_ans")]
        public bool CorrectAnswer
        {
            get { return _correct_ans; }
            set { _correct_ans = value; }
        }

        private string _answer;
        [DataMember]
        [DALColumn("answer")]
        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        /// <summary>
        /// Has no DALColumn, like CounterVal, so its value comes only from callers or
        /// deserialization.
        /// </summary>
        private bool _delAnswer;
        [DataMember]
        public bool DeleteAns
        {
            get { return _delAnswer; }
            set { _delAnswer = value; }
        }

        private int _sortOrder;
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

    }
}
