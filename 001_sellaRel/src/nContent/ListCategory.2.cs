/*
 * Maps a list category row to an object, lists and loads categories, and saves or deletes a
 * category, removing its photo files from disk on delete. Each database call gets a provider for
 * the school from DbProviderFactory and casts it to IDbDataProviderForList. Rows come back as
 * readers that cCBO turns into ListCategory objects, using the DALColumn name on each property.
 * The create, update and delete overrides read school_id.Value, so school_id must be set before
 * any of them runs. The static list and detail methods take the school id as an argument instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Configuration;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using quateBex;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class ListCategory : GroupItem, IListCategory
    {
        #region Private properties
        /// <summary>
        /// Backing field for SecurityRolesXml. It is kept separate because that setter also marks
        /// the object dirty.
        /// </summary>
        private string _securityRolesXml;
        #endregion Private properties

        #region Public properties
        // Determine the field name that .NET will use to bind to your property.
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            // Serialized as "GroupId" but filled from the "id" column. The value is stored in the
            // base class, so base code that reads group_id sees ids set here.
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        //  Determine the field or column name that StoredProc would return to your property.
        [DALColumn("description")]
        [DataMember(Name = "GroupName")]
        public override String group_name
        {
            // Serialized as "GroupName" and filled from the "description" column. The value is
            // stored in the base class, like group_id.
            get
            {
                return base.group_name;
            }
            set
            {
                base.group_name = value;
            }
        }
        /// <summary>
        /// The indicator and size properties below are plain column-mapped values. Unlike
        /// SecurityRolesXml, their setters do not call MakeDirty.
        /// </summary>
        private bool _longDescInd;
        [DALColumn("long_description_ind")]
        [DataMember]
        public bool LongDescriptionInd
        {
            get { return _longDescInd; }
            set { _longDescInd = value; }
        }

        private bool _briefDescInd;
        [DALColumn("brief_description_ind")]
        [DataMember]
        public bool BriefDescriptionInd
        {
            get { return _briefDescInd; }
            set { _briefDescInd = value; }
        }

        private bool _captionInd;
        [DALColumn("caption_ind")]
        [DataMember]
        public bool CaptionInd
        {
            get { return _captionInd; }
            set { _captionInd = value; }
        }

        /// <summary>
        /// The limits are int? so a missing value can stay null instead of becoming 0.
        /// </summary>
        private int? _imageMax;
        [DALColumn("max_image")]
        [DataMember]
        public int? ImageMax
        {
            get { return _imageMax; }
            set { _imageMax = value; }
        }

        private int? _standardMaxHeight;
        [DALColumn("standard_max_height")]
        [DataMember]
        public int? StandardMaxHeight
        {
            get { return _standardMaxHeight; }
            set { _standardMaxHeight = value; }
        }

        private int? _standardMaxWidth;
        [DALColumn("standard_max_width")]
        [DataMember]
        public int? StandardMaxWidth
        {
            get { return _standardMaxWidth; }
            set { _standardMaxWidth = value; }
        }

        private bool _thumbInd;
        [DALColumn("thumb")]
        [DataMember]
        public bool ThumbInd
        {
            get { return _thumbInd; }
            set { _thumbInd = value; }
        }

        private int? _thumbMaxHeight;
        [DALColumn("thumb_max_height")]
        [DataMember]
        public int? ThumbMaxHeight
        {
            get { return _thumbMaxHeight; }
            set { _thumbMaxHeight = value; }
        }

        private int? _thumbMaxWidth;
        [DALColumn("thumb_max_width")]
        [DataMember]
        public int? ThumbMaxWidth
        {
            get { return _thumbMaxWidth; }
            set { _thumbMaxWidth = value; }
        }

        private bool _zoomInd;
        [DALColumn("zoom")]
        [DataMember]
        public bool ZoomInd
        {
            get { return _zoomInd; }
            set { _zoomInd = value; }
        }

        private int? _zoomMaxHeight;
        [DALColumn("zoom_max_height")]
        [DataMember]
        public int? ZoomMaxHeight
        {
            get { return _zoomMaxHeight; }
            set { _zoomMaxHeight = value; }
        }

        private int? _zoomMaxWidth;
        [DALColumn("zoom_max_width")]
        [DataMember]
        public int? ZoomMaxWidth
        {
            get { return _zoomMaxWidth; }
            set { _zoomMaxWidth = value; }
        }

        private string _previewUrl;
        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set { _previewUrl = value; }
        }

        private int _usedIn;
        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn
        {
            get { return _usedIn; }
            set { _usedIn = value; }
        }
        private bool _publicGroupInd;
        [DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd
        {
            get { return _publicGroupInd; }
            set { _publicGroupInd = value; }
        }

        private short _isPublic;
        [DALColumn("is_public")]
        [DataMember]
        public short IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        /// <summary>
        /// The paging values are read from the same row as the category data, so each category in a
        /// ListCategoryList result carries them.
        /// </summary>
        private int _maxPageNum;
        [DALColumn("max_page_num")]
        [DataMember]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set { _maxPageNum = value; }
        }

        private int _totalRows;
        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows
        {
            get { return _totalRows; }
            set { _totalRows = value; }
        }

        /// <summary>
        /// Two DALColumn attributes map this property, one for "security_roles" and one for
        /// "security_roles_xml".
        /// </summary>
        [DALColumn("security_roles")]
        [DataMember]
        [DALColumn("security_roles_xml")]
        [WebApiNotExposed]
        public string SecurityRolesXml
        {
            get
            {
                return _securityRolesXml;
            }
            set
            {
                // MakeDirty runs before the value is stored. It runs even when the new value
                // equals the old one.
                MakeDirty();
                _securityRolesXml = value;
            }
        }
        #endregion Public properties

        #region Public methods
        /// <summary>
        /// rowsPerPage and pageNumber are passed to the provider unchanged, so null values reach
        /// the stored procedure as given. search is passed the same way.
        /// </summary>
        public static List<ListCategory> ListCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId,
                "ListCategory.ListCategoryList",
                ActionType.Read);

            // The cast throws InvalidCastException if the school's provider does not implement
            // IDbDataProviderForList.
            IDbDataProviderForList provider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);


            IDataReader reader =
                provider.ListCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            // The list that FillList builds from the reader is returned as is, with no filtering
            // or sorting here.
            List<ListCategory> references = cCBO.FillList<ListCategory>(reader);

            return references;
        }

        public static ListCategory ListCategoryDetail(int schoolId, int categoryId, int loggedInUserId)
        {
            // The action is logged before categoryId is checked, so calls with an invalid id are
            // still logged.
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId,
                "ListCategoryDetail",
                ActionType.Read);

            // A zero or negative id is rejected with ListObjectNotFound before any database call
            // is made.
            if (categoryId <= 0)
                throw new cBLException("categoryId must be greater than zero.", ExceptionCode.ListObjectNotFound, null);

            IDbDataProviderForList provider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(schoolId);

            return  cCBO.FillType<ListCategory>(provider.ListCategoryDetailView(categoryId, 24));
            
        }

        #endregion Public methods

        #region BaseObj overrides
        /// <summary>
        /// school_id.Value throws InvalidOperationException when school_id is null, so this method
        /// fails before logging if no school is set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId,
                "ListCategory.CreateObject",
                ActionType.Create);

            // The id is reset to 0 before the save. The provider therefore receives this object
            // with id 0, and ListCategorySave is shared with UpdateObject.
            group_id = 0;
            IDbDataProviderForList provider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            // The id returned by the save replaces group_id, so after a create the object holds
            // its new id.
            group_id = provider.ListCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId,
                "ListCategory.UpdateObject",
                ActionType.Update);

            IDbDataProviderForList provider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            // The same save call as CreateObject, but group_id is not reset, so the provider
            // receives the existing id. Whatever id it returns overwrites group_id.
            group_id = provider.ListCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId,
                "ListCategory.DeleteObject",
                ActionType.Delete);

            // The action is logged first, then ids below 1 are rejected before the provider is
            // reached.
            if (group_id < 1)
                throw new cBLException("List Category ID must be not null and greater than zero.", ExceptionCode.ArgumentException);

            IDbDataProviderForList provider = (IDbDataProviderForList)DbProviderFactory.GetDbProvider(school_id.Value);

            // The delete returns a reader whose rows name the photo files to remove. The using
            // block closes the reader once all of its rows have been read.
            using (IDataReader reader = provider.ListCategoryDelete(loggedInUserId, group_id))
            {
                this.RemoveListPhotoFiles(reader);
            }

            return group_id;
        }

        /* Purpose: Removes the list photo files returned for the deleted list category.
         */
        private void RemoveListPhotoFiles(IDataReader reader)
        {
            // The folder is the app setting, then the school id, then "list\". For example, a
            // setting of "D:\img\" with school 7 gives "D:\img\7\list\". If the setting is missing
            // it counts as an empty string, which leaves a relative path.
            string filepath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + this.school_id.Value.ToString() + "\\list\\";
           
            // Reads every row the delete returned. Rows whose file_name is null or DBNull are
            // skipped.
            while (reader.Read())
            {
                // Delete the physical file from the server
                if (reader["file_name"] != null && reader["file_name"] != DBNull.Value)
                {
                    // Errors from File.Delete are swallowed so that one failed file does not stop
                    // the rest. File.Delete does not throw when the file is already gone.
                    try {
                        System.IO.File.Delete(filepath + reader["file_name"]);
                    }
                    catch (Exception)
                    { /* Do nothing, this is a minor error and safe to continue */}
                }
            }
        }
        #endregion BaseObj overrides

    }
    
}
