/*
 * Loads a school's polls with their answers and vote counts, and saves a user's vote. The provider
 * returns a DataSet whose first table holds the polls and whose second holds answer rows for all
 * of them. PollItemsGet fills the polls by column tag, then builds each poll's answers by hand
 * from the second table, matching on poll_id and working out vote percentages. PollResponseSave
 * passes one chosen answer number to the provider and returns the response id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nContent
{
    [DataContract]
    public class PollItem : BaseObj, quateBex.nBusObjInterfaces.nContent.IPollItem
    {
        #region Attributes
        /// <summary>
        /// A public field rather than a property, so it is not a DataMember; it stays null for a
        /// poll with no matching answer rows.
        /// </summary>
        public List<PollItemAnswer> answers; 
        #endregion // Attributes
        
        #region Exposed properties

        [DataMember]
        [DALColumn("id")]
        public int PollId { get; set; }

        [DataMember]
        [DALColumn("question")]
        public string Question { get; set; }

        [DataMember]
        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }

        [DataMember]
        [DALColumn("expire_date")]
        public DateTime ExpireDate { get; set; }

        [DataMember]
        [DALColumn("answer_max")]
        public string AnswerMax { get; set; }

        [DataMember]
        [DALColumn("answer_number")]
        public int AnswerNumber { get; set; }

        [DataMember]
        [DALColumn("poll_group_id")]
        public int GroupId { get; set; }

        [DataMember]
        [DALColumn("groupname")]
        public string GroupName { get; set; }

        /// <summary>
        /// Has no DALColumn or DataMember tag, and nothing in this class sets it.
        /// </summary>
        public bool Submitted { get; set; }
        #endregion //Exposed properties

        #region Static Methods
        public static List<PollItem> PollItemsGet(int schoolId, int loggedInUserId, int groupId) {
            List<PollItem> pList = new List<PollItem>();

            quateBex.nDalInterfaces.IDbDataProviderForPoll dataProvider =
               (quateBex.nDalInterfaces.IDbDataProviderForPoll)DbProviderFactory.GetDbProvider(schoolId);

            DataSet responseDataSet = dataProvider.PollList(loggedInUserId, groupId, 1);

            pList = cCBO.FillList<PollItem>(responseDataSet.Tables[0].CreateDataReader());

            // Answers are optional: with only one table, or an empty second table, every poll
            // keeps answers as null.
            if (responseDataSet.Tables.Count > 1)
            {
                if (responseDataSet.Tables[1].Rows.Count > 0)
                {
                    // Every poll scans every answer row, so the work grows with polls times answer
                    // rows; rows for other polls are skipped.
                    foreach(PollItem c in pList){
                        List<PollItemAnswer> ansList = new List<PollItemAnswer>();
                        foreach(DataRow dr in responseDataSet.Tables[1].Rows)
                        {
                            // Columns are unboxed with direct casts, so a DBNull or a value of
                            // another type in these columns throws InvalidCastException.
                            int pollId = (int)dr["poll_id"];
                            if(c.PollId == pollId)
                            {
                               PollItemAnswer i = new PollItemAnswer();
                               i.PollId=(int)dr["poll_id"];
                               i.AnswerNbr=(int)dr["answer_number"];
                               i.AnswerColor = (string)dr["answer_color"];
                               i.Answer= (string)dr["answer"];
                               i.Responses = (int)dr["responses"];
                               i.TotalVotes = (int)dr["total_votes"];
                               try{
                               // Percent is Responses divided by TotalVotes, times 100, in
                               // decimal, so 3 of 8 votes gives 37.5. When TotalVotes is 0 the
                               // division throws DivideByZeroException, the empty catch swallows
                               // it and Percent stays 0.
                               i.Percent=(decimal)i.Responses/ (decimal)i.TotalVotes* 100;
                               }
                               catch{}
                               
                               ansList.Add(i);
                            }
                        }

                        // Assigned only when at least one row matched, so a poll without answers
                        // keeps null rather than an empty list.
                        if (ansList.Count > 0)
                        {
                            c.answers = ansList;
                        }
                    }
                }
            }
            return pList;
        }

        /// <summary>
        /// answerNumber is passed on as given, and the returned id comes straight from the
        /// provider.
        /// </summary>
        public static int PollResponseSave(int schoolId, int loggedInUserId, int pollId, int answerNumber) {

            quateBex.nDalInterfaces.IDbDataProviderForPoll dataProvider =
              (quateBex.nDalInterfaces.IDbDataProviderForPoll)DbProviderFactory.GetDbProvider(schoolId);

            int responseId = dataProvider.PollResponseSave(loggedInUserId, pollId, answerNumber);

            return responseId;
        }
        #endregion // Static Methods
    }

    [DataContract]
    public class PollItemAnswer : BaseObj, quateBex.nBusObjInterfaces.nContent.IPollItemAnswer
    { 
        [DataMember]
        [DALColumn("poll_id")]
        public int PollId { get; set; }

        [DataMember]
        [DALColumn("answer_number")]
        public int AnswerNbr { get; set; }
        [DataMember]
        [DALColumn("answer_color")]
        public string AnswerColor { get; set; }

        [DataMember]
        [DALColumn("answer")]
        public string Answer { get; set; }
        [DataMember]
        [DALColumn("responses")]
        public int Responses { get; set; }

        [DataMember]
        [DALColumn("total_votes")]
        public int TotalVotes { get; set; }
        /// <summary>
        /// Percent has no column tag; it is filled only by the calculation in PollItemsGet.
        /// </summary>
        [DataMember]
        public decimal Percent { get; set; }

    }
}
