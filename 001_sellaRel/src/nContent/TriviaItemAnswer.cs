/*
 * Holds one answer to a trivia question for serialization. Its group, question and answer ids,
 * text, correctness flag and sort order are tagged with their columns.
 */
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    [DataContract]
    public class TriviaItemAnswer
    {
        #region DataObject
        [DataMember]
        [quateBex.DALColumn("trivia_group_id")]
        public int TriviaGroupId { get; set; }

        [quateBex.DALColumn("trivia_id")]
        [DataMember]
        public int TriviaId { get; set; }

        [quateBex.DALColumn("trivia_answer_id")]
        [DataMember]
        public int TriviaAnswerId { get; set; }

        /// <summary>
        /// CounterVal and DeleteAns carry no DALColumn tag, so they are set only through
        /// serialization or direct assignment, not from a column.
        /// </summary>
        [DataMember]
        public int CounterVal { get; set; }

        [DataMember]
        [quateBex.DALColumn("answer_text")]
        public string AnswerText { get; set; }

        [quateBex.DALColumn("correct_ans")]
        [DataMember]
        public bool CorrectAnswer { get; set; }
               
        [quateBex.DALColumn("answer")]
        [DataMember]
        public string Answer { get; set; }

        [DataMember]
        public bool DeleteAns { get; set; }


        [DataMember]
        [quateBex.DALColumn("sort_order")]
        public int SortOrder { get; set; }
        #endregion //DataObject





    }




}
