/*
 * Abstract base for message board posts, class notes and class letters, which share these columns
 * and one save and delete path. Subclasses supply the message Type and the FTP subdirectory for
 * their images. GetList queries messages by context label, context value, type, row count and
 * year, and maps the rows onto the subclass. It then turns each row's thumbnail columns into a
 * PhotoItems list. CreateObject and UpdateObject both go through MessagePodiumSave and
 * DeleteObject through MessagePodiumDelete, each choosing the provider from school_id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nMedia;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public abstract class MessagePodium : BaseObj, IMessagePodium
    {
        [DALColumn("message_id")]
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Each subclass returns a fixed folder name; CreatePhotoItems copies it into every
        /// PhotoItem it builds.
        /// </summary>
        [WebApiNotExposed]
        public abstract string FtpImagesDirectory { get; }

        [DALColumn("message_text")]
        [DataMember]
        public string Text { get; set; }

        [DALColumn("approval_ind")]
        [WebApiNotExposed]
        public bool ApprovalInd { get; set; }

        [DALColumn("publish_ind")]
        [WebApiNotExposed]
        public bool PublishInd { get; set; }

        [WebApiNotExposed]
        [DALColumn("email_ind")]
        public bool EmailInd { get; set; }

        /// <summary>
        /// Subclasses return a MessageTypes value as an int, as ClassNote does.
        /// </summary>
        [WebApiNotExposed]
        public abstract int Type { get; }

        [DALColumn("context_value")]
        [WebApiNotExposed]
        public int ContextValue { get; set; }

        /// <summary>
        /// Read from the column named id, while the message's own Id comes from message_id.
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        public int UserId { get; set; }

        [DALColumn("name")]
        [DataMember]
        public string Name { get; set; }

        [WebApiNotExposed]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DALColumn("subject")]
        [WebApiNotExposed]
        public string Subject { get; set; }

        [DALColumn("lastname")]
        [WebApiNotExposed]
        public string LastName { get; set; }

        [WebApiNotExposed]
        [DALColumn("middlename")]
        public string MiddleName { get; set; }

        [DALColumn("grad_year")]
        [DataMember]
        public int GradYear { get; set; }

        [DALColumn("photo_id")]
        [WebApiNotExposed]
        public int PhotoId { get; set; }

        [WebApiNotExposed]
        [DALColumn("thumb_filename")]
        public string ThumbFilename { get; set; }

        [WebApiNotExposed]
        [DALColumn("thumb_width")]
        public int ThumbWidth { get; set; }

        [WebApiNotExposed]
        [DALColumn("thumb_height")]
        public int ThumbHeight { get; set; }

	    /// <summary>
	    /// Not read from a column; GetList fills it through CreatePhotoItems.
	    /// </summary>
	    [DataMember]
		public List<PhotoItem> PhotoItems { get; set; }

        [DALColumn("large_filename")]
        [WebApiNotExposed]
        public string LargeFileName { get; set; }

        [WebApiNotExposed]
        [DALColumn("large_height")]
        public int LargeHeight { get; set; }

        [WebApiNotExposed]
        [DALColumn("large_width")]
        public int LargeWidth { get; set; }

        [DALColumn("zoom_filename")]
        [WebApiNotExposed]
        public string ZoomFileName { get; set; }

        [WebApiNotExposed]
        [DALColumn("parent_message_id")]
        public int ParentMessageId { get; set; }

        [DALColumn("zoom_height")]
        [WebApiNotExposed]
        public int ZoomHeight { get; set; }

        [WebApiNotExposed]
        [DALColumn("zoom_width")]
        public int ZoomWidth { get; set; }

        [WebApiNotExposed]
        [DALColumn("context_label_id")]
        public cEnum.ContextLabelEnum ContextLabelId { get; set; }

        /// <summary>
        /// Mapped from photoXML but not used by CreatePhotoItems, which reads only the thumbnail
        /// columns.
        /// </summary>
        [DALColumn("photoXML")]
        [WebApiNotExposed]
        public string PhotoXml { get; set; }

        [WebApiNotExposed]
        public override string modified_by { get { return _modified_by; } set { _modified_by = value; } }

        [WebApiNotExposed]
        public override DateTime? modified_date { get { return _modified_date; } set { _modified_date = value; } }

        [WebApiNotExposed]
        public override int? last_modify_user_id { get { return _last_modify_user_id; } set { _last_modify_user_id = value; } }

        [WebApiNotExposed]
        public override string insert_by { get { return _insert_by; } set { _insert_by = value; } }

        public enum MessageTypes
        {
            MessageBoard = 1,
            ClassNote = 2,
            ClassLetter = 3
        }

        /// <summary>
        /// Rows are mapped onto the caller's T whatever type they hold, so T should match the
        /// messageType requested. Null contextValue, numRows and year go to the provider as null,
        /// and contextLabelId and messageType are sent as their int values.
        /// </summary>
        protected static List<T> GetList<T>(int schoolId, int loggedInUserId, cEnum.ContextLabelEnum contextLabelId, int? contextValue, MessageTypes messageType, int? numRows, int? year) where T : MessagePodium
        {
            var rdr = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(schoolId)).MessagePodiumList(loggedInUserId, (int)contextLabelId, contextValue,
                    (int)messageType, numRows, year);

            var messageList = cCBO.FillList<T>(rdr);

            // Must run after FillList, because it reads the photo columns already on each message
            // and replaces PhotoItems on every one of them.
            CreatePhotoItems(schoolId, messageList);

            return messageList;
        }

        protected static T Detail<T>(int schoolId, int loggedInUserId, int messageId) where T : MessagePodium
        {
            var rdr = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(schoolId)).MessagePodiumDetail(loggedInUserId, messageId);

            var messageList = cCBO.FillList<T>(rdr);
            CreatePhotoItems(schoolId, messageList);

            return messageList.Count > 0 ? messageList[0] : null;
        }

        /// <summary>
        /// Gives every message a new list, so PhotoItems is never null after this call. A message
        /// with PhotoId 0 or less gets an empty list. One with PhotoId 7 gets a single PhotoItem
        /// with id 7, its thumbnail name and size, the subclass's folder and schoolId. Large and
        /// zoom image columns are not copied.
        /// </summary>
        protected static void CreatePhotoItems<T>(int schoolId, List<T> noteList) where T : MessagePodium
        {
            foreach (var message in noteList)
            {
                var photoItems = new List<PhotoItem>();
                if (message.PhotoId > 0)
                {
                    var photoItem = new PhotoItem
                    {
                        photo_id = message.PhotoId,
                        thumb_filename = message.ThumbFilename,
                        thumb_width = message.ThumbWidth,
                        thumb_height = message.ThumbHeight,
                        FtpSubdir = message.FtpImagesDirectory,
                        school_id = schoolId
                    };
                    photoItems.Add(photoItem);
                }
                message.PhotoItems = photoItems;
            }
        }

        /// <summary>
        /// Create and update make the same MessagePodiumSave call, so the choice between insert and
        /// update is left to the provider. school_id.Value throws if school_id has no value, so it
        /// must be set before any save or delete.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {            
            var id = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumSave(loggedInUserId, this);
            return id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {           
            var id = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumSave(loggedInUserId, this);
            return id;
        }

        /// <summary>
        /// Always returns 0; the outcome of the provider call does not change the result.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {            
            ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumDelete(loggedInUserId, this);
            return 0;
        }
    }
}
