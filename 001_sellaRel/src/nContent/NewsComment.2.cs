/*
 * Maps news comment rows into objects, shows their post time relative to a per-school hour offset,
 * saves new comments with an optional approval notice, and groups comments for an approval screen.
 * Each loader reads the school's HoursFromServer from SchoolParams and stamps it, with school_id,
 * onto every comment, so PostDateDisplay compares PostDate against the school's local clock.
 * Approval search sorts comments by headline and news id, then folds runs of the same news id into
 * wrapper objects whose CommentList holds the comments. Approval decisions go back to the data
 * provider as one XML string built by getApprovalXML.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nSchoolInfo;
using sellaRel.nNotification;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Diagnostics.CodeAnalysis;


namespace sellaRel.nContent
{
    /// <summary>
    /// Serialized with an empty namespace. DALColumn names tie properties to result-set columns,
    /// while ApprovalType, HoursFromServer and CommentList carry no column and are set in code.
    /// </summary>
    [DataContract(Namespace = "")]
    public class NewsComment : BaseObj, INewsComment
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        string _PostDateDisplay;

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
        public String FirstName { get; set; }

        [DataMember]
        [DALColumn("lname")]
        public String LastName { get; set; }

        [DataMember]
        [DALColumn("email")]
        public String Email { get; set; }

        [DataMember]
        [DALColumn("fb_user_id")]
        public int FacbookUserId { get; set; }

        [DataMember]
        [DALColumn("post_date")]
        public DateTime PostDate { get; set; }

        [DataMember]
        [DALColumn("comment")]
        public String Comment { get; set; }

        [DataMember]
        [DALColumn("ip_address")]
        public String IPAddress { get; set; }

        [DataMember]
        [DALColumn("approved")]
        public Boolean Approved { get; set; }

        /// <summary>
        /// CreateObject acts only on the value 2, which makes it queue an approval notification
        /// after the save.
        /// </summary>
        [DataMember]
        public int ApprovalType { get; set; }

        [DataMember]
        [DALColumn("news_id")]
        public int NewsId { get; set; }

        /// <summary>
        /// This value is used to offset this time from the server time running this code.
        /// This is used to make comments posted from a national application likely occured at the newspaper's local time and not the server time.
        /// ie. A comment was posted at 5PM EST which is 4 hours from when its being inserted by a server located in the MTN TIME ZONE.. This would otherwise output incorrect PostTimeDisplay results
        /// </summary>
        public int HoursFromServer { get; set; }

        /// <summary>
        /// Computed on every read from PostDate and the shifted clock; the getter does not use the
        /// value given to the setter.
        /// </summary>
        [DataMember(Name = "PostDateDisplay")]
        public string PostDateDisplay
        {
            get
            {                
                // Server clock shifted into the school's local time. HoursFromServer must already
                // be set, as the loaders and CreateObject do, or the unshifted server time is
                // used.
                DateTime adjustedServerTime = DateTime.Now.AddHours(HoursFromServer);
               
                // Posted within the last hour. For example, offset 2 and server time 10:00 give
                // 12:00, and a PostDate of 11:35 plus one hour is 12:35, later than 12:00, so this
                // returns "25 MINS AGO".
                if (PostDate.AddHours(1) > adjustedServerTime)
                {
                    // Minutes is only the minutes component of the TimeSpan, so for a post in the
                    // past it runs from 0 to 59 here.
                    return adjustedServerTime.Subtract(PostDate).Minutes.ToString() + " MINS AGO";
                }
                else if (PostDate.Date == adjustedServerTime.Date)
                {
                    // Older than an hour but on the same local calendar day, so only the short
                    // time is shown; posts from earlier days get the short date, then " @ ", then
                    // the time, both in the current culture's formats.
                    return PostDate.ToShortTimeString();
                }
                else
                {
                    return PostDate.ToShortDateString() + " @ " + PostDate.ToShortTimeString();
                }
            }
            set { _PostDateDisplay = value; }
        }

        [DataMember]
        [DALColumn("headline")]
        public String Headline { get; set; }

        [DataMember]
        public List<NewsComment> CommentList { get; set; }
        

        /// <summary>
        /// Returns the provider's comments for one news item, in the order the provider applies for
        /// sortOrder, after logging the call as a LIST action.
        /// </summary>
        public static List<NewsComment> NewsCommentListAll(int schoolId, int loggedInUserId, int newsId, int sortOrder)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsCommentListAll", clEnum.cEnum.ActionType.LIST);//log action

            SchoolParams schoolParams = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
            int hoursFromServer = schoolParams.HoursFromServer;

            IDataReader reader = ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentListAll(loggedInUserId, newsId, sortOrder);
            List<NewsComment> comments = cCBO.FillList<NewsComment>(reader);
            foreach (NewsComment c in comments)
            {
                // Stamped on each comment so later saves and PostDateDisplay use this school's
                // provider and offset.
                c.school_id = schoolId;
                c.HoursFromServer = hoursFromServer;
            } 
          
            return comments;
        }

        /// <summary>
        /// school_id and last_modify_user_id must both be set, because both are cast to int. The
        /// school params are fetched with last_modify_user_id, not loggedInUserId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "NewsComment.CreateObject", clEnum.cEnum.ActionType.SAVE);

            SchoolParams schoolParams = SchoolParams.SchoolParamsGet((int)school_id, (int)last_modify_user_id);
            HoursFromServer = schoolParams.HoursFromServer;
            // PostDate is stored already shifted to school-local time, which is the same clock
            // PostDateDisplay compares against.
            PostDate = DateTime.Now.AddHours(schoolParams.HoursFromServer);

            ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider((int)school_id)).NewsCommentSave(this);

            //Process notification message (email) if approval is required
            if (ApprovalType == 2)
            {
                // Notification payload: one notif_detail for this comment's Id as it stands after
                // NewsCommentSave, dated with the server's unshifted current date, unlike
                // PostDate.
                StringBuilder messageXml = new StringBuilder();
                messageXml.Append("<notif_details><notif_detail pk=\"");
                messageXml.Append(this.Id.ToString());
                messageXml.Append("\" type=\"2\" rmv=\"0\" date=\"");
                messageXml.Append(System.DateTime.Now.ToShortDateString());
                messageXml.Append("\"></notif_detail></notif_details>");

                // Queued with action 11 and zero context label and value, and saved through
                // cNotificationMessage rather than through this comment's provider.
                cNotificationMessage msgQueue = new cNotificationMessage();
                msgQueue.school_id = this.school_id;
                msgQueue.ActionID = 11;
                msgQueue.MessageXML = messageXml.ToString();
                msgQueue.ContextLabelID = 0;
                msgQueue.ContextValue = 0;
                msgQueue.last_modify_user_id = this.last_modify_user_id;
                msgQueue.NotificationMessageQueueSave();
            }

            return this.Id;
        }

        /// <summary>
        /// Returns one wrapper per news item rather than the comments themselves. Each wrapper has
        /// only Headline and CommentList set, and the list is empty when the search finds nothing.
        /// </summary>
        public static List<NewsComment> NewsCommentApprovalSearch(int schoolId, int loggedInUserId, int contextLabelId, int contextValue, int approved, DateTime fromDate, DateTime toDate)
        {            
            SchoolParams schoolParams = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
            int hoursFromServer = schoolParams.HoursFromServer;

            IDataReader reader = ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentApprovalSearch(contextLabelId, contextValue, approved, fromDate, toDate);
            List<NewsComment> returnComments = new List<NewsComment>();
            List<NewsComment> comments = cCBO.FillList<NewsComment>(reader);
            if (comments.Count > 0)
            {
                CommentComparer commentComparer = new CommentComparer();
                // Sorts by headline first, then NewsId. This keeps comments on one news item next
                // to each other even when two items share a headline, which the grouping loop
                // below relies on.
                comments.Sort((a, b) =>
                {
                    int result = commentComparer.Compare(a, b);
                    return result != 0 ? result : a.NewsId.CompareTo(b.NewsId);
                });
                
                // Holds the news id of the current wrapper, and a comment with a different NewsId
                // opens a new wrapper. For example, sorted rows A/5, A/5, B/3 yield two wrappers
                // holding two comments and one comment.
                int newsId = 0; //new news id
                NewsComment curNewsComment = new NewsComment(); //return object
                foreach (NewsComment comment in comments)
                {
                    comment.school_id = schoolId;
                    comment.HoursFromServer = hoursFromServer;
                    if (comment.NewsId == newsId)
                    {
                        //==================================================================================================================
                        //Existing news id; so add to the collection of comments in curNewsComment object
                        //==================================================================================================================
                        curNewsComment.CommentList.Add(comment);
                    }
                    else
                    {
                        //==================================================================================================================
                        //New news id; so create new curNewsComment object as well as new return object NewsComment
                        //==================================================================================================================
                        newsId = comment.NewsId;
                        curNewsComment = new NewsComment();
                        curNewsComment.CommentList = new List<NewsComment>();
                        curNewsComment.CommentList.Add(comment);
                        // The wrapper's headline comes from the first comment in its run.
                        curNewsComment.Headline = comment.Headline;
                        returnComments.Add(curNewsComment);                        
                    }
                }

            }
               
            return returnComments;
        }

        /// <summary>
        /// Sends only each comment's Id and Approved flag to the provider, in a single call.
        /// </summary>
        public static void CommentApprovalSave(int schoolId, List<NewsComment> comments)
        {            
            ((IDbDataProviderForNewsComment)DbProviderFactory.GetDbProvider(schoolId)).NewsCommentApprovalSave(getApprovalXML(comments));
        }

        
        
        /// <summary>
        /// Produces, for example, &lt;Comments&gt;&lt;Data comment_id="7" approved="1"
        /// /&gt;&lt;/Comments&gt; with no XML declaration; an empty list gives an empty Comments
        /// element.
        /// </summary>
        public static string getApprovalXML(List<NewsComment> comments)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement("Comments");
          
            foreach (NewsComment comment in comments)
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
            // Close flushes buffered output into sb, which must happen before sb is read.
            writer.Close();
            return sb.ToString();

        }

        /// <summary>
        /// Orders by Headline alone. Equal strings, including two nulls, give 0; otherwise the sign
        /// of the culture-sensitive comparison is reduced to -1 or 1.
        /// </summary>
        public class CommentComparer : IComparer<NewsComment>
        {
            public int Compare(NewsComment x, NewsComment y)
            {
                String h1 = x.Headline;
                String h2 = y.Headline;
                if (h1 == h2)
                    return 0;
                else if (h1.CompareTo(h2) < 0)
                    return -1;
                else
                    return 1;
            }
        }
    }
}
