/*
 * Stores and reads visitor comments on news stories for a school. Each read copies the school's
 * hour offset from its parameters onto every comment, and PostDateDisplay uses that offset to show
 * the post time relative to now. Creating a comment stamps the post time with the same offset,
 * saves it, and for one approval type queues a notification. The approval search sorts comments by
 * headline and groups them under one holder per story, and the approval save sends the approved
 * flags back as XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Data;
using System.Xml;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nSchoolInfo;
using sellaRel.nNotification;

namespace sellaRel.nContent
{
    /// <summary>
    /// A comment row, or, when returned by NewsCommentApprovalSearch, a holder with only Headline
    /// and CommentList set.
    /// </summary>
    [DataContract(Namespace = "")]
    public class NewsComment : BaseObj, INewsComment
    {
        #region "Member Variables"
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _PostDateDisplay;
        #endregion

        #region "Public Interface"

        [DataMember]
        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }
        
        [DataMember]
        [DALColumn("news_comment_id")]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("fname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lname")]
        public string LastName { get; set; }

        [DataMember]
        [DALColumn("email")]
        public string Email { get; set; }

        [DataMember]
        [DALColumn("fb_user_id")]
        public int FacbookUserId { get; set; }

        [DataMember]
        [DALColumn("post_date")]
        public DateTime PostDate { get; set; }

        [DataMember]
        [DALColumn("comment")]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("ip_address")]
        public string IPAddress { get; set; }

        [DataMember]
        [DALColumn("approved")]
        public bool Approved { get; set; }

        [DataMember]
        public int ApprovalType { get; set; }

        [DataMember]
        [DALColumn("news_id")]
        public int NewsId { get; set; }
        
        /// <summary>
        /// Not a DataMember, so it is never serialized. Each loader sets it from the school's
        /// parameters, and PostDateDisplay gives wrong relative times until it is set.
        /// </summary>
        public int HoursFromServer { get; set; }

        /// <summary>
        /// Computed anew on every read from PostDate and the current server time shifted by
        /// HoursFromServer.
        /// </summary>
        [DataMember(Name = "PostDateDisplay")]
        public string PostDateDisplay {
            get
            {
                DateTime postDateInCstTime = DateTime.Now;
                postDateInCstTime = postDateInCstTime.AddHours(this.HoursFromServer);
                 
                // Example: the server clock reads 10:00, HoursFromServer is 1 and PostDate is
                // 10:40. The shifted time is 11:00, and 10:40 plus one hour is later than that, so
                // the result is "20 MINS AGO".
                if (PostDate.AddHours(1) > postDateInCstTime)
                {
                    return postDateInCstTime.Subtract(PostDate).Minutes.ToString() + " MINS AGO";
                }
                else if (PostDate.Date == postDateInCstTime.Date)
                {
                    // Posted more than an hour ago but on the same shifted calendar day: only the
                    // time is shown.
                    return PostDate.ToShortTimeString();
                }
                else
                {
                    // Earlier days show the date and the time, both in the server culture's short
                    // formats.
                    return PostDate.ToShortDateString() + " @ " + PostDate.ToShortTimeString();
                }
            } 
            set
            {
                this._PostDateDisplay = value;
            }
        }

        [DALColumn("headline")]
        [DataMember]
        public string Headline { get; set; }

        [DataMember]
        public List<NewsComment> CommentList { get; set; }

        #endregion

        #region "Object Services"
        
        /// <summary>
        /// Each returned comment gets the school id and hour offset so PostDateDisplay and later
        /// saves work without another parameter lookup.
        /// </summary>
        public static List<NewsComment> NewsCommentListAll(Int32 schoolId, Int32 loggedInUserId,int newsId, int sortOrder)
        {
            //Get the HoursFromGMT from the parameter. 
            var p = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
            int hoursFromServer = p.HoursFromServer;
           
            IDataReader dr = ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentListAll(loggedInUserId, newsId, sortOrder);
            var comments = cCBO.FillList<NewsComment>(dr);
            foreach (var temp in comments) {
                temp.school_id = schoolId;
                temp.HoursFromServer = hoursFromServer;
               
            }
            return comments;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            //Get the HoursFromGMT from the parameter. 
            var p = SchoolParams.SchoolParamsGet((int)school_id, (int)last_modify_user_id);
            this.HoursFromServer = p.HoursFromServer;
            // The post time is the server clock shifted by the school's offset, the same shift
            // PostDateDisplay applies to the current time.
            this.PostDate = DateTime.Now.AddHours(p.HoursFromServer);

            ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider((int)school_id)).NewsCommentSave((INewsComment)this);
            // Only approval type 2 queues a notification. The message XML carries this comment's
            // Id as read after the save, and the server's unshifted date.
            if (this.ApprovalType == 2)
            {
                StringBuilder sb = new StringBuilder("<notif_details><notif_detail pk=\"");
                sb.Append(this.Id.ToString());
                sb.Append("\" type=\"2\" rmv=\"0\" date=\"");
                sb.Append(System.DateTime.Now.ToShortDateString());
                sb.Append("\"></notif_detail></notif_details>");

                cNotificationMessage notification = new cNotificationMessage()
                {
                    school_id = school_id,
                    ActionID = 11,
                    MessageXML = sb.ToString(),
                    ContextLabelID = 0,
                    ContextValue = 0,
                    last_modify_user_id = last_modify_user_id
                };
                notification.NotificationMessageQueueSave();
            }

            return Id;
        }

        /// <summary>
        /// Returns one holder per story rather than flat comments, or an empty list when the search
        /// finds nothing. Each holder's CommentList keeps the comments in their sorted order.
        /// </summary>
        public static List<NewsComment> NewsCommentApprovalSearch(Int32 schoolId, Int32 loggedInUserId, int contextLabelId, int contextValue, int approved, DateTime fromDate, DateTime toDate)
        {
            //Get the HoursFromGMT from the parameter. 
            var p = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
            int hoursFromServer = p.HoursFromServer;


            IDataReader dr = ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentApprovalSearch(contextLabelId, contextValue, approved, fromDate, toDate);
            List<NewsComment> comments = new List<NewsComment>();
            List<NewsComment> allComments = cCBO.FillList<NewsComment>(dr);
            if (allComments.Count > 0)
            {
                NewsComment.CommentComparer comparer = new NewsComment.CommentComparer();
                // Brings comments with the same headline next to each other so the loop below can
                // group them in one pass. List.Sort is not stable, so comments under one headline
                // can come out in a different order than the provider returned them.
                allComments.Sort((a, b) => { int r = comparer.Compare(a, b); return r != 0 ? r : a.NewsId.CompareTo(b.NewsId); });
                int lastNewsId = 0;

                NewsComment c = new NewsComment();
                foreach (NewsComment newsComment in allComments)
                {
                    newsComment.school_id = schoolId;
                    newsComment.HoursFromServer = hoursFromServer;
                    // A new holder starts whenever the story id changes from the previous comment.
                    // Example: sorted comments for stories 5, 5 and 7 give two holders, the first
                    // with two comments.
                    if (newsComment.NewsId != lastNewsId)
                    {
                        lastNewsId = newsComment.NewsId;
                        c = new NewsComment();
                        c.CommentList = new List<NewsComment>();
                        c.Headline = newsComment.Headline;
                        comments.Add(c);
                    }
                    c.CommentList.Add(newsComment);

                }
            }

            return comments;
        }
        
        /// <summary>
        /// Orders comments by Headline alone, using string.CompareTo, which compares with the
        /// current culture. Equal headlines compare as 0.
        /// </summary>
        public class CommentComparer : System.Collections.Generic.IComparer<NewsComment>
        {
            public int Compare(NewsComment x, NewsComment y)
            {
                string sortKey1 = x.Headline;
                string sortKey2 = y.Headline;
                if (sortKey1 == sortKey2)
                {
                    return 0;
                }
                if (sortKey1.CompareTo(sortKey2) < 0)
                {
                    return -1;
                }
                return 1;

            }
        }

        /// <summary>
        /// Sends the approved flag of every given comment in one provider call.
        /// </summary>
        public static void CommentApprovalSave(int schoolId, List<NewsComment> comments)
        {
            ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentApprovalSave(NewsComment.getApprovalXML(comments));
        }

        #endregion

        #region "Public and Private Methods"

        /// <summary>
        /// Writes one Data element per comment with its id and an approved value of 1 or 0. An
        /// empty list gives only the Comments root.
        /// </summary>
        public static string getApprovalXML(List<NewsComment> comments)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Comments");
                foreach (var comment in comments)
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("comment_id", comment.Id.ToString());

                    if (comment.Approved)
                    {
                        writer.WriteAttributeString("approved", "1");
                    }
                    else
                    {
                        writer.WriteAttributeString("approved", "0");
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }
        #endregion
    }
}
