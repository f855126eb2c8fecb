/*
 * Represents a quiz question with its answers, photos and group placements, and saves it through
 * the school's data provider. Create and Update make one save call that carries the question, its
 * dates and two XML strings built from Groups and TriviaItemAnswers. They then walk Photo,
 * stamping each photo with the returned question id and either deleting or saving it. The approval
 * view reads the other way: the provider returns one flat row per answer, and
 * FormatTriviaForRenderingEngine folds rows that share an Id into one question with an answer
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;

using sellaRel;
using sellaRel.nCommon;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TriviaItem : BaseObj, ITrivia
    {
        /// <summary>
        /// Both lists start empty, so the save loop and the answers XML can enumerate them without
        /// a null check unless a caller assigns null.
        /// </summary>
        private List<TriviaItemAnswer> _answers = new List<TriviaItemAnswer>();

        private List<TriviaItemPhoto> _photo = new List<TriviaItemPhoto>();

        /// <summary>
        /// Id is stored in the inherited internal_id; an unset value reads as 0, which is also the
        /// id Create sends for a new question.
        /// </summary>
        [DALColumn("id")]
        public int Id
        {
            get
            {
                return (internal_id ?? 0);
            }
            set
            {
                internal_id = value;
            }
        }

        [DALColumn("trivia_group_id")]
        public int TriviaGroupId { get; set; }

        [DALColumn("shared_ind")]
        public bool SharedInd { get; set; }

        [DALColumn("photo_ind")]
        public bool PhotoInd { get; set; }

        [DALColumn("primary_group")]
        public int Primary { get; set; }

        [DALColumn("question")]
        public string Question { get; set; }

        [DALColumn("answer_max")]
        public int AnswerMax { get; set; }

        private DateTime? _publish_date;
        [DALColumn("publish_date")]
        [System.Runtime.Serialization.DataMember(Name = "PublishDate")]
        public DateTime? PublishDate
        {
            get
            {
                return _publish_date;
            }
            set
            {
                _publish_date = value;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        string _publish_date_display;
        [System.Runtime.Serialization.DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
        {
            get
            {
                // Returns an empty string when PublishDate is null or DateTime.MinValue; otherwise
                // it formats a short date in the current culture and caches that text in the
                // field. Because the getter always recomputes, text assigned through the setter
                // does not change what is read.
                return (!_publish_date.HasValue ||
                        _publish_date.Value == DateTime.MinValue) ? "" :
                        _publish_date_display = _publish_date.Value.ToShortDateString();
            }
            set
            {
                _publish_date_display = value;
            }
        }

        private DateTime? _expire_date;
        [System.Runtime.Serialization.DataMember(Name = "ExpireDate")]
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get
            {
                return _expire_date;
            }
            set
            {
                _expire_date = value;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        string _expire_date_display;
        [System.Runtime.Serialization.DataMember(Name = "ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                return (!_expire_date.HasValue ||
                        _expire_date.Value == DateTime.MinValue) ? "" :
                        _expire_date_display = _expire_date.Value.ToShortDateString();
            }
            set
            {
                _expire_date_display = value;
            }
        }

        [DALColumn("large_filename")]
        public string LargeFilename { get; set; }

        [DALColumn("caption")]
        public string PhotoCaption { get; set; }

        [DALColumn("create_date")]
        public string CreateDate { get; set; }

        [DALColumn("create_name")]
        public string CreateName { get; set; }

        [DALColumn("modify_date")]
        public string ModifyDate { get; set; }

        [DALColumn("modify_name")]
        public string ModifyName { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "TriviaItemAnswers")] //Do not change Name without examining interactivity implications.
        public List<TriviaItemAnswer> TriviaItemAnswers { get { return _answers; } set { _answers = value; } }

        [System.Runtime.Serialization.DataMember(Name = "Photo")] //Do not change Name without examining interactivity implications.
        public List<TriviaItemPhoto> Photo { get { return _photo; } set { _photo = value; } }

        /// <summary>
        /// Groups has no initial value, so it stays null until assigned; BuildGroupsXML enumerates
        /// it.
        /// </summary>
        private List<ContentGroup> _groups;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<ContentGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        /// <summary>
        /// Answer, AnswerText and Correct hold the single answer carried by one approval-view row;
        /// FormatTriviaForRenderingEngine copies them into TriviaItemAnswers.
        /// </summary>
        [DALColumn("answer")]
        public string Answer { get; set; }

        [DALColumn("answer_text")]
        public string AnswerText { get; set; }

        [DALColumn("correct_ans")]
        public string Correct { get; set; }

        /// <summary>
        /// Get PC Content Approver View for Trivia Items
        /// </summary>
        public static List<TriviaItem> TriviaItemsViewPC(int schoolId, int groupId, int loggedInUserId)
        {
            // Only the first table of the returned DataSet is read, and rows with the same Id
            // become one question.
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).TriviaItemsViewPC(groupId, loggedInUserId);

            List<TriviaItem> list = cCBO.FillList<TriviaItem>(ds.Tables[0].CreateDataReader());

            return FormatTriviaForRenderingEngine(list);
        }

        /// <summary>
        /// Sends 0 as the id so the save creates the question; a school id of zero or less throws
        /// ModelNotValid before anything is written.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ti_Photo")]
        public int Create(int loggedInUserId, int school_id)
        {
            if (school_id > 0)
            {
                int triviaItemID = DbProviderFactory.GetDbProvider(school_id).TriviaItemSave(0, BuildGroupsXML(), Question,
                    BuildAnswersXML(), loggedInUserId, PublishDate, ExpireDate);

                // Photos are handled only after the question is saved, because each one needs the
                // returned question id in Pk. A photo flagged DeleteInd is removed by its file
                // name; every other photo goes through the photo save, including photos already
                // saved earlier.
                foreach (TriviaItemPhoto ti_Photo in this.Photo)
                {
                    ti_Photo.Pk = triviaItemID;
                    if (ti_Photo.DeleteInd == true)
                    {
                        DeleteTriviaItemPhoto(ti_Photo.LargeFileName, school_id);
                    }
                    else
                    {
                        CreateTriviaItemPhoto(ti_Photo, school_id);
                    }
                }
                return triviaItemID;
            }
            else
            {
                throw new cBLException("Create cannot be called on an object without a school id.", ExceptionCode.ModelNotValid);
            }
        }

        /// <summary>
        /// Follows the same flow as Create but sends this.Id, so the save targets the existing
        /// question; photos are stamped with the id the provider returns, which is also what this
        /// method returns.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ti_Photo")]
        public int Update(int loggedInUserId, int school_id)
        {
            if (school_id > 0)
            {
                int triviaItemID = DbProviderFactory.GetDbProvider(school_id).TriviaItemSave(this.Id, BuildGroupsXML(), Question,
                        BuildAnswersXML(), loggedInUserId, PublishDate, ExpireDate);

                foreach (TriviaItemPhoto ti_Photo in this.Photo)
                {
                    ti_Photo.Pk = triviaItemID;

                    if (ti_Photo.DeleteInd == true)
                    {
                        DeleteTriviaItemPhoto(ti_Photo.LargeFileName, school_id);
                    }
                    else
                    {
                        CreateTriviaItemPhoto(ti_Photo, school_id);
                    }
                }
                return triviaItemID;
            }
            else
            {
                throw new cBLException("Create cannot be called on an object without a school id.", ExceptionCode.ModelNotValid);
            }

        }

        public void Delete(int id, int group_id, int loggedInUserId, bool need_approval, int option, int school_id)
        {
            // The id argument is checked, not this.Id; zero or less throws before the provider is
            // opened, while group_id, need_approval and option are passed on without checks.
            if (id <= 0)
            {
                throw new cBLException("Trivia ID is Required for Delete: " + this.GetType().Name, ExceptionCode.ArgumentNull);
            }
            DbProviderFactory.GetDbProvider(school_id).TriviaItemDelete(id, group_id, loggedInUserId, need_approval, option);
        }

        /// <summary>
        /// Saves one photo row keyed by Pk, the question id; LargeWidth and LargeHeight arrive as
        /// null when they were 0, and the id the provider reports is returned.
        /// </summary>
        protected int CreateTriviaItemPhoto(TriviaItemPhoto triviaItemPhoto, int school_id)
        {
            int triviaItemPhotoID = 1;

            triviaItemPhotoID = DbProviderFactory.GetDbProvider(school_id).TriviaItemPhotoSave(triviaItemPhoto.Pk, triviaItemPhoto.PhotoId,
                    triviaItemPhoto.ImageContextId, triviaItemPhoto.Orientation, triviaItemPhoto.SortOrder, triviaItemPhoto.LargeFileName,
                    triviaItemPhoto.PhotoCaption, triviaItemPhoto.LargeWidth, triviaItemPhoto.LargeHeight);

            return triviaItemPhotoID;
        }

        /// <summary>
        /// Photos are removed by large file name alone, not by Pk or PhotoId.
        /// </summary>
        protected void DeleteTriviaItemPhoto(string large_file_name, int school_id)
        {
            DbProviderFactory.GetDbProvider(school_id).TriviaItemPhotoDelete(large_file_name);
        }

        /*------------------------------------------------------------------------------------*/
        /* XML Feeds for Batch Save
        /*------------------------------------------------------------------------------------*/
        public static int SectionTriviaGroupIDGet(int schoolId, int contextLabelID)
        {
            // Looks up the group id for a section's context label, passing the fixed code "A" to
            // the text provider; BuildGroupsXML calls this once per distinct label.
            IDbDataProviderForText provider = DbProviderFactory.GetDbProvider(schoolId);

            return provider.TextGroupIDGet(contextLabelID,
                        "A");
        }

        /// <summary>
        /// Writes a root nR with one nD element for each answer whose Answer is not null, carrying
        /// id, ans, expl, correct and d attributes; answers with a null Answer are skipped.
        /// Example: answer id 5, Answer "Paris", AnswerText "Capital" and CorrectAnswer true give
        /// an nD with id="5", ans="Paris", expl="Capital" and correct="True".
        /// </summary>
        protected string BuildAnswersXML()
        {
            StringBuilder sb = new StringBuilder(String.Empty);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                // Any exception while writing, such as one from a character CheckCharacters
                // rejects, clears the text and is passed to the caller.
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("nR");

                    foreach (TriviaItemAnswer answer in this.TriviaItemAnswers)
                    {
                        if ((answer.Answer != null))
                        {
                            writer.WriteStartElement("nD");

                            writer.WriteAttributeString("id", answer.TriviaAnswerId.ToString());
                            writer.WriteAttributeString("ans", answer.Answer.ToString());
                            writer.WriteAttributeString("expl", answer.AnswerText);
                            writer.WriteAttributeString("correct", answer.CorrectAnswer.ToString());
                            writer.WriteAttributeString("d", answer.DeleteAns.ToString());

                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (Exception)
                {
                    sb.Remove(0, sb.Length); //Reset query string to ""
                    throw;
                }
            }
            return sb.ToString();
        }

        protected string BuildGroupsXML()
        {
            // Caches the group id found for each context label, so several groups on the same
            // section cost one lookup.
            var groupHashForContextLabelId = new Dictionary<int, int>();

            StringBuilder sb = new StringBuilder(String.Empty);
            // The fixed en-US culture makes Date1 and Date2 month/day/year whatever the server
            // culture is.
            System.Globalization.CultureInfo invC = new System.Globalization.CultureInfo("en-us");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Groups");

                    foreach (ContentGroup source in Groups)
                    {
                        writer.WriteStartElement("Data");
                        writer.WriteAttributeString("Type", source.Type.ToString());

                        // A ContextLabelId of 0 marks a plain group whose GroupId is written as
                        // is. Any other value is a section label whose real group id is looked up;
                        // that lookup reads school_id.Value and throws into the catch if it has no
                        // value.
                        if (source.ContextLabelId == 0)
                        {
                            //Normal group
                            writer.WriteAttributeString("GroupID", source.GroupId.ToString());
                        }
                        else
                        {
                            //Section
                            if (!groupHashForContextLabelId.ContainsKey(source.ContextLabelId))
                            {
                                //Find Actual Group Id
                                groupHashForContextLabelId.Add(source.ContextLabelId
                                    , TriviaItem.SectionTriviaGroupIDGet(school_id.Value, source.ContextLabelId));
                            }

                            writer.WriteAttributeString("GroupID",
                                groupHashForContextLabelId[source.ContextLabelId].ToString());
                        }

                        writer.WriteAttributeString("ContextLabelID", source.ContextLabelId.ToString());
                        writer.WriteAttributeString("ContextValue", source.ContextValue.ToString());

                        // Selected and PrimaryInd are written as "1" or "0", never as True or
                        // False.
                        if (source.Selected == true)
                        {
                            writer.WriteAttributeString("Selected", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("Selected", "0");
                        }

                        if (source.PrimaryInd == true)
                        {
                            writer.WriteAttributeString("PrimaryInd", "1");
                        }
                        else
                        {
                            writer.WriteAttributeString("PrimaryInd", "0");
                        }

                        writer.WriteAttributeString("Date1", source.PublishDate.ToString("d", invC));
                        // Time1 is written only when PublishTime has a positive tick count, so a
                        // zero time is left out.
                        if (source.PublishTime.Ticks > 0)
                        {
                            writer.WriteAttributeString("Time1", source.PublishTime.ToString());
                        }

                        // Date2 is written only when ExpireDate is not DateTime.MinValue, and
                        // Time2 only inside that case when ExpireTime has positive ticks, so an
                        // unset expiry sends neither.
                        if (source.ExpireDate != DateTime.MinValue)
                        {
                            writer.WriteAttributeString("Date2", source.ExpireDate.ToString("d", invC));
                            if (source.ExpireTime.Ticks > 0)
                            {
                                writer.WriteAttributeString("Time2", source.ExpireTime.ToString());
                            }
                        }

                        // Every group is written with Sort="1".
                        writer.WriteAttributeString("Sort", 1.ToString());

                        writer.WriteEndElement();

                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                catch (Exception)
                {
                    sb.Remove(0, sb.Length); //Reset query string to ""
                    throw;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Folds the flat approval rows into one item per question. For each row it scans the whole
        /// list for rows with the same Id and builds that row's answer list from them, so n rows
        /// cost n×n comparisons. It then keeps the row only when its Id differs from the last kept
        /// Id. Example: rows with Ids 7, 7, 8 give two items, 7 with two answers and 8 with one.
        /// </summary>
        private static List<TriviaItem> FormatTriviaForRenderingEngine(List<TriviaItem> list)
        {
            int o_id = 0;

            List<TriviaItem> fuzzy = new List<TriviaItem>();

            List<TriviaItemAnswer> laAnswers;
            TriviaItemAnswer answer;

            foreach (TriviaItem article in list)
            {
                laAnswers = new List<TriviaItemAnswer>();

                foreach (TriviaItem answers in list)
                {
                    if (article.Id == answers.Id)
                    {
                        // The copied answers carry only text and correctness, not a
                        // TriviaAnswerId.
                        answer = new TriviaItemAnswer();
                        answer.Answer = answers.Answer;
                        answer.AnswerText = answers.AnswerText;
                        // Correct is a string column converted with Convert.ToBoolean, so it must
                        // read as True or False, or be null, which gives false; any other text
                        // throws.
                        answer.CorrectAnswer = Convert.ToBoolean(answers.Correct);
                        laAnswers.Add(answer);
                    }
                }
                // Every row gets an answer list, but only the first row of each run of equal Ids
                // is kept in the result.
                article.TriviaItemAnswers = laAnswers;

                // Merging relies on rows with equal Ids being adjacent, so Ids 7, 8, 7 give three
                // items. o_id starts at 0, so a first row with Id 0 is not kept.
                if (o_id != article.Id)
                {
                    fuzzy.Add(article);
                    o_id = article.Id;
                }
            }
            return fuzzy;
        }
    }
}
