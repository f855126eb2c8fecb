/*
 * Carries one attachment of a discussion item as a serializable object with explicit backing
 * fields. Stored fields are tagged with their column names. NewId and TempFilename have no column
 * tag and travel only with the serialized object.
 */
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class DiscussionAttachment : BaseObj
    {
        #region Properties

        private int _attachmentId;
        [quateBex.DALColumn("attachment_id")]
        [DataMember]
        public int AttachmentId { get { return _attachmentId; } set { _attachmentId = value; } }

        /// <summary>
        /// AttachmentType and AttachmentFileTypeId are separate ints from separate columns, and the
        /// class checks neither against a set of allowed values.
        /// </summary>
        private int _attachmentType;
        [quateBex.DALColumn("attachment_type")]
        [DataMember]
        public int AttachmentType { get { return _attachmentType; } set { _attachmentType = value; } }

        private string _attachmentDescription;
        [quateBex.DALColumn("attachment_description")]
        [DataMember]
        public string AttachmentDescription { get { return _attachmentDescription; } set { _attachmentDescription = value; } }

        private string _attachmentFilename;
        [quateBex.DALColumn("attachment_filename")]
        [DataMember]
        public string AttachmentFilename { get { return _attachmentFilename; } set { _attachmentFilename = value; } }

        private int _attachmentFileTypeId;
        [quateBex.DALColumn("attachment_file_type_id")]
        [DataMember]
        public int AttachmentFileTypeId { get { return _attachmentFileTypeId; } set { _attachmentFileTypeId = value; } }

        private string _attachmentText;
        [quateBex.DALColumn("attachment_text")]
        [DataMember]
        public string AttachmentText { get { return _attachmentText; } set { _attachmentText = value; } }

        /// <summary>
        /// Links the attachment to its content item through the content_item_id column.
        /// </summary>
        private int _contentItemId;
        [quateBex.DALColumn("content_item_id")]
        [DataMember]
        public int ContentItemId { get { return _contentItemId; } set { _contentItemId = value; } }

        private bool _deleteInd;
        [quateBex.DALColumn("delete_ind")]
        [DataMember]
        public bool DeleteInd { get { return _deleteInd; } set { _deleteInd = value; } }

        /// <summary>
        /// Unlike the fields above, NewId and TempFilename carry no DALColumn tag, so no column
        /// name is given for them. They are set through serialization or by direct assignment.
        /// </summary>
        private int _newId;
        [DataMember]
        public int NewId { get { return _newId; } set { _newId = value; } }

        private string _tempFilename;
        [DataMember]
        public string TempFilename { get { return _tempFilename; } set { _tempFilename = value; } }

        #endregion // Properties
    }
}
