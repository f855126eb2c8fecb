/*
 * Holds one discussion post, including its attachment list, and moves it between callers and the
 * school's discussion data provider. Loading goes through cCBO.FillType or FillList and then
 * populateAttachments, which turns the DownloadData XML into DiscussionAttachment entries. Saving
 * goes through CreateObject or UpdateObject. Both send the post and GetAttachmentXML's output to
 * DiscussionThreadSave, then use UpdateDownloadIds to copy the returned filename-to-id map onto
 * new file attachments. Deleting needs a positive MessageId and passes the post's context label
 * and value along.
 */
using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using System.Xml;
using System.Runtime.Serialization;

namespace sellaRel.nContent {
    [DataContract(Namespace = "")]
    public class DiscussionThread : BaseObj, quateBex.nBusObjInterfaces.nContent.IDiscussionThread {
        [DataMember, DALColumn("message_id")]
        public int MessageId { get; set; }
        [DataMember, DALColumn("user_id")]
        public int UserId { get; set; }
        public int MessageType { get; set; }
        [DataMember,DALColumn("parent_message_id")]
        public int ParentMessageId { get; set; }
        public int ContextLabelId { get; set; }
        public int ContextValue { get; set; }
        [DataMember,DALColumn("message_text")]
        public string Message { get; set; }
        [DataMember,DALColumn("approval_ind")]
        public bool ApprovalInd { get; set; }
        public bool PublishInd { get; set; }
        public bool EmailInd { get; set; }
        [DataMember,DALColumn("message_date")]
        public DateTime MessageDate { get; set; }
        [DALColumn("firstname"), DataMember]
        public string FirstName { get; set; }
        [DALColumn("lastname"), DataMember]
        public string LastName { get; set; }
        [DALColumn("photo_filename"), DataMember]
        public string UserPhoto { get; set; }
        [DataMember]
        public List<DiscussionAttachment> Attachments { get; set; }
        [DataMember,DALColumn("audit_action")]
        public string AuditAction { get; set; }
        [DALColumn("modified_date"), DataMember]
        public DateTime ModifiedDate { get; set; }
        [DataMember,DALColumn("child_rank")]
        public int ChildRank { get; set; }
        [DataMember,DALColumn("parent_rank")]
        public int ParentRank { get; set; }
        [DALColumn("parent_message_date"), DataMember]
        public DateTime ParentDate { get; set; }
        /// <summary>
        /// Gives 0 instead of the ticks of DateTime.MinValue when no parent date is set, so a
        /// missing date serializes as 0; ModifiedDateTicks below does the same.
        /// </summary>
        [DataMember]
        public long ParentDateTicks {
            get { return (ParentDate == DateTime.MinValue) ? 0 : ParentDate.Ticks; }
        }
        [DataMember]
        public long ModifiedDateTicks {
            get { return (ModifiedDate == DateTime.MinValue) ? 0 : ModifiedDate.Ticks; }
        }
        [DataMember,DALColumn("widget_id")]
        public int EmbedId { get; set; }
        [DataMember,DALColumn("widget_description")]
        public string EmbedText { get; set; }
        [DataMember,DALColumn("widget_title")]
        public string EmbedTitle { get; set; }
        /// <summary>
        /// Carries the XML that populateAttachments parses; it has no DataMember, so only the
        /// Attachments built from it are serialized.
        /// </summary>
        public string DownloadData { get; set; }
        [DataMember]
        public int SectionId { get; set; }
        [DataMember, DALColumn("owner_ind")]
        public bool OwnerPost { get; set; }

        #region Base Methods

        /// <summary>
        /// Rejects zero or negative ids with a mandatory-field exception before the provider is
        /// called; the 0 returned afterwards is not a count.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId) {
            if (MessageId <= 0) 
                throw new cBLException(
                        "Message ID is Required for Delete: " + this.GetType().Name,
                        sellaRel.nBlExceptions.ExceptionCode.MANDITORY_FIELD);
            (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForDiscussion).DiscussionThreadDelete(
                loggedInUserId, MessageId, ContextLabelId, ContextValue);
            return 0;
        }

        /// <summary>
        /// Only a post with a school id can be saved; the id returned by DiscussionThreadSave is
        /// passed back as the new message id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId) {
            int new_id = 0;
            Dictionary<string, int> insertedDownloads;
            if (school_id != null) {
                insertedDownloads = new Dictionary<string, int>();
                // The provider fills insertedDownloads through the ref parameter, keyed by
                // attachment filename.
                new_id = (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForDiscussion).DiscussionThreadSave(
                    loggedInUserId,
                    this,
                    this.GetAttachmentXML(),
                    ref insertedDownloads);
                UpdateDownloadIds(insertedDownloads);
            }
            else
                throw new cBLException(
                        "CreateObject cannot be called on an object without a school id.",
                        sellaRel.nBlExceptions.ExceptionCode.CODER_ERROR);

            return new_id;
        }

        /// <summary>
        /// Runs the same save call as CreateObject but discards the returned id and returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId) {
            //update the target discussion thread/message
            Dictionary<string, int> insertedDownloads;
            if (school_id != null) {
                insertedDownloads = new Dictionary<string, int>();
                (sellaRel.DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForDiscussion).DiscussionThreadSave(
                    loggedInUserId,
                    this,
                    this.GetAttachmentXML(),
                    ref insertedDownloads);
                UpdateDownloadIds(insertedDownloads);
            }
            else
                throw new cBLException(
                        "UpdateObject cannot be called on an object without a school id.",
                        sellaRel.nBlExceptions.ExceptionCode.CODER_ERROR);
            return 0;
        }
        #endregion

        public static DiscussionThread DiscussionMessageGet(int schoolId, int messageId, bool topicMessage, int viewerId) {
            // Attachments are built only when the loaded row carries DownloadData; otherwise the
            // list is left as loaded.
            DiscussionThread item = cCBO.FillType<DiscussionThread>((sellaRel.DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForDiscussion).DiscussionMessageGet(messageId,topicMessage,viewerId));
            populateAttachments(item);
            return item;
        }
        public static List<DiscussionThread> DiscussionItemsGet(int schoolId, int contentId, int contentIndexId, int viewerId, DateTime? viewDate, int? userId, bool? sectionView) {
            List<DiscussionThread> items = cCBO.FillList<DiscussionThread>(
                (sellaRel.DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForDiscussion).DiscussionItemsGet(contentId, contentIndexId, viewerId, viewDate, userId, sectionView)
            );
            populateAttachmentList(items);
            return items;
        }
        public static List<DiscussionThread> DiscussionItemsRefresh(int schoolId, int contentId, int contentIndexId, int viewerId, DateTime viewDate, int? userId, bool? sectionView)
        {
           List<DiscussionThread> items = cCBO.FillList<DiscussionThread>(
               (sellaRel.DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForDiscussion).DiscussionItemsRefresh(contentId, contentIndexId, viewerId, viewDate, userId, sectionView)
           );
           populateAttachmentList(items);
           return items;
        }
        /// <summary>
        /// Builds the attachments XML for the provider, or returns an empty string when there are
        /// no attachments; an error while writing is passed on. A new file gives, for example, attachments wrapping
        /// one item with attachment_type 0, content_item_id 0, delete_ind 0, attachment_filename
        /// notes.pdf and attachment_file_type_id 3.
        /// </summary>
        protected string GetAttachmentXML() {
            StringBuilder xmlContent = new StringBuilder("");
            if (Attachments!=null && Attachments.Count>0) {
                // CheckCharacters makes invalid XML characters in descriptions or text throw,
                // which the catch passes on to the caller; OmitXmlDeclaration stops
                // WriteStartDocument from writing a declaration.
                var XS = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

                using (XmlWriter xml = XmlWriter.Create(xmlContent, XS)) {
                    try {
                        xml.WriteStartDocument();
                        xml.WriteStartElement("attachments");
                        foreach (DiscussionAttachment attachment in Attachments) {
                            xml.WriteStartElement("item");
                            xml.WriteAttributeString("attachment_type", attachment.AttachmentType.ToString());
                            xml.WriteAttributeString("attachment_description", attachment.AttachmentDescription);
                            // Negative ids are set to 0 on the attachment object itself, not just
                            // in the XML, so UpdateDownloadIds later treats such file attachments
                            // as new.
                            if (attachment.ContentItemId < 0)
                                attachment.ContentItemId = 0;
                            xml.WriteAttributeString("content_item_id",attachment.ContentItemId.ToString());
                            if (attachment.DeleteInd)
                                xml.WriteAttributeString("delete_ind","1");
                            else
                                xml.WriteAttributeString("delete_ind","0");
                            // Type 0 is a file and carries a filename and file type id; every
                            // other type carries its text instead.
                            if (attachment.AttachmentType == 0) {
                                xml.WriteAttributeString("attachment_filename",attachment.AttachmentFilename);
                                xml.WriteAttributeString("attachment_file_type_id",attachment.AttachmentFileTypeId.ToString());
                            } else {
                                xml.WriteAttributeString("attachment_text", attachment.AttachmentText);
                            }
                            xml.WriteEndElement();
                         }
                        xml.WriteEndElement();
                        xml.WriteEndDocument();
                        xml.Close();
                    } catch (Exception) {
                        xmlContent.Remove(0, xmlContent.Length);
                        throw;
                    }
                }
            }
            return xmlContent.ToString();
        }
        /// <summary>
        /// Every new file attachment (type 0 with ContentItemId 0) needs its filename as a key in
        /// the map, or the indexer throws. Two new files with the same filename get the same id,
        /// and an empty map changes nothing.
        /// </summary>
        protected void UpdateDownloadIds(Dictionary<string,int> insertedDownloads) {
            if (insertedDownloads.Count>0) {
                foreach (DiscussionAttachment attachment in Attachments) {
                    if (attachment.AttachmentType ==0 && attachment.ContentItemId==0) {    
                        attachment.NewId = insertedDownloads[attachment.AttachmentFilename];
                    }
                }
            }
        }
        /// <summary>
        /// A null or empty list is left untouched; each item is parsed on its own.
        /// </summary>
        public static void populateAttachmentList(List<DiscussionThread> items) {
            if (items != null && items.Count>0) {
                foreach (DiscussionThread item in items) {
                    populateAttachments(item);
                }
            }
        }
        public static void populateAttachments(DiscussionThread item) {
            // Null or empty DownloadData leaves Attachments as it was, which can be null;
            // otherwise the list is replaced, not appended to.
            if (!string.IsNullOrEmpty(item.DownloadData)) {
                item.Attachments = new List<DiscussionAttachment>();
                DiscussionAttachment att;
                // Element-fragment mode lets DownloadData hold several top-level download elements
                // without a single root; a null XmlResolver stops external resources from being
                // resolved.
                using (XmlTextReader xmlReader = new XmlTextReader(item.DownloadData, XmlNodeType.Element, null)) {
                    xmlReader.XmlResolver = null;
                    while (xmlReader.Read()) {
                        // Only download elements with at least one attribute become attachments,
                        // so one with id 12 and filename notes.pdf gives a type 0 attachment with
                        // ContentItemId 12; a missing id attribute converts to 0.
                        if (xmlReader.Name == "download" & xmlReader.NodeType == XmlNodeType.Element & xmlReader.AttributeCount > 0) {
                            att = new DiscussionAttachment();
                            item.Attachments.Add(att);
                            att.AttachmentType = 0;
                            att.ContentItemId = Convert.ToInt32(xmlReader.GetAttribute("id"));
                            att.AttachmentFilename = xmlReader.GetAttribute("filename");
                        }
                    }
                }
            }
        }
    }
}
