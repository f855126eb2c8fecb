/*
 * Maps link category rows onto objects, lists and loads them through the link data provider, and
 * saves or deletes them; deleting also removes the category's image files from disk. Nearly every
 * property setter calls MakeDirty before storing, so any assignment, even of an equal value, marks
 * the object changed. The delete runs in two steps: the provider deletes the category and returns
 * a reader of large, thumb and zoom file names, and RemoveLinkPhotoFiles then deletes those files
 * under the school's link folder. None of the loaders set school_id, yet save, update and delete
 * read school_id.Value, so callers must set it first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.IO;
using System.Configuration;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;

namespace sellaRel.nContent
{
    [DataContractAttribute(Namespace = "")]
    public class LinkCategory : GroupItem, ILinkCategory, IBaseObj
    {
        #region Fields
        private Int32 _usedIn;
        private String _previewUrl;
        private String _longDescription;
        private Nullable<Boolean> _publicGroupInd;
        private Int16 _isPublic;
        private String _securityRolesXml;
        private Boolean _fromApp;
        private Int32 _maxPageNum;
        private Int32 _totalRows;
        private bool _longDescriptionInd;
        private Nullable<Int32> _imageMin;
        private Nullable<Int32> _imageMax;
        private Nullable<Int32> _standardMaxHeight;
        private Nullable<Int32> _standardMaxWidth;
        private Boolean _zoom;
        private Nullable<Int32> _zoomMaxHeight;
        private Nullable<Int32> _zoomMaxWidth;
        private Boolean _thumb;
        private Nullable<Int32> _thumbMaxHeight;
        private Nullable<Int32> _thumbMaxWidth;
        #endregion

        #region Properties

        /// <summary>
        /// Passes through to the base id without calling MakeDirty, unlike the other setters; the
        /// save paths assign it directly.
        /// </summary>
        [DALColumn("links_group_id")]
        [DALColumn("id")]
        [WebApiNotExposed]
        [DALColumn("pk")]
        public override Int32 group_id
        {
            get
            {
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }

        /// <summary>
        /// Maps the base group_name from the description columns; like group_id, it does not mark
        /// the object dirty.
        /// </summary>
        [DALColumn("description")]
        [WebApiNotExposed]
        [DALColumn("links_group_description")]
        public override string group_name
        {

            get
            {
                return base.group_name;
            }
            set
            {
                base.group_name = value;
            }
        }

        

        [WebApiNotExposed]
        [DALColumn("long_description")]
        [DataMember]
        public String LongDescription
        {
            get
            {
                return _longDescription;
            }
            set
            {
                // MakeDirty runs before the value is stored and on every set, whether or not the
                // value changed; the setters below follow the same pattern.
                MakeDirty();
                _longDescription = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("long_description_ind")]
        public bool LongDescriptionInd
        {
            get
            {
                return _longDescriptionInd;
            }
            set
            {
                MakeDirty();
                _longDescriptionInd = value;
            }
        }
        [DataMember]         [DALColumn("image_min")]
        [WebApiNotExposed]
        public Nullable<Int32> ImageMin
        {
            get
            {
                return _imageMin;
            }
            set
            {
                MakeDirty();
                _imageMin = value;
            }
        }
        [WebApiNotExposed]
        [DataMember]         [DALColumn("image_max")]
        public Nullable<Int32> ImageMax
        {
            get
            {
                return _imageMax;
            }
            set
            {
                MakeDirty();
                _imageMax = value;
            }
        }
        [WebApiNotExposed]
        [DataMember]         [DALColumn("standard_max_height")]
        public Nullable<Int32> StandardMaxHeight
        {
            get
            {
                return _standardMaxHeight;
            }
            set
            {
                MakeDirty();
                _standardMaxHeight = value;
            }
        }
        [WebApiNotExposed]
        [DALColumn("standard_max_width")]
        [DataMember]
        public Nullable<Int32> StandardMaxWidth
        {
            get
            {
                return _standardMaxWidth;
            }
            set
            {
                MakeDirty();
                _standardMaxWidth = value;
            }
        }

        [WebApiNotExposed]
        [DataMember]         [DALColumn("zoom")]
        public bool Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                MakeDirty();
                _zoom = value;
            }
        }
        [DataMember]         [DALColumn("zoom_max_height")]
        [WebApiNotExposed]
        public Nullable<Int32> ZoomMaxHeight
        {
            get
            {
                return _zoomMaxHeight;
            }
            set
            {
                MakeDirty();
                _zoomMaxHeight = value;
            }
        }
        [DataMember]         [DALColumn("zoom_max_width")]
        [WebApiNotExposed]
        public Nullable<Int32> ZoomMaxWidth
        {
            get
            {
                return _zoomMaxWidth;
            }
            set
            {
                MakeDirty();
                _zoomMaxWidth = value;
            }
        }
        
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("thumb")]
        public bool Thumb
        {
            get
            {
                return _thumb;
            }
            set
            {
                MakeDirty();
                _thumb = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("thumb_max_height")]
        public Nullable<Int32> ThumbMaxHeight
        {
            get
            {
                return _thumbMaxHeight;
            }
            set
            {
                MakeDirty();
                _thumbMaxHeight = value;
            }
        }
        [WebApiNotExposed]
        [DALColumn("thumb_max_width")]
        [DataMember]
        public Nullable<Int32> ThumbMaxWidth
        {
            get
            {
                return _thumbMaxWidth;
            }
            set
            {
                MakeDirty();
                _thumbMaxWidth = value;
            }
        }
        
        /// <summary>
        /// Overridden only to map the base association from group_type_id; it does not call
        /// MakeDirty.
        /// </summary>
        [DALColumn("group_type_id")]
        [WebApiNotExposed]
        public override clEnum.cEnum.AssociationEnum association_id
        {
            get
            {
                return base.association_id;
            }
            set
            {
                base.association_id = value;
            }
        }
        [DataMember]
        [DALColumn("used_in")]
        [WebApiNotExposed]
        public Int32 UsedIn
        {
            
            get
            {
                return _usedIn;
            }
            set
            {
                MakeDirty();
                _usedIn = value;
            }
        }
        [DALColumn("preview_url")]
        [DataMember]
        [WebApiNotExposed]
        public String PreviewUrl
        {
            get
            {
                return _previewUrl;
            }
            set
            {
                MakeDirty();
                _previewUrl = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("public_group_ind")]
        public Nullable<Boolean> PublicGroupInd
        {
            get
            {
                return _publicGroupInd;
            }
            set
            {
                MakeDirty();
                _publicGroupInd = value;
            }
        }
        [DataMember]
        [DALColumn("is_public")]
        [WebApiNotExposed]
        public Int16 IsPublic
        {
            get
            {
                return _isPublic;
            }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }

        [DALColumn("roles")]
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml
        {
            get
            {
                return _securityRolesXml;
            }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }

        [DataMember]
        [WebApiNotExposed]
        [DBNotExposed]
        public Boolean FromApp
        {
            get
            {
                return _fromApp;
            }
            set
            {
                MakeDirty();
                _fromApp = value;
            }
        }
        [WebApiNotExposed]
        [DataMember]         [DALColumn("max_page_num")]
        public Int32 MaxPageNum
        {
            get
            {
                return _maxPageNum;
            }
            set
            {
                MakeDirty();
                _maxPageNum = value;
            }
        }
        [DataMember]
        [DALColumn("total_rows")]
        [WebApiNotExposed]
        public Int32 TotalRows
        {
            get
            {
                return _totalRows;
            }
            set
            {
                MakeDirty();
                _totalRows = value;
            }
        }
        #endregion

        /// <summary>
        /// Uses the calendar provider interface rather than the link one; the items get no
        /// school_id.
        /// </summary>
        public static List<LinkCategory> LinkCategoryPageContentList(Int32 schoolId, Int32 loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).LinkCategoryPageContentList(loggedInUserId);
            List<LinkCategory> linkCategories = cCBO.FillList<LinkCategory>(reader);
            return linkCategories;
        }

        /// <summary>
        /// Search and paging values go to the provider unchanged; school_id is not set on the
        /// items.
        /// </summary>
        public static List<LinkCategory> LinkCategoryList(Int32 schoolId, Int32 loggedInUserId, String search, Int32? rowsPerPage, Int32? pageNumber)
        {
            IDataReader reader = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(schoolId)).LinkCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<LinkCategory> linkCategories = cCBO.FillList<LinkCategory>(reader);
            return linkCategories;
        }

        /// <summary>
        /// Fills one category by id; the provider also receives a fixed second argument of 2, and
        /// school_id is not set on the result.
        /// </summary>
        public static LinkCategory LinkCategoryDetailView(Int32 schoolId, Int32 categoryId,Int32 loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(schoolId)).LinkCategoryDetailView(categoryId,2);
            LinkCategory category = cCBO.FillType<LinkCategory>(reader);
            return category;
        }

        #region IBaseObj Members
        /// <summary>
        /// Resets group_id to 0 before the save, then stores the id the provider returns, which is
        /// also the return value.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
           

            this.group_id = 0;
            this.group_id = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value)).LinkCategorySave(loggedInUserId, this);
           
            return this.group_id;
        }

        /// <summary>
        /// Same provider save as CreateObject, but the current id is kept, so the provider receives
        /// the existing group_id.
        /// </summary>
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            this.group_id = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value)).LinkCategorySave(loggedInUserId, this);
            
            return this.group_id;
        }

        /// <summary>
        /// The id check comes first, so no database call or file deletion happens for an id below
        /// 1.
        /// </summary>
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            if (this.group_id < 1)
            {
                throw new cBLException(
                    "Link Category ID must be not null and greater than zero.",
                    ExceptionCode.PrimaryKeyViolation);
            }
            using (IDataReader reader = ((IDbDataProviderForLink)DbProviderFactory.GetDbProvider(school_id.Value)).LinkCategoryDelete(loggedInUserId, this.group_id))
            {
                // Files are removed only after the database delete returns; if the delete throws, no
                // file is touched.
                RemoveLinkPhotoFiles(reader);
            }
            return this.group_id;
        }

        /// <summary>
        /// Deletes up to three image files for each row read. Example: with ftpimagesPhysicalPath
        /// set to C:\img\ and school_id 7, the folder is C:\img\7\link\, so a large_filename of
        /// a.jpg deletes C:\img\7\link\a.jpg when it exists.
        /// </summary>
        private void RemoveLinkPhotoFiles(IDataReader reader)
        {
            // Plain concatenation, so the app setting must end with a path separator. A missing
            // setting reads as null and concatenates as an empty string, leaving a path relative
            // to the working directory.
            string LinkImagePath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString() + @"\link\";
            while (reader.Read())
            {
                // A database NULL arrives as DBNull.Value, which is not null, so this test passes.
                // The name then concatenates as an empty string, the path is the folder itself,
                // and File.Exists returns false for a folder, so nothing is deleted.
                if (reader["large_filename"] != null)
                {
                    // Missing files are skipped, so a row naming a file that is already gone
                    // causes no error.
                    if (File.Exists(LinkImagePath + reader["large_filename"]))
                        File.Delete(LinkImagePath + reader["large_filename"]);
                }    
                if (reader["thumb_filename"] != null)
                {
                    if (File.Exists(LinkImagePath + reader["thumb_filename"]))
                        File.Delete(LinkImagePath + reader["thumb_filename"]);
                }
                if (reader["zoom_filename"] != null)
                {
                    if (File.Exists(LinkImagePath + reader["zoom_filename"]))
                        File.Delete(LinkImagePath + reader["zoom_filename"]);
                }

            }
        }

        #endregion
    }

}
