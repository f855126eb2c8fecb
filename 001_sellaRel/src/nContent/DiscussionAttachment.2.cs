/*
 * Carries one attachment of a discussion content item as a plain data object: each property reads
 * and writes its own private field with no checks, and most are tied to a database column by
 * DALColumn and exposed to serializers by DataMember. NewId and TempFilename are serialized but
 * carry no column mapping.
 */
using quateBex;
using System.Runtime.Serialization;
using sellaRel.nCommon;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class DiscussionAttachment : BaseObj
    {
        /// <summary>
        /// Backing fields start at the type defaults, so an unset attachment has ids of 0,
        /// DeleteInd false and null strings.
        /// </summary>
        private int _attachmentId;
        private int _attachmentType;
        private string _attachmentDescription;
        private string _attachmentFilename;
        private int _attachmentFileTypeId;
        private string _attachmentText;
        private int _contentItemId;
        private bool _deleteInd;
        private int _newId;
        private string _tempFilename;

        [DataMember]
        [DALColumn("attachment_id")]
        public int AttachmentId
        {
            get
            {
                return _attachmentId;
            }
            set
            {
                // Any value, including zero or a negative number, is stored as given.
                _attachmentId = value;
            }
        }

        [DataMember]
        [DALColumn("attachment_type")]
        public int AttachmentType
        {
            get
            {
                return _attachmentType;
            }
            set
            {
                _attachmentType = value;
            }
        }

        [DataMember]
        [DALColumn("attachment_description")]
        public string AttachmentDescription
        {
            get
            {
                return _attachmentDescription;
            }
            set
            {
                _attachmentDescription = value;
            }
        }

        [DataMember]
        [DALColumn("attachment_filename")]
        public string AttachmentFilename
        {
            get
            {
                return _attachmentFilename;
            }
            set
            {
                _attachmentFilename = value;
            }
        }

        [DataMember]
        [DALColumn("attachment_file_type_id")]
        public int AttachmentFileTypeId
        {
            get
            {
                return _attachmentFileTypeId;
            }
            set
            {
                _attachmentFileTypeId = value;
            }
        }

        [DALColumn("attachment_text")]
        [DataMember]
        public string AttachmentText
        {
            get
            {
                return _attachmentText;
            }
            set
            {
                _attachmentText = value;
            }
        }

        /// <summary>
        /// Links the attachment to its content item through the content_item_id column.
        /// </summary>
        [DALColumn("content_item_id")]
        [DataMember]
        public int ContentItemId
        {
            get
            {
                return _contentItemId;
            }
            set
            {
                _contentItemId = value;
            }
        }

        /// <summary>
        /// Maps the delete_ind column; setting it only changes this field, and nothing is removed
        /// here.
        /// </summary>
        [DALColumn("delete_ind")]
        [DataMember]
        public bool DeleteInd
        {
            get
            {
                return _deleteInd;
            }
            set
            {
                _deleteInd = value;
            }
        }

        /// <summary>
        /// Unlike the properties above, this one has no DALColumn, so it is not tied to a database
        /// column by name; it is still sent to serializers.
        /// </summary>
        [DataMember]
        public int NewId
        {
            get 
            { 
                return _newId; 
            }
            set 
            { 
                _newId = value;
            }
        }

        /// <summary>
        /// Like NewId, a serialized value without a column mapping; the string is kept as passed,
        /// with no path or extension handling.
        /// </summary>
        [DataMember]
        public string TempFilename
        {
            get
            {
                return _tempFilename;
            }
            set
            {
                _tempFilename = value;
            }
        }
        
    }
}
