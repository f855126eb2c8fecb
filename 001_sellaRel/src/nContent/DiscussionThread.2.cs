/*
 * Represents a discussion message with its author details, rank and date fields, embedded widget
 * text and attachments, mapped to database columns through DALColumn and to serialized output
 * through DataMember. Create and update both send the object to the provider's
 * DiscussionThreadSave, together with an attachment XML document built by GetAttachmentXML. That
 * save can fill a filename-to-id map, which UpdateDownloadIds then copies onto new download
 * attachments as NewId. The static readers fill instances from the provider, then
 * populateAttachments parses each DownloadData XML string into Download attachments. Every
 * provider call is routed by school id through DbProviderFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nContent;
using Newtonsoft.Json;
using clCCProcessing;
using System.Xml;

namespace sellaRel.nContent
{
    /// <summary>
    /// An empty Namespace makes data contract serialization write the members with no XML
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class DiscussionThread : BaseObj, IDiscussionThread
    {
        private int _msgId;
        private int _userId;
        private int _messageType;
        private int _parentMsgId;
        private int _ctxLabelId;
        private int _ctxValue;
        private string _message;
        private bool _approvalInd;
        private bool _publish;
        private bool _email;
        private DateTime _dt;
        private string _firstName;
        private String _lastName;
        private string _userPhoto;
        /// <summary>
        /// Null until assigned or filled by populateAttachments; GetAttachmentXML treats a null
        /// list and an empty one alike and writes nothing.
        /// </summary>
        private List<DiscussionAttachment> _attachments;
        private string _auditAction;
        private DateTime _modifiedDate;
        private int _childRank;
        private int _parentRank;
        private DateTime _parentMsgDate;
        private int _widgetId;
        private string _widgetText;
        private string _widgetTitle;
        private string _downloadData;
        private int _sectionId;
        private bool _ownerPost;

        [quateBex.DALColumn("message_id")]
        [DataMember]
        public int MessageId { get { return _msgId; } set { _msgId = value; } }

        [quateBex.DALColumn("user_id")]
        [DataMember]
        public int UserId { get { return _userId; } set { _userId = value; } }

        public int MessageType { get { return _messageType; } set { _messageType = value; } }

        [DataMember]
        [quateBex.DALColumn("parent_message_id")]
        public int ParentMessageId { get { return _parentMsgId; } set { _parentMsgId = value; } }

        public int ContextLabelId { get { return _ctxLabelId; } set { _ctxLabelId = value; } }
        public int ContextValue { get { return _ctxValue; } set { _ctxValue = value; } }

        [quateBex.DALColumn("message_text")]
        [DataMember]
        public string Message { get { return _message; } set { _message = value; } }

        [quateBex.DALColumn("approval_ind")]
        [DataMember]
        public bool ApprovalInd { get { return _approvalInd; } set { _approvalInd = value; } }
        public bool PublishInd { get { return _publish; } set { _publish = value; } }
        public bool EmailInd { get { return _email; } set { _email = value; } }

        [quateBex.DALColumn("message_date")]
        [DataMember]
        public DateTime MessageDate { get { return _dt; } set { _dt = value; } }

        [DataMember]
        [quateBex.DALColumn("firstname")]
        public string FirstName { get { return _firstName; } set { _firstName = value; } }

        [DataMember]
        [quateBex.DALColumn("lastname")]
        public string LastName { get { return _lastName; } set { _lastName = value; } }

        [DataMember]
        [quateBex.DALColumn("photo_filename")]
        public string UserPhoto { get { return _userPhoto; } set { _userPhoto = value; } }

        [DataMember]
        public List<DiscussionAttachment> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; }
        }

        [quateBex.DALColumn("audit_action")]
        [DataMember]
        public string AuditAction { get { return _auditAction; } set { _auditAction = value; } }
        [DataMember]
        [quateBex.DALColumn("modified_date")]
        public DateTime ModifiedDate { get { return _modifiedDate; } set { _modifiedDate = value; } }

        [quateBex.DALColumn("child_rank")]
        [DataMember]
        public int ChildRank { get { return _childRank; } set { _childRank = value; } }
        [quateBex.DALColumn("parent_rank")]
        [DataMember]
        public int ParentRank { get { return _parentRank; } set { _parentRank = value; } }

        [quateBex.DALColumn("parent_message_date")]
        [DataMember]
        public DateTime ParentDate { get { return _parentMsgDate; } set { _parentMsgDate = value; } }

        /// <summary>
        /// Exposes ParentDate as a tick count for serialized output; an unset date
        /// (DateTime.MinValue) is reported as 0. It has no setter and is derived on each access.
        /// </summary>
        [DataMember]
        public long ParentDateTicks
        {
            get
            {
                if (ParentDate == DateTime.MinValue)
                {
                    return 0;
                }
                return ParentDate.Ticks;
            }
        }

        /// <summary>
        /// Same rule as ParentDateTicks, applied to ModifiedDate.
        /// </summary>
        [DataMember]
        public long ModifiedDateTicks
        {
            get
            {
                if (ModifiedDate == DateTime.MinValue)
                {
                    return 0;
                }
                return ModifiedDate.Ticks;
            }
        }

        [quateBex.DALColumn("widget_id")]
        [DataMember]
        public int EmbedId { get { return _widgetId; } set { _widgetId = value; } }

        [DataMember]
        [quateBex.DALColumn("widget_description")]
        public string EmbedText { get { return _widgetText; } set { _widgetText = value; } }

        [quateBex.DALColumn("widget_title")]
        [DataMember]
        public string EmbedTitle { get { return _widgetTitle; } set { _widgetTitle = value; } }

        /// <summary>
        /// Holds an XML fragment of download elements that populateAttachments turns into
        /// Attachments; a null or empty value leaves Attachments untouched.
        /// </summary>
        public string DownloadData { get { return _downloadData; } set { _downloadData = value; } }

        [DataMember]
        public int SectionId
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }

        [DataMember]
        [quateBex.DALColumn("owner_ind")]
        public bool OwnerPost
        { 
            get { return _ownerPost; }
            set { _ownerPost = value; }
        }

        /// <summary>
        /// Requires a positive MessageId, otherwise throws BL_DELETE_ID_REQD before anything is
        /// logged or deleted. The context label and value are passed along with the message id, and
        /// the method returns 0 once the delete call returns.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (this.MessageId <= 0)
            {
                throw new sellaRel.nBlExceptions.cBLException("Message ID is Required for Delete: " + this.GetType().Name, sellaRel.nBlExceptions.ExceptionCode.BL_DELETE_ID_REQD);
            }

            quateBex.cLogger.LogBLAction((int)school_id, loggedInUserId, "DiscussionThreadDelete", clEnum.cEnum.ActionType.Save);
            DbProviderFactory.GetDbProvider(school_id.Value).DiscussionThreadDelete(loggedInUserId, this.MessageId, this.ContextLabelId, this.ContextValue);
            return 0;
        }

        /// <summary>
        /// Returns the message id produced by DiscussionThreadSave; the object's own MessageId is
        /// not assigned from it here.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int messageId = 0;
            if (school_id != null)
            {
                // Passed by ref so the provider can fill it with the ids of download rows it
                // inserted, keyed by filename; UpdateDownloadIds has to run after the save to copy
                // those ids onto the attachments.
                Dictionary<string, int> insertedDownloads = new Dictionary<string, int>();
                messageId = DbProviderFactory.GetDbProvider(school_id.Value).DiscussionThreadSave(loggedInUserId, this, this.GetAttachmentXML(), ref insertedDownloads);
                UpdateDownloadIds(insertedDownloads);
                return messageId;
            }
            else
            {
                throw new sellaRel.nBlExceptions.cBLException("CreateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.BL_NO_SCHOOL_ID);
            }
        }

        /// <summary>
        /// Uses the same save call and download id mapping as CreateObject, but discards the
        /// returned id and returns 0. Both methods throw BL_NO_SCHOOL_ID when school_id is null.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id != null)
            {
                Dictionary<string, int> insertedDownloads = new Dictionary<string, int>();
                DbProviderFactory.GetDbProvider(school_id.Value).DiscussionThreadSave(loggedInUserId, this, this.GetAttachmentXML(), ref insertedDownloads);
                UpdateDownloadIds(insertedDownloads);
                return 0;
            }
            else
            {
                throw new sellaRel.nBlExceptions.cBLException("UpdateObject cannot be called on an object without a school id.", sellaRel.nBlExceptions.ExceptionCode.BL_NO_SCHOOL_ID);
            }
        }

        /// <summary>
        /// Fills one message from the provider's result, then parses its DownloadData into
        /// Attachments.
        /// </summary>
        public static DiscussionThread DiscussionMessageGet(int schoolId, int messageId, bool topicMessage, int viewerId)
        {
            DiscussionThread result = cCBO.FillType<DiscussionThread>(DbProviderFactory.GetDbProvider(schoolId).DiscussionMessageGet(messageId, topicMessage, viewerId));
            populateAttachments(result);
            return result;
        }

        public static List<DiscussionThread> DiscussionItemsGet(int schoolId, int contentId, int contentIndexId, int viewerId, DateTime? viewDate, int? userId, bool? sectionView)
        {
            List<DiscussionThread> result = cCBO.FillList<DiscussionThread>(DbProviderFactory.GetDbProvider(schoolId).DiscussionItemsGet(contentId, contentIndexId, viewerId, viewDate, userId, sectionView));
            populateAttachmentList(result);
            return result;
        }

        /// <summary>
        /// Differs from DiscussionItemsGet only in calling the provider's refresh query, which
        /// takes a required view date instead of a nullable one.
        /// </summary>
        public static List<DiscussionThread> DiscussionItemsRefresh(int schoolId, int contentId, int contentIndexId, int viewerId, DateTime viewDate, int? userId, bool? sectionView)
        {
            List<DiscussionThread> result = cCBO.FillList<DiscussionThread>(DbProviderFactory.GetDbProvider(schoolId).DiscussionItemsRefresh(contentId, contentIndexId, viewerId, viewDate, userId, sectionView));
            populateAttachmentList(result);
            return result;
        }

        /// <summary>
        /// Returns an empty string when there are no attachments, otherwise an attachments root
        /// holding one item element per attachment, with no XML declaration. Example: a download
        /// with ContentItemId -5, filename a.pdf and DeleteInd false is written as an item with
        /// content_item_id 0, delete_ind 0, its filename and its file type id; a non-download
        /// writes attachment_text instead. CheckCharacters makes an invalid XML character in any
        /// value throw.
        /// </summary>
        protected string GetAttachmentXML()
        {
            StringBuilder attachments = new StringBuilder("");

            if (Attachments != null && Attachments.Count > 0)
            {
                XmlWriter wtr = null;
                var s = new XmlWriterSettings
                            {
                                CheckCharacters = true,
                                CloseOutput = true,
                                OmitXmlDeclaration = true
                            };

                wtr = XmlWriter.Create(attachments, s);

                try
                {
                    wtr.WriteStartDocument();
                    wtr.WriteStartElement("attachments");

                    foreach (DiscussionAttachment attachment in Attachments)
                    {
                        wtr.WriteStartElement("item");
                        wtr.WriteAttributeString("attachment_type", attachment.AttachmentType.ToString());
                        wtr.WriteAttributeString("attachment_description", attachment.AttachmentDescription);

                        //new content is always 0
                        if (attachment.ContentItemId < 0)
                        {
                            // Changes the attachment itself, not just the XML, so
                            // UpdateDownloadIds later selects it through ContentItemId == 0 and
                            // assigns its new id.
                            attachment.ContentItemId = 0;
                        }

                        wtr.WriteAttributeString("content_item_id", attachment.ContentItemId.ToString());
                        
                        if (attachment.DeleteInd)
                        {
                            wtr.WriteAttributeString("delete_ind", "1");
                        }
                        else
                        {
                            wtr.WriteAttributeString("delete_ind", "0");
                        }
                        
                        if (attachment.AttachmentType == (int)cEnumCC.AttachmentType.Download)
                        {
                            wtr.WriteAttributeString("attachment_filename", attachment.AttachmentFilename);
                            wtr.WriteAttributeString("attachment_file_type_id", attachment.AttachmentFileTypeId.ToString());
                        }
                        else
                        {
                            wtr.WriteAttributeString("attachment_text", attachment.AttachmentText);
                        }

                        wtr.WriteEndElement();
                    }

                    wtr.WriteEndElement();
                    wtr.WriteEndDocument();
                    // Close flushes the writer's buffered output into the StringBuilder; without
                    // it ToString could return a partial document.
                    wtr.Close();
                }
                catch (Exception)
                {
                    // Clears any partial output before rethrowing, so the caller gets the
                    // exception rather than a truncated document.
                    attachments.Remove(0, attachments.Length);
                    throw;
                }
            }

            return attachments.ToString();
        }

        //attachments need to track newly generated pks
        protected void UpdateDownloadIds(Dictionary<string, int> insertedDownloads)
        {
            // Runs only when the save reported inserted downloads. Each download still at
            // ContentItemId 0 looks up its filename; a filename missing from the map makes the
            // indexer throw KeyNotFoundException, and two new downloads sharing a filename receive
            // the same id. Example: a map of a.pdf to 17 sets NewId 17 on the new a.pdf
            // attachment, while its ContentItemId stays 0.
            if (insertedDownloads.Count > 0)
            {
                foreach (DiscussionAttachment attachment in Attachments)
                {
                    if (attachment.AttachmentType == (int)cEnumCC.AttachmentType.Download && attachment.ContentItemId == 0)
                    {
                        attachment.NewId = insertedDownloads[attachment.AttachmentFilename];
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty list is left alone; otherwise each item is parsed in place by
        /// populateAttachments.
        /// </summary>
        public static void populateAttachmentList(List<DiscussionThread> items)
        {
            if (items != null && items.Count > 0)
            {
                foreach (DiscussionThread item in items)
                {
                    populateAttachments(item);
                }
            }
        }
        //pull attachment information from XML string if available
        public static void populateAttachments(DiscussionThread item)
        {
            // Only a non-empty DownloadData replaces Attachments with a new list; otherwise the
            // existing list, possibly null, is kept.
            if (!string.IsNullOrEmpty(item.DownloadData))
            {
                item.Attachments = new List<DiscussionAttachment>();
                DiscussionAttachment attachment;
                // XmlNodeType.Element parses the string as a fragment, so several top-level
                // download elements are accepted; DTDs are ignored and no external resolver is
                // used.
                XmlTextReader xtr = new XmlTextReader(item.DownloadData, XmlNodeType.Element, null);
                xtr.DtdProcessing = DtdProcessing.Ignore;
                xtr.XmlResolver = null;

                while (xtr.Read())
                {
                    // Only start tags named download that carry at least one attribute become
                    // attachments. Example: a download element with id 42 and filename notes.pdf
                    // yields a Download attachment with ContentItemId 42 and AttachmentFilename
                    // notes.pdf. A missing id attribute converts to 0, and a non-numeric one
                    // throws FormatException.
                    if (xtr.Name == "download" && xtr.NodeType == XmlNodeType.Element && xtr.AttributeCount > 0)
                    {
                        attachment = new DiscussionAttachment();
                        item.Attachments.Add(attachment);

                        attachment.AttachmentType = (int)cEnumCC.AttachmentType.Download;
                        attachment.ContentItemId = Convert.ToInt32(xtr.GetAttribute("id"));
                        attachment.AttachmentFilename = xtr.GetAttribute("filename");
                    }
                }
            }
        }
    }
}
