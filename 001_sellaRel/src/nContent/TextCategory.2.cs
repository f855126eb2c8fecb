/*
 * Defines business objects for content grouping. TextCategory is a GroupItem whose properties are
 * mapped to database columns through DALColumn attributes; cCBO fills it from readers returned by
 * the school's database provider. Its static list and detail methods log a read action and then
 * fill objects. Its CreateObject and UpdateObject overrides log the action, save through the same
 * provider method and take the returned id as group_id. ContentGroup and ContentItem mostly carry
 * values as data contracts. ContentItem adds one lookup that passes straight through to the
 * provider.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nContent
{
    /// <summary>
    /// Each DALColumn attribute names the reader column that fills its property. FromApp carries
    /// DBNotExposed instead of a column name.
    /// </summary>
    public class TextCategory : sellaRel.nCommon.GroupItem, ITextCategory
    {
        private int _group_id;
        private string _group_name;
        private int _usedIn;
        private string _previewUrl;
        /// <summary>
        /// Nullable so that a missing column value can stay distinct from false; the other nullable
        /// fields below follow the same pattern.
        /// </summary>
        private bool? _publicGroupInd;
        private short _isPublic;
        private string _securityRolesXml;
        /// <summary>
        /// Set explicitly to false, which is also the default for bool.
        /// </summary>
        private bool _fromApp = false;
        /// <summary>
        /// MaxPageNum and TotalRows receive paging figures from the list query's columns. They are
        /// not sent back through any save shown here.
        /// </summary>
        private int _maxPageNum;
        private int _totalRows;
        private int? _imageMax;
        private bool? _captionInd;
        private int? _standardMaxHeight;
        private int? _standardMaxWidth;
        private int? _zoomMaxHeight;
        private int? _zoomMaxWidth;
        private int? _thumbMaxHeight;
        private int? _thumbMaxWidth;
        private bool? _thumbInd;
        private bool? _zoomInd;

        /// <summary>
        /// group_id carries two column names, "pk" and "id", so the value can come from a result
        /// set that uses either name.
        /// </summary>
        [DALColumn("pk")]
        [DataMember]
        [DALColumn("id")]
        public override int group_id
        {
            get { return _group_id; }
            set { _group_id = value; }
        }

        [DataMember]
        [DALColumn("description")]
        public override string group_name
        {
            get { return _group_name; }
            set { _group_name = value; }
        }

        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn
        {
            get { return _usedIn; }
            set { _usedIn = value; }
        }

        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set { _previewUrl = value; }
        }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool? PublicGroupInd
        {
            get { return _publicGroupInd; }
            set { _publicGroupInd = value; }
        }

        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        [DALColumn("security_roles")]
        [DataMember]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set { _securityRolesXml = value; }
        }

        [DBNotExposed]
        [DataMember]
        public bool FromApp
        {
            get { return _fromApp; }
            set { _fromApp = value; }
        }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set { _maxPageNum = value; }
        }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows
        {
            get { return _totalRows; }
            set { _totalRows = value; }
        }

        [DataMember]
        [DALColumn("image_max")]
        public int? ImageMax
        {
            get { return _imageMax; }
            set { _imageMax = value; }
        }

        [DataMember]
        [DALColumn("caption_ind")]
        public bool? CaptionInd
        {
            get { return _captionInd; }
            set { _captionInd = value; }
        }

        [DataMember]
        [DALColumn("standard_max_height")]
        public int? StandardMaxHeight
        {
            get { return _standardMaxHeight; }
            set { _standardMaxHeight = value; }
        }

        [DataMember]
        [DALColumn("standard_max_width")]
        public int? StandardMaxWidth
        {
            get { return _standardMaxWidth; }
            set { _standardMaxWidth = value; }
        }

        [DataMember]
        [DALColumn("zoom_max_height")]
        public int? ZoomMaxHeight
        {
            get { return _zoomMaxHeight; }
            set { _zoomMaxHeight = value; }
        }

        [DataMember]
        [DALColumn("zoom_max_width")]
        public int? ZoomMaxWidth
        {
            get { return _zoomMaxWidth; }
            set { _zoomMaxWidth = value; }
        }

        [DALColumn("thumb_max_height")]
        [DataMember]
        public int? ThumbMaxHeight
        {
            get { return _thumbMaxHeight; }
            set { _thumbMaxHeight = value; }
        }

        [DALColumn("thumb_max_width")]
        [DataMember]
        public int? ThumbMaxWidth
        {
            get { return _thumbMaxWidth; }
            set { _thumbMaxWidth = value; }
        }

        [DALColumn("thumb")]
        [DataMember]
        public bool? ThumbInd
        {
            get { return _thumbInd; }
            set { _thumbInd = value; }
        }

        [DALColumn("zoom")]
        [DataMember]
        public bool? ZoomInd
        {
            get { return _zoomInd; }
            set { _zoomInd = value; }
        }

        /// <summary>
        /// rowsPerPage and pageNumber are passed to the provider unchanged, including null. The
        /// action is logged before the query runs, so a failed query is still recorded as a read.
        /// </summary>
        public static List<TextCategory> TextCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "TextCategoryList", cEnum.ActionType.Read);

            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).TextCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            return cCBO.FillList<TextCategory>(dr);
        }

        /// <summary>
        /// Id and contentId are both forwarded to the provider. FillType builds one TextCategory
        /// from the returned reader.
        /// </summary>
        public static TextCategory TextCategoryDetail(int schoolId, int loggedInUserId, int Id, int contentId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "TextCategoryDetail", cEnum.ActionType.Read);

            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).TextCategoryDetail(loggedInUserId, Id, contentId);
            return cCBO.FillType<TextCategory>(dr);
        }

        /// <summary>
        /// group_id is zeroed before the shared TextCategorySave call, so the provider receives
        /// this object with id 0 on create. The id it returns then replaces the field.
        /// school_id.Value throws InvalidOperationException if school_id has no value, before any
        /// logging or saving happens.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "TextCategory.CreateObject", cEnum.ActionType.Create);
            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).TextCategorySave(loggedInUserId, this);
            return group_id;
        }

        /// <summary>
        /// Unlike CreateObject, the current group_id is kept, so the same save call receives the
        /// existing id. The provider's return value still overwrites group_id.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "TextCategory.UpdateObject", cEnum.ActionType.Update);
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).TextCategorySave(loggedInUserId, this);
            return group_id;
        }
    }

    /// <summary>
    /// Publish and expire moments are each stored as a DateTime plus a separate TimeSpan, and
    /// nothing here combines them. Every property is a DataMember.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ContentGroup : BaseObj
    {
        private int _announcementId;
        private int _announcementIndexId;
        private int _type;
        private int _groupId;
        private int _contextLabelId;
        private int _contextValue;
        private Boolean _selected;
        private Boolean _primaryInd;
        private int _sort;
        private DateTime _publishDate;
        private TimeSpan _publishTime;
        private DateTime _expireDate;
        private TimeSpan _expireTime;
        private int _contentItemId;

        [DataMember]
        public int AnnouncementId
        {
            get { return _announcementId; }
            set { _announcementId = value; }
        }

        [DataMember]
        public int AnnouncementIndexId
        {
            get { return _announcementIndexId; }
            set { _announcementIndexId = value; }
        }

        [DataMember]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [DataMember]
        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        [DataMember]
        public int ContextLabelId
        {
            get { return _contextLabelId; }
            set { _contextLabelId = value; }
        }

        [DataMember]
        public int ContextValue
        {
            get { return _contextValue; }
            set { _contextValue = value; }
        }

        [DataMember]
        public Boolean Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        [DataMember]
        public Boolean PrimaryInd
        {
            get { return _primaryInd; }
            set { _primaryInd = value; }
        }

        [DataMember]
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        [DataMember]
        public DateTime PublishDate
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        [DataMember]
        public DateTime ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        [DataMember]
        public TimeSpan PublishTime
        {
            get { return _publishTime; }
            set { _publishTime = value; }
        }

        [DataMember]
        public TimeSpan ExpireTime
        {
            get { return _expireTime; }
            set { _expireTime = value; }
        }

        [DataMember]
        public int ContentItemId
        {
            get { return _contentItemId; }
            set { _contentItemId = value; }
        }
    }

    /// <summary>
    /// Only ContentId, ContentIndexId and SortOrder are data members, so the data contract
    /// serializer leaves out the file, grid position and settings properties.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ContentItem : BaseObj
    {
        private int _contentId;
        private int _contentIndexId;
        private int _sortOrder;
        private int _fileTypeId;
        private string _filename;
        private int _rowIndex;
        private int _columnIndex;
        private int _cellIndex;
        private string _genericSettings;

        [DataMember]
        public int ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }

        [DataMember]
        public int ContentIndexId
        {
            get { return _contentIndexId; }
            set { _contentIndexId = value; }
        }

        [DataMember]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        /// <summary>
        /// FileTypeId and Filename have column names for database filling but no DataMember, so
        /// they are not serialized in the data contract.
        /// </summary>
        [DALColumn("file_type_id")]
        public int FileTypeId
        {
            get { return _fileTypeId; }
            set { _fileTypeId = value; }
        }

        [DALColumn("filename")]
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// RowIndex, ColumnIndex, CellIndex and GenericSettings have neither a column name nor a
        /// DataMember, so they are set only from code.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public int ColumnIndex
        {
            get { return _columnIndex; }
            set { _columnIndex = value; }
        }

        public int CellIndex
        {
            get { return _cellIndex; }
            set { _cellIndex = value; }
        }

        public string GenericSettings
        {
            get { return _genericSettings; }
            set { _genericSettings = value; }
        }

        /// <summary>
        /// The school id selects the provider. The label id and content type go to TextGroupIDGet,
        /// and its result is returned unchanged.
        /// </summary>
        public static int GetContentGroupId(int schoolId, int contextLabelID, string contentType)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet(
                contextLabelID,
                contentType
                );
        }
    }
}
