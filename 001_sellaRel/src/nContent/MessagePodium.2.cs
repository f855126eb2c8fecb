/*
 * Holds the shared data shape and persistence for message posts. The subtypes are board messages,
 * class notes and class letters. Columns come from a provider data reader through DALColumn names.
 * GetList fills a typed list and then turns the flat thumbnail columns into a PhotoItems list
 * through CreatePhotoItems. Create and update both go through the provider's MessagePodiumSave,
 * and delete goes through MessagePodiumDelete. Subclasses supply FtpImagesDirectory and Type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using sellaRel.nMedia;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public abstract partial class MessagePodium : BaseObj, IMessagePodium
    {
        /// <summary>
        /// GetList casts these values to Int32 and sends them to the provider as the message-type
        /// filter. ClassNote passes ClassNote (2), the same number its Type override returns.
        /// </summary>
        public enum MessageTypes
        {
            MessageBoard = 1,
            ClassNote = 2,
            ClassLetter = 3
        }
        #region Fields

        private int _id;
        private string _text;
        private bool _approvalInd;
        private bool _publishInd;
        private bool _emailInd;
        private int _contextValue;
        private int _userId;
        private string _name;
        private string _firstName;
        private string _subject;
        private string _lastname;
        private string _middleName;
        private int _gradYear;
        private int _photoId;
        private string _thumbFileName;
        private int _thumbWidth;
        private int _thumbHeight;
        private List<PhotoItem> _photoItems;
        private string _largeFileName;
        private int _largeHeight;
        private int _largeWidth;
        private string _zoomFileName;
        private int _parentMessageId;
        private int _zoomHeight;
        private int _zoomWidth;
        /// <summary>
        /// The label and _contextValue together scope a message. For example, ClassNote sets
        /// THREAD_CLASS_MGR and keeps its SchoolClassId in _contextValue.
        /// </summary>
        private cEnum.ContextLabelEnum _contextLabelId;
        private string _photoXml;
        #endregion

        #region Construction
        /// <summary>
        /// CreatePhotoItems copies this value into each PhotoItem's FtpSubdir. A ClassNote photo
        /// therefore carries "classnote".
        /// </summary>
        [WebApiNotExposed]
        public abstract string FtpImagesDirectory { get; }
        [WebApiNotExposed]
        public abstract int Type { get; }
        #endregion

        #region Properties

        /// <summary>
        /// Maps to message_id. This is the message's own key, unlike UserId below.
        /// </summary>
        [DALColumn("message_id")]
        [DataMember]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember]
        [DALColumn("message_text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [WebApiNotExposed]
        [DALColumn("approval_ind")]
        public bool ApprovalInd
        {
            get { return _approvalInd; }
            set { _approvalInd = value; }
        }

        [DALColumn("publish_ind")]
        [WebApiNotExposed]
        public bool PublishInd
        {
            get { return _publishInd; }
            set { _publishInd = value; }
        }

        [WebApiNotExposed]
        [DALColumn("email_ind")]
        public bool EmailInd
        {
            get { return _emailInd; }
            set { _emailInd = value; }
        }

        [DALColumn("context_value")]
        [WebApiNotExposed]
        public int ContextValue
        {
            get { return _contextValue; }
            set { _contextValue = value; }
        }

        /// <summary>
        /// Maps to the column named "id", which is the user id. It is not the message key.
        /// </summary>
        [DALColumn("id")]
        [DataMember()]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [DALColumn("name")]
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [WebApiNotExposed]
        [DALColumn("firstname")]
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        [DALColumn("subject")]
        [WebApiNotExposed]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        [WebApiNotExposed]
        [DALColumn("lastname")]
        public string LastName
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

        [DALColumn("middlename")]
        [WebApiNotExposed]
        public string MiddleName
        {
            get { return _middleName; }
            set { _middleName = value; }
        }

        [DataMember]
        [DALColumn("grad_year")]
        public int GradYear
        {
            get { return _gradYear; }
            set { _gradYear = value; }
        }

        /// <summary>
        /// CreatePhotoItems treats a PhotoId above zero as "has a photo". Zero or a negative value
        /// yields no PhotoItem.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("photo_id")]
        public int PhotoId
        {
            get { return _photoId; }
            set { _photoId = value; }
        }

        /// <summary>
        /// CreatePhotoItems copies the thumb filename, width and height into the PhotoItem. The
        /// large and zoom columns stay only on the message.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumbFileName; }
            set { _thumbFileName = value; }
        }

        [WebApiNotExposed]
        [DALColumn("thumb_width")]
        public int ThumbWidth
        {
            get { return _thumbWidth; }
            set { _thumbWidth = value; }
        }

        [WebApiNotExposed]
        [DALColumn("thumb_height")]
        public int ThumbHeight
        {
            get { return _thumbHeight; }
            set { _thumbHeight = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute. In GetList it is assigned by CreatePhotoItems after the
        /// reader fill, replacing any earlier value.
        /// </summary>
        [DataMember]
        public List<PhotoItem> PhotoItems
        {
            get { return _photoItems; }
            set { _photoItems = value; }
        }

        [DALColumn("large_filename")]
        [WebApiNotExposed]
        public string LargeFileName
        {
            get { return _largeFileName; }
            set { _largeFileName = value; }
        }

        [WebApiNotExposed]
        [DALColumn("large_height")]
        public int LargeHeight
        {
            get { return _largeHeight; }
            set { _largeHeight = value; }
        }

        [DALColumn("large_width")]
        [WebApiNotExposed]
        public int LargeWidth
        {
            get { return _largeWidth; }
            set { _largeWidth = value; }
        }

        [WebApiNotExposed]
        [DALColumn("zoom_filename")]
        public string ZoomFileName
        {
            get { return _zoomFileName; }
            set { _zoomFileName = value; }
        }

        [WebApiNotExposed]
        [DALColumn("parent_message_id")]
        public int ParentMessageId
        {
            get { return _parentMessageId; }
            set { _parentMessageId = value; }
        }

        [WebApiNotExposed]
        [DALColumn("zoom_height")]
        public int ZoomHeight
        {
            get { return _zoomHeight; }
            set { _zoomHeight = value; }
        }

        [WebApiNotExposed]
        [DALColumn("zoom_width")]
        public int ZoomWidth
        {
            get { return _zoomWidth; }
            set { _zoomWidth = value; }
        }

        [DALColumn("context_label_id")]
        [WebApiNotExposed]
        public cEnum.ContextLabelEnum ContextLabelId
        {
            get { return _contextLabelId; }
            set { _contextLabelId = value; }
        }

        [WebApiNotExposed]
        [DALColumn("photoXML")]
        public string PhotoXml
        {
            get { return _photoXml; }
            set { _photoXml = value; }
        }

        /// <summary>
        /// These audit overrides add only the WebApiNotExposed attribute. Storage stays in the base
        /// class's backing fields.
        /// </summary>
        [WebApiNotExposed]
        public override string modified_by
        {
            get
            {
                return _modified_by;
            }
            set
            {
                _modified_by = value;
            }
        }

        [WebApiNotExposed]
        public override DateTime? modified_date
        {
            get
            {
                return _modified_date;
            }
            set
            {
                _modified_date = value;
            }
        }

        [WebApiNotExposed]
        public override int? last_modify_user_id
        {
            get
            {
                return _last_modify_user_id;
            }
            set
            {
                _last_modify_user_id = value;
            }
        }

        [WebApiNotExposed]
        public override string insert_by
        {
            get
            {
                return _insert_by;
            }
            set
            {
                _insert_by = value;
            }
        }

        #endregion
        #region Methods
        #region Helpers


        /// <summary>
        /// The provider builds the reader from the user, label, context value and type. The
        /// nullable contextValue, numRows and year are passed through unchanged, so the provider
        /// decides what null means. cCBO.FillList maps the rows into T, and CreatePhotoItems then
        /// populates PhotoItems before the list is returned.
        /// </summary>
        protected static List<T> GetList<T>(int schoolId, int loggedInUserId, cEnum.ContextLabelEnum contextLabelId, int? contextValue,
                                            MessageTypes messageType, int? numRows, int? year) where T : MessagePodium
        {
            // The provider is chosen per school. The cast throws InvalidCastException if that
            // school's provider does not implement IDbDataProviderForMessagePodium.
            IDataReader dr = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(schoolId)).MessagePodiumList(loggedInUserId, (Int32)contextLabelId, contextValue, (Int32)messageType, numRows, year);
            List<T> noteList = cCBO.FillList<T>(dr);
            CreatePhotoItems<T>(schoolId, noteList);
            return noteList;
        }

        /// <summary>
        /// Gives every message a non-null PhotoItems list, even when it has no photo. For example,
        /// PhotoId 0 yields an empty list. PhotoId 15 yields one item holding the thumb fields, the
        /// subclass's FtpImagesDirectory and the given schoolId. At most one item is added per
        /// message.
        /// </summary>
        protected static void CreatePhotoItems<T>(int schoolId, List<T> noteList) where T : MessagePodium
        {
            List<PhotoItem> photoItems;
            foreach (T message in noteList)
            {
                // A new list is built for each message, so messages never share one list instance.
                photoItems = new List<PhotoItem>();
                if (message.PhotoId > 0)
                {
                    // The item takes school_id from the schoolId argument, not from the message.
                    PhotoItem p = new PhotoItem
                    {
                        photo_id = message.PhotoId,
                        thumb_filename = message.ThumbFilename,
                        thumb_width = message.ThumbWidth,
                        thumb_height = message.ThumbHeight,
                        FtpSubdir = message.FtpImagesDirectory,
                        school_id = schoolId
                    };
                    photoItems.Add(p);
                }
                message.PhotoItems = photoItems;
            }
        }

        #endregion
        #region CRUD
        /// <summary>
        /// Reads school_id.Value, so school_id must be set before saving. Otherwise the nullable
        /// throws InvalidOperationException. The returned value is whatever id MessagePodiumSave
        /// gives back.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int messageId = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumSave(loggedInUserId, this);
            return messageId;
        }

        /// <summary>
        /// Makes the same MessagePodiumSave call as CreateObject with the whole object. Insert and
        /// update differ only in which base path calls them.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            int messageId = ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumSave(loggedInUserId, this);
            return messageId;
        }

        /// <summary>
        /// Also needs school_id set. It returns 0 whatever the provider does, so callers cannot
        /// read a count from it.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForMessagePodium)DbProviderFactory.GetDbProvider(school_id.Value)).MessagePodiumDelete(loggedInUserId, this);
            return 0;
        }
        #endregion
        #endregion
    }
}
