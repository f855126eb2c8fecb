/*
 * Loads polls with their answers and vote percentages, and saves a user's response to a poll.
 * PollItemsGet reads polls from the first table of one DataSet and answer rows from the second. It
 * joins them by poll id and builds the PollItemAnswer objects by hand. PollResponseSave passes a
 * single answer choice to the poll provider and returns the provider's id.
 */
using System;
using System.Collections.Generic;

using quateBex;
using sellaRel;
using sellaRel.nCommon;
using System.Data;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using clEnum;

namespace sellaRel.nContent
{
    public class PollItem : BaseObj, quateBex.nBusObjInterfaces.nContent.IPollItem
    {
        /// <summary>
        /// Stays null for a poll that has no matching answer rows. It is only assigned when at
        /// least one answer row was found.
        /// </summary>
        public List<PollItemAnswer> answers;
        private int _pollId;
        [DALColumn("id")]
        [DataMember]
        public int PollId
        {
            get { return _pollId; }
            set { _pollId = value; }
        }

        private string _question;
        [DALColumn("question")]
        [DataMember]
        public string Question
        {
            get { return _question; }
            set { _question = value; }
        }

        private DateTime _publishDate;
        [DataMember]
        [DALColumn("publish_date")]
        public DateTime PublishDate
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        private DateTime _expireDate;
        [DALColumn("expire_date")]
        [DataMember]
        public DateTime ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        private string _answerMax;
        [DataMember]
        [DALColumn("answer_max")]
        public string AnswerMax
        {
            get { return _answerMax; }
            set { _answerMax = value; }
        }

        private int _answerNumber;
        [DALColumn("answer_number")]
        [DataMember]
        public int AnswerNumber
        {
            get { return _answerNumber; }
            set { _answerNumber = value; }
        }

        private bool _submitted;
        /// <summary>
        /// Has no DALColumn, so it is not filled from a poll row; only code sets it.
        /// </summary>
        public bool Submitted
        {
            get { return _submitted; }
            set { _submitted = value; }
        }
      

        /// <summary>
        /// Both provider calls in this class cast the school's provider to IDbDataProviderForPoll,
        /// which throws InvalidCastException if the provider does not implement it.
        /// </summary>
        public static List<PollItem> PollItemsGet(int schoolId, int loggedInUserId, int groupId)
        {
            List<PollItem> pollItems = new List<PollItem>();

            DataSet ds = ((quateBex.nDalInterfaces.IDbDataProviderForPoll)DbProviderFactory.GetDbProvider(schoolId)).PollList(loggedInUserId, groupId, 1);
            // Table 0 is required. Table 1 is optional and is checked by the two conditions below.
            pollItems = cCBO.FillList<PollItem>(ds.Tables[0].CreateDataReader());

            if(ds.Tables.Count>1)
                if (ds.Tables[1].Rows.Count > 0)
                {

                    // Every answer row is scanned once for each poll, so the work grows with the
                    // number of polls times the number of answer rows.
                    foreach (PollItem pi in pollItems)
                    {
                        List<PollItemAnswer> answerItems = new List<PollItemAnswer>();
 

                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            // The direct (int) and (string) casts below throw InvalidCastException
                            // if a column holds DBNull.
                            int pid = (int)dr["poll_id"];
                            if (pi.PollId == pid)
                            {
                                PollItemAnswer pia = new PollItemAnswer();
                                pia.PollId = (int)dr["poll_id"];
                                pia.AnswerNbr = (int)dr["answer_number"];
                                pia.AnswerColor = (string)dr["answer_color"];
                                pia.Answer = (string)dr["answer"];
                                pia.Responses = (int)dr["responses"];
                                pia.TotalVotes = (int)dr["total_votes"];
                                try
                                {
                                // The division is done in decimal. For example, 3 responses out of
                                // 12 total votes gives 3/12*100 = 25. When TotalVotes is 0 the
                                // DivideByZeroException is swallowed, so Percent stays at its
                                // default of 0.
                                pia.Percent = (decimal)pia.Responses / (decimal)pia.TotalVotes * 100;
                                }
                                catch { }
                                answerItems.Add(pia);
                            }
                        }
                        if (answerItems.Count > 0)
                        {
                            pi.answers = answerItems;
                        }
                    }
                }
            return pollItems;
        }
        /// <summary>
        /// The provider's return value is passed back unchanged.
        /// </summary>
        public static int PollResponseSave(int schoolId, int loggedInUserId, int pollId, int answerNumber)
        {

            int id = ((quateBex.nDalInterfaces.IDbDataProviderForPoll)DbProviderFactory.GetDbProvider(schoolId)).PollResponseSave(loggedInUserId, pollId, answerNumber);



            return id;
        }


        // Members that only cPoll.cs had (that copy stays out of the build).
        [DataMember]
        [DALColumn("poll_group_id")]
        public int GroupId { get; set; }
        [DataMember]
        [DALColumn("groupname")]
        public string GroupName { get; set; }
    }

    /// <summary>
    /// In PollItemsGet these properties are set from DataRow values by hand, not through the
    /// DALColumn mapping.
    /// </summary>
    public class PollItemAnswer : BaseObj, quateBex.nBusObjInterfaces.nContent.IPollItemAnswer
    {
        private int _pollId;
        [DataMember]
        [DALColumn("poll_id")]
        public int PollId
        {
            get { return _pollId; }
            set { _pollId = value; }
        }

        private int _answerNbr;
        [DataMember]
        [DALColumn("answer_number")]
        public int AnswerNbr
        {
            get { return _answerNbr; }
            set { _answerNbr = value; }
        }

        private string _answerColor;
        [DataMember]
        [DALColumn("answer_color")]
        public string AnswerColor
        {
            get { return _answerColor; }
            set { _answerColor = value; }
        }

        private string _answer;
        [DataMember]
        [DALColumn("answer")]
        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }
        private int _responses;
        [DataMember]
        [DALColumn("responses")]
        public int Responses
        {
            get { return _responses; }
            set { _responses = value; }
        }

        private int _total_votes;
        [DataMember]
        [DALColumn("total_votes")]
        public int TotalVotes
        {
            get { return _total_votes; }
            set { _total_votes = value; }
        }

        private decimal _percent;
        /// <summary>
        /// Has no DALColumn. Its value comes from the calculation in PollItemsGet.
        /// </summary>
        [DataMember]
        public decimal Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
    }
}
