/*
 * Represents a link category as a group item whose properties map to database columns and
 * serialize by data contract, while being kept off the web API. Static methods read lists or a
 * single category for one school: each logs the action, gets that school's provider, and turns the
 * returned reader into objects with cCBO. The create, update and delete overrides log the action
 * and hand the object to the link provider. After a delete, the provider's reader lists the photo
 * files of the category's links, and those files are deleted from disk.
 */
namespace sellaRel.nContent
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using System.IO;
    using System.Configuration;
    using sellaRel.nCommon;
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nContent;
    using quateBex.nDalInterfaces;
    using quateBex.nDalInterfaces.nContent;
    using clEnum.cEnum;


    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization. The three overrides
    /// of base properties carry only column mappings and the API exclusion.
    /// </summary>
    [DataContract(Namespace = "")]
    public class LinkCategory : GroupItem, ILinkCategory, IBaseObj
    {
        /// <summary>
        /// Keeps the value in the base class and only remaps it to the links_group_id column.
        /// Unlike the properties declared below, setting it does not call MakeDirty.
        /// </summary>
        [DALColumn("links_group_id", "id", "pk")]
        [WebApiNotExposed]
        public override int group_id { get { return base.group_id; } set { base.group_id = value; } }
        /// <summary>
        /// Same pattern as group_id: the base property is stored as is, and only its column mapping
        /// changes to links_group_description.
        /// </summary>
        [DALColumn("links_group_description", "description")]
        [WebApiNotExposed]
        public override string group_name { get { return base.group_name; } set { base.group_name = value; } }

        /// <summary>
        /// Backing field for LongDescription. Its setter, like every setter below that has its own
        /// backing field, calls MakeDirty before storing the value.
        /// </summary>
        private string _longDescription;
        [DataMember]
        [DALColumn("long_description")]
        [WebApiNotExposed]
        public string LongDescription
        {
            get { return _longDescription; }
            set
            {
                // MakeDirty runs on every assignment, even when the value does not change, so any
                // set marks the object as changed.
                MakeDirty();
                _longDescription = value;
            }
        }

        private bool _longDescriptionInd;
        [DataMember]
        [DALColumn("long_description_ind")]
        [WebApiNotExposed]
        public bool LongDescriptionInd
        {
            get { return _longDescriptionInd; }
            set
            {
                MakeDirty();
                _longDescriptionInd = value;
            }
        }

        /// <summary>
        /// The image and size limits below are nullable, so each one can be left without a value
        /// rather than forced to zero.
        /// </summary>
        private int? _imageMin;
        [DataMember]
        [DALColumn("image_min")]
        [WebApiNotExposed]
        public int? ImageMin
        {
            get { return _imageMin; }
            set
            {
                MakeDirty();
                _imageMin = value;
            }
        }

        private int? _imageMax;
        [DataMember]
        [DALColumn("image_max")]
        [WebApiNotExposed]
        public int? ImageMax
        {
            get { return _imageMax; }
            set
            {
                MakeDirty();
                _imageMax = value;
            }
        }

        private int? _standardMaxHeight;
        [DataMember]
        [DALColumn("standard_max_height")]
        [WebApiNotExposed]
        public int? StandardMaxHeight
        {
            get { return _standardMaxHeight; }
            set
            {
                MakeDirty();
                _standardMaxHeight = value;
            }
        }

        private int? _standardMaxWidth;
        [DataMember]
        [DALColumn("standard_max_width")]
        [WebApiNotExposed]
        public int? StandardMaxWidth
        {
            get { return _standardMaxWidth; }
            set
            {
                MakeDirty();
                _standardMaxWidth = value;
            }
        }

        /// <summary>
        /// Zoom and Thumb are plain flags kept apart from their nullable height and width limits. A
        /// flag can be set while its limits stay null.
        /// </summary>
        private bool _zoom;
        [DataMember]
        [DALColumn("zoom")]
        [WebApiNotExposed]
        public bool Zoom
        {
            get { return _zoom; }
            set
            {
                MakeDirty();
                _zoom = value;
            }
        }

        private int? _zoomMaxHeight;
        [DataMember]
        [DALColumn("zoom_max_height")]
        [WebApiNotExposed]
        public int? ZoomMaxHeight
        {
            get { return _zoomMaxHeight; }
            set
            {
                MakeDirty();
                _zoomMaxHeight = value;
            }
        }

        private int? _zoomMaxWidth;
        [DataMember]
        [DALColumn("zoom_max_width")]
        [WebApiNotExposed]
        public int? ZoomMaxWidth
        {
            get { return _zoomMaxWidth; }
            set
            {
                MakeDirty();
                _zoomMaxWidth = value;
            }
        }

        private bool _thumb;
        [DataMember]
        [DALColumn("thumb")]
        [WebApiNotExposed]
        public bool Thumb
        {
            get { return _thumb; }
            set
            {
                MakeDirty();
                _thumb = value;
            }
        }

        private int? _thumbMaxHeight;
        [DataMember]
        [DALColumn("thumb_max_height")]
        [WebApiNotExposed]
        public int? ThumbMaxHeight
        {
            get { return _thumbMaxHeight; }
            set
            {
                MakeDirty();
                _thumbMaxHeight = value;
            }
        }

        private int? _thumbMaxWidth;
        [DataMember]
        [DALColumn("thumb_max_width")]
        [WebApiNotExposed]
        public int? ThumbMaxWidth
        {
            get { return _thumbMaxWidth; }
            set
            {
                MakeDirty();
                _thumbMaxWidth = value;
            }
        }

        
        /// <summary>
        /// The inherited association value is mapped to the group_type_id column and stored in the
        /// base class. As with the other overrides, setting it does not call MakeDirty.
        /// </summary>
        [DALColumn("group_type_id")]
        [WebApiNotExposed]
        public override AssociationEnum association_id { get { return base.association_id; } set { base.association_id = value; } }

        private int _usedIn;
        [DataMember]
        [DALColumn("used_in")]
        [WebApiNotExposed]
        public int UsedIn
        {
            get { return _usedIn; }
            set
            {
                MakeDirty();
                _usedIn = value;
            }
        }

        private string _previewUrl;
        [DataMember]
        [DALColumn("preview_url")]
        [WebApiNotExposed]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set
            {
                MakeDirty();
                _previewUrl = value;
            }
        }

        /// <summary>
        /// PublicGroupInd (a nullable bool) and IsPublic (an Int16) map to two separate columns,
        /// public_group_ind and is_public.
        /// </summary>
        private bool? _publicGroupInd;
        [DataMember]
        [DALColumn("public_group_ind")]
        [WebApiNotExposed]
        public bool? PublicGroupInd
        {
            get { return _publicGroupInd; }
            set
            {
                MakeDirty();
                _publicGroupInd = value;
            }
        }

        private Int16 _isPublic;
        [DataMember]
        [DALColumn("is_public")]
        [WebApiNotExposed]
        public Int16 IsPublic
        {
            get { return _isPublic; }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }

        /// <summary>
        /// Holds the security_roles column as a string. The class itself does not parse it.
        /// </summary>
        private string _securityRolesXml;
        [DataMember]
        [DALColumn("security_roles", "roles")]
        [WebApiNotExposed]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }
        
        /// <summary>
        /// DBNotExposed keeps this flag out of the column mapping, so it is still serialized but is
        /// never read from or written to the database. It defaults to false.
        /// </summary>
        private bool _fromApp = false;
        [DataMember]
        [DBNotExposed]
        [WebApiNotExposed]
        public bool FromApp
        {
            get { return _fromApp; }
            set
            {
                MakeDirty();
                _fromApp = value;
            }
        }

        /// <summary>
        /// Starts at 0 and keeps that value unless a max_page_num column is filled in.
        /// </summary>
        private int _maxPageNum = 0;
        [DataMember]
        [DALColumn("max_page_num")]
        [WebApiNotExposed]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set
            {
                MakeDirty();
                _maxPageNum = value;
            }
        }

        /// <summary>
        /// Starts at 0 and keeps that value unless a total_rows column is filled in.
        /// </summary>
        private int _totalRows = 0;
        [DALColumn("total_rows")]
        [WebApiNotExposed]
        [DataMember]
        public int TotalRows
        {
            get { return _totalRows; }
            set
            {
                MakeDirty();
                _totalRows = value;
            }
        }

        #region " Page Content "
        /// <summary>
        /// The factory's provider is cast here to the calendar provider interface, but to the link
        /// interface in the other methods. The same object must therefore implement both, or the
        /// cast throws InvalidCastException.
        /// </summary>
        public static List<LinkCategory> LinkCategoryPageContentList(Int32 schoolId, Int32 loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LinkCategoryPageContentList", ActionType.ReadOnly);
            IDbDataProviderForCalendar prov = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = prov.LinkCategoryPageContentList(loggedInUserId);
            List<LinkCategory> linkCategoryPageContents = cCBO.FillList<LinkCategory>(reader);
            return linkCategoryPageContents;
        }
        /// <summary>
        /// The search text and the nullable paging values go to the provider unchanged. Filtering
        /// and paging therefore happen at the data layer, and null means whatever the provider does
        /// with null.
        /// </summary>
        public static List<LinkCategory> LinkCategoryList(Int32 schoolId, Int32 loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LinkCategoryList", ActionType.ReadOnly);
            IDbDataProviderForLink prov = (IDbDataProviderForLink)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = prov.LinkCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<LinkCategory> linkCategoryPageContents = cCBO.FillList<LinkCategory>(reader);
            return linkCategoryPageContents;
        }
        #endregion


        /// <summary>
        /// loggedInUserId is used only for logging here; the provider call gets a fixed role id
        /// rather than the user. FillType builds a single LinkCategory from the reader.
        /// </summary>
        public static LinkCategory LinkCategoryDetailView(Int32 schoolId, int categoryId, Int32 loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LinkCategoryDetailView", ActionType.ReadOnly);
            IDbDataProviderForLink prov = (IDbDataProviderForLink) DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = prov.LinkCategoryDetailView(categoryId, 2); //Default RoleId is 2.
            LinkCategory linkCategory = cCBO.FillType<LinkCategory>(reader);
            return linkCategory;
        }

        /// <summary>
        /// school_id.Value throws InvalidOperationException if no school is set. This happens
        /// before any logging or save.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "LinkCategory.CreateObject", ActionType.Update);
            // group_id is cleared before the save so the provider gets the object without its old
            // id. The id returned by the save then replaces it and is also returned.
            group_id = 0;
            IDbDataProviderForLink prov = (IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value);
            group_id = prov.LinkCategorySave(loggedInUserId, this);
            return group_id;
        }

        /// <summary>
        /// Uses the same save call as CreateObject but keeps the current group_id. The returned id
        /// is written back, so the object reflects what the provider reports.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "LinkCategory.UpdateObject", ActionType.Update);
            IDbDataProviderForLink prov = (IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value);
            group_id = prov.LinkCategorySave(loggedInUserId, this);
            return group_id;
        }

        /// <summary>
        /// Logging happens before the id check, so a rejected delete is still logged as an update
        /// action.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "LinkCategory.DeleteObject", ActionType.Update);
            // Ids of 0 or less are rejected before any provider call, so a category that was never
            // saved cannot reach LinkCategoryDelete.
            if(group_id < 1)
                throw new nBlExceptions.cBLException("Link Category ID must be not null and greater than zero.", nBlExceptions.ExceptionCode.EntityArgumentException);
            IDbDataProviderForLink prov = (IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value);
            // The reader is disposed only after every file row has been processed. The method then
            // returns the id of the deleted category.
            using (IDataReader reader = prov.LinkCategoryDelete(loggedInUserId, group_id))
            {
                #region " Remove the Large, Thumb and Zoom Photos related to this category's links."
                RemoveLinkPhotoFiles(reader);
                #endregion
            }

            return group_id;
        }

        /// <summary>
        /// Each reader row stands for one link, and its large, thumb and zoom file names are
        /// handled independently. A missing file under one name does not stop the others from being
        /// deleted.
        /// </summary>
        private void RemoveLinkPhotoFiles( IDataReader reader)
        {
            // Builds the folder as the configured path, then the school id, then link. For
            // example, a setting of D:\img\ and school 12 give D:\img\12\link\. A missing setting
            // is null and concatenates as empty, which leaves a relative path.
            String sLinkPath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString() + "\\link\\";

            while (reader.Read())
            {
                // File.Exists lets a file name whose file is already gone be skipped instead of
                // making File.Delete fail. The column value is turned into a string by the
                // concatenation.
                if (reader["large_filename"] != null && File.Exists(sLinkPath + reader["large_filename"]))
                {
                    File.Delete(sLinkPath + reader["large_filename"]);
                }
                if (reader["thumb_filename"] != null && File.Exists(sLinkPath + reader["thumb_filename"]))
                {
                    File.Delete(sLinkPath + reader["thumb_filename"]);
                }
                if (reader["zoom_filename"] != null && File.Exists(sLinkPath + reader["zoom_filename"]))
                {
                    File.Delete(sLinkPath + reader["zoom_filename"]);
                }
            }
        }
    }
}
