/*
 * A content entry's place in a page layout, by row, column and cell index, plus its file, sort
 * order and availability. It also provides a lookup of the content group id for a context label
 * and content type, through the school's provider.
 */
using quateBex;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class ContentItem : BaseObj
    {
        #region Properties
        private int _contentId;
        [DALColumn("content_id")]
        [DataMember]
        public int ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }

        private int _contentIndexId;
        [DataMember]
        public int ContentIndexId
        {
            get { return _contentIndexId; }
            set { _contentIndexId = value; }
        }

        private int _sortOrder;
        [DataMember]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        /// <summary>
        /// FileTypeId and Filename have column mappings but no DataMember, so they are filled from
        /// data but left out of WCF messages; ContentIndexId and SortOrder are the reverse.
        /// </summary>
        private int _fileTypeId;
        [DALColumn("file_type_id")]
        public int FileTypeId
        {
            get { return _fileTypeId; }
            set { _fileTypeId = value; }
        }

        private string _filename;
        [DALColumn("filename")]
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        private int _rowIndex;
        [DataMember]
        [DALColumn("row_index")]
        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        private int _columnIndex;
        [DataMember]
        [DALColumn("col_index")]
        public int ColumnIndex
        {
            get { return _columnIndex; }
            set { _columnIndex = value; }
        }

        private int _cellIndex;
        [DataMember]
        [DALColumn("cell_index")]
        public int CellIndex
        {
            get { return _cellIndex; }
            set { _cellIndex = value; }
        }

        /// <summary>
        /// GenericSettings has neither attribute, so it is neither mapped from a column nor
        /// serialized.
        /// </summary>
        private string _genericSettings;
        public string GenericSettings
        {
            get { return _genericSettings; }
            set { _genericSettings = value; }
        }

        private bool _unavailable;
        [DataMember]
        [DALColumn("unavailable")]
        public bool Unavailable
        {
            get { return _unavailable; }
            set { _unavailable = value; }
        }

        private int _layoutId;
        [DataMember]
        [DALColumn("layout_id")]
        public int LayoutId
        {
            get { return _layoutId; }
            set { _layoutId = value; }
        }
        #endregion

        #region APIs
        /// <summary>
        /// Passes contentType straight to TextGroupIDGet; ListItem.ListGroupId is this same call
        /// with the type fixed to "F".
        /// </summary>
        public static int GetContentGroupId(int schoolId, int contextLabelID, string contentType)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(contextLabelID, contentType);
        }
        #endregion         
    }
}
