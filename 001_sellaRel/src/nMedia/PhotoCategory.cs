/*
 * Maps photo-category rows into objects, either lists or single records, and runs create, update
 * and delete through the school's database provider, removing a deleted category's image files
 * from disk. MediaPageCategoriesGet fills out its category list so that each non-zero association
 * and group pair has a Photo entry and entries for content values 165 and 167, adding shallow
 * clones where any are missing. PhotoCategoryExtended first picks categories by the caller's
 * permission, builds an XML filter from them and loads albums. A CallbackHandler then hangs each
 * album on the category whose group_id matches. Static Clone gives a deep copy by binary
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using System.Data;
using quateBex;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using quateBex.nBusObjInterfaces.nMedia;
using sellaRel.nBlExceptions;
using clEnum.cEnum;
using Newtonsoft.Json;

namespace sellaRel.nMedia
{
    /// <summary>
    /// Most settings come in pairs, a camelCase property carrying the DALColumn and DataMember
    /// attributes and a snake_case property that holds the value, both reading and writing one
    /// backing field, so a value set through either name is seen through the other.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class PhotoCategory : sellaRel.nCommon.GroupItem, quateBex.nBusObjInterfaces.nMedia.IPhotoCategory
    {
        #region Constructors

        public PhotoCategory()
            : base() { }

        #endregion

        #region Public Properties

        #region Model's Properties

        /// <summary>
        /// The content type as an enum, held apart from the int ContentId that is mapped from the
        /// content_id column; MediaPageCategoriesGet tests this enum and sets both on the clones it
        /// adds.
        /// </summary>
        [WebApiNotExposed]
        public ContentEnum content_id
        {
            get { return _content_id; }
            set { _content_id = value; }
        }

        /// <summary>
        /// Both category_id and group_id are declared as source columns for this one backing field.
        /// </summary>
        [DALColumn("category_id")]
        [DALColumn("group_id")]
        [System.Runtime.Serialization.DataMember()]
        public override int group_id
        {
            get { return m_iGroupId; }
            set { m_iGroupId = value; }
        }
        [DALColumn("long_description_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool categoryDescriptionsEnabled
        {
            get { return category_descriptions_enabled; }
            set { category_descriptions_enabled = value; }
        }

        public bool category_descriptions_enabled
        {
            get { return _category_description_enabled; }
            set { _category_description_enabled = value; }
        }

        [DALColumn("max_photo")]
        [System.Runtime.Serialization.DataMember()]
        public int imageMax
        {
            get { return m_iImagesMax; }
            set { m_iImagesMax = value; }
        }
        [DALColumn("photo_title_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool imageTitlesEnabled
        {
            get { return image_titles_enabled; }
            set { image_titles_enabled = value; }
        }
        public bool image_titles_enabled
        {
            get { return _image_titles_enabled; }
            set { _image_titles_enabled = value; }
        }

        [DALColumn("photo_caption_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool imageCaptionsEnabled
        {
            get { return image_captions_enabled; }
            set { image_captions_enabled = value; }
        }
        public bool image_captions_enabled
        {
            get { return _image_captions_enabled; }
            set { _image_captions_enabled = value; }
        }

        [DALColumn("photo_description_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool imageDescriptionsEnabled
        {
            get { return image_descriptions_enabled; }
            set { image_descriptions_enabled = value; }
        }
        public bool image_descriptions_enabled
        {
            get { return _image_descriptions_enabled; }
            set { _image_descriptions_enabled = value; }
        }

        /// <summary>
        /// The six size setters ignore zero or negative input and keep the value already held, so
        /// standardWidth = 0 leaves 320 in place; unset sizes stay at 320 for standard, 800 for
        /// zoom and 80 for thumb.
        /// </summary>
        private int _image_width_standard = 320;
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("standard_max_width")]
        public int standardWidth
        {
            get { return standard_width; }
            set { standard_width = value; }
        }
        public int standard_width
        {
            get { return _image_width_standard; }
            set
            {
                if (value > 0)
                    _image_width_standard = value;
            }
        }
        private int _image_height_standard = 320;
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("standard_max_height")]
        public int standardHeight
        {
            get { return standard_height; }
            set { standard_height = value; }
        }
        public int standard_height
        {
            get { return _image_height_standard; }
            set
            {
                if (value > 0)
                    _image_height_standard = value;
            }
        }

        /// <summary>
        /// Zoom sizes start at 800 by 800 and, like the others, accept only positive values.
        /// </summary>
        private int _image_width_zoom = 800;
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("zoom_max_width")]
        public int zoomWidth
        {
            get { return zoom_width; }
            set { zoom_width = value; }
        }
        public int zoom_width
        {
            get { return _image_width_zoom; }
            set
            {
                if (value > 0)
                    _image_width_zoom = value;
            }
        }
        private int _image_height_zoom = 800;
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("zoom_max_height")]
        public int zoomHeight
        {
            get { return zoom_height; }
            set { zoom_height = value; }
        }
        public int zoom_height
        {
            get { return _image_height_zoom; }
            set
            {
                if (value > 0)
                    _image_height_zoom = value;
            }
        }

        /// <summary>
        /// Thumbnail sizes start at 80 by 80; a value of -5 or 0 is dropped and the last positive
        /// value stays.
        /// </summary>
        private int _image_width_thumb = 80;
        [DALColumn("thumb_max_width")]
        [System.Runtime.Serialization.DataMember()]
        public int thumbWidth
        {
            get { return thumb_width; }
            set { thumb_width = value; }
        }
        public int thumb_width
        {
            get { return _image_width_thumb; }
            set
            {
                if (value > 0)
                    _image_width_thumb = value;
            }
        }
        private int _image_height_thumb = 80;
        [DALColumn("thumb_max_height")]
        [System.Runtime.Serialization.DataMember()]
        public int thumbHeight
        {
            get { return thumb_height; }
            set { thumb_height = value; }
        }
        public int thumb_height
        {
            get { return _image_height_thumb; }
            set
            {
                if (value > 0)
                    _image_height_thumb = value;
            }
        }

        [DALColumn("thumb_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool thumbEnabled
        {
            get { return thumb_enabled; }
            set { thumb_enabled = value; }
        }
        public bool thumb_enabled
        {
            get { return _thumb_enabled; }
            set { _thumb_enabled = value; }
        }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("zoom_ind")]
        public bool zoomEnabled
        {
            get { return zoom_enabled; }
            set { zoom_enabled = value; }
        }
        public bool zoom_enabled
        {
            get { return _zoom_enabled; }
            set { _zoom_enabled = value; }
        }

        [WebApiNotExposed]
        [DALColumn("association_id")]
        [System.Runtime.Serialization.DataMember()]
        public int AssociationId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [WebApiNotExposed]
        [DALColumn("content_id")]
        public int ContentId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [WebApiNotExposed]
        [DALColumn("mp_selected")]
        public bool MpSelected { get; set; }

        /// <summary>
        /// Paging columns that are only read from query results; nothing in this class writes them.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        [WebApiNotExposed]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember()]
        public int TotalRows { get; set; }

        /// <summary>
        /// JSON output names this PublicGroupInd; public_group reads and writes the same field
        /// under another name.
        /// </summary>
        [JsonProperty(PropertyName = "PublicGroupInd")]
        [DALColumn("public_group_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool publicGroupInd
        {
            get { return _public_group_ind; }
            set { _public_group_ind = value; }
        }
        public bool public_group
        {
            get { return _public_group_ind; }
            set { _public_group_ind = value; }
        }
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("is_public")]
        public int isPublic
        {
            get { return is_public; }
            set { is_public = value; }
        }
        public int is_public
        {
            get { return _is_public; }
            set { _is_public = value; }
        }
        /// <summary>
        /// The role data is kept as the raw string from the security_roles column, with no parsing
        /// here.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        [DALColumn("security_roles")]
        public string securityRolesXml
        {
            get { return security_roles_xml; }
            set { security_roles_xml = value; }
        }
        public string security_roles_xml
        {
            get { return _security_roles_xml; }
            set { _security_roles_xml = value; }
        }

        #endregion


        #endregion

        #region Public Methods

        /// <summary>
        /// Passes no group id, search or paging, so the provider is asked for every category
        /// visible to the user.
        /// </summary>
        public static List<PhotoCategory> PhotoCategoryGetList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<PhotoCategory>(PhotoCategoryGetDR(schoolId, loggedInUserId, null, null, null, null));
        }

        /// <summary>
        /// Search text and paging values go straight to the provider; either may be null.
        /// </summary>
        public static List<PhotoCategory> PhotoCategoryGetList(int schoolId, int loggedInUserId, string search,
            int? rowsPerPage, int? pageNumber)
        {
            return cCBO.FillList<PhotoCategory>(PhotoCategoryGetDR(schoolId, loggedInUserId, null, search, rowsPerPage, pageNumber));
        }

        /// <summary>
        /// Gets the specific category details.
        /// </summary>
        /// <param name="groupId">Identifies the specific category</param>
        /// <returns>PhotoCategory</returns>
        public static PhotoCategory PhotoCategoryGet(int schoolId, int loggedInUserId, int groupId)
        {
            // Logs first, then rejects zero or negative ids, so even a rejected request appears in
            // the log.
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryGet - groupId", ActionType.Read);
            if (groupId <= 0) throw new cBLException("categoryId must greater than zero.", nBlExceptions.ExceptionCode.InvalidArgumentPassed);

            return cCBO.FillType<PhotoCategory>(PhotoCategoryGetDR(schoolId, loggedInUserId, groupId, null, null, null));
        }

          /// <summary>
          /// The id is read from the text after the first underscore: "4_27" gives 27. Input with
          /// no underscore throws on the index, and text that is not a number throws on
          /// Int32.Parse.
          /// </summary>
          public static PhotoCategory PhotoCategoryGet(int schoolId, int loggedInUserId, string associationGroupId)
          {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryGet - associationGroupId", ActionType.Read);
            int groupId = Int32.Parse(associationGroupId.Split(('_').ToString().ToCharArray())[1]);
                        
            return PhotoCategoryGet(schoolId, loggedInUserId, groupId);
        }

        /// <summary>
        /// Shared by both list and single reads: a null groupId asks for a list, while a value,
        /// once validated, asks for one category.
        /// </summary>
        private static IDataReader PhotoCategoryGetDR(int schoolId, int loggedInUserId,
            int? groupId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryGetDR", ActionType.Read);
            // A null groupId makes the lifted comparison false, so only a non-null value of zero
            // or less throws.
            if (groupId <= 0 && groupId.HasValue)
                throw new cBLException("categoryId must greater than zero.", nBlExceptions.ExceptionCode.InvalidArgumentPassed);

            return DbProviderFactory.GetDbProvider(schoolId).PhotoCategoryGet(loggedInUserId,
                groupId, search, rowsPerPage, pageNumber);
        }

        /// <summary>
        /// The associationIds string reaches the provider unchecked, in the comma-separated form
        /// PhotoCategoryList builds.
        /// </summary>
        public static List<PhotoCategory> PhotoCategoriesViewGet(int schoolId, int loggedInUserId, string associationIds)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).MediaCategoriesViewGet(loggedInUserId, associationIds);
            cList<PhotoCategory> photoCategories = cCBO.FillList<PhotoCategory>(rdr);
            return photoCategories;
        }

        /// Albums may exist, for which there is no corresponding 
        ///     Group,Content tuple, and therefore no category: eg when content is made public.
        /// This method ensures that each album will have a category.
        public static List<PhotoCategory> MediaPageCategoriesGet(int schoolId, int loggedInUserId)
        {
            // Rows with association_id 0 are left as they are and get no added entries.
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).MediaPageCategoriesGet(loggedInUserId);
            cList<PhotoCategory> categories = cCBO.FillList<PhotoCategory>(rdr);
            IEnumerable<PhotoCategory> queryCatList;

            // Remove asociation 0 from category list
            List<PhotoCategory> queryAssocIdGT0 = categories.Where(m => m.association_id != 0).ToList();
            // get associations not 0
            if (queryAssocIdGT0 != null && queryAssocIdGT0.Count > 0)
            {
                // The loop walks the filtered copy, not categories, so clones appended during the
                // loop are never visited and do not upset the enumeration.
                foreach (PhotoCategory cat in queryAssocIdGT0)
                {
                    // Each Where is counted at once, so the check sees the clones added on earlier
                    // passes: a second row with the same association and group finds them and adds
                    // nothing more. Example: one row {association 2, group 7, Photo} ends with
                    // three rows, the original plus clones for 165 and 167.
                    queryCatList = categories.Where(m => m.association_id == cat.association_id &&
                        m.group_id == cat.group_id &&
                        m.content_id == ContentEnum.Photo);
                    if (queryCatList.Count() == 0)
                    {
                        // MemberwiseClone is shallow, so a clone shares any reference-type values
                        // with its source and differs only in the two content fields set next.
                        PhotoCategory photoCat = (PhotoCategory)cat.MemberwiseClone();
                        photoCat.content_id = ContentEnum.Photo;
                        photoCat.ContentId = (int)ContentEnum.Photo;
                        categories.Add(photoCat);
                    }

                    // Same check and clone for content value 165, setting both the enum and the
                    // int field.
                    queryCatList = categories.Where(m => m.association_id == cat.association_id &&
                        m.group_id == cat.group_id &&
                        m.content_id == (ContentEnum)165);
                    if (queryCatList.Count() == 0)
                    {
                        PhotoCategory photoCat = (PhotoCategory)cat.MemberwiseClone();
                        photoCat.content_id = (ContentEnum)165;
                        photoCat.ContentId = 165;
                        categories.Add(photoCat);
                    }

                    // Same check and clone for content value 167.
                    queryCatList = categories.Where(m => m.association_id == cat.association_id &&
                        m.group_id == cat.group_id &&
                        m.content_id == (ContentEnum)167);
                    if (queryCatList.Count() == 0)
                    {
                        PhotoCategory photoCat = (PhotoCategory)cat.MemberwiseClone();
                        photoCat.content_id = (ContentEnum)167;
                        photoCat.ContentId = (int)167;
                        categories.Add(photoCat);
                    }
                }
            }

            // The added clones come after all provider rows, in the order they were made.
            return categories;
        }

        /// <summary>
        /// Gets the PhotoCategory details.
        /// </summary>
        /// <param name="categoryId">Identifies the specific PhotoCategory</param>
        /// <returns>PhotoCategory</returns>
        public static PhotoCategory PhotoCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            // Only a positive id is accepted; unlike PhotoCategoryGet, this reads through the
            // provider's PhotoCategoryDetail call.
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryDetail", ActionType.Read);
            if (categoryId <= 0)
                throw new cBLException("categoryId must greater than zero.", nBlExceptions.ExceptionCode.InvalidArgumentPassed);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).PhotoCategoryDetail(loggedInUserId, categoryId);
            return cCBO.FillType<PhotoCategory>(reader);
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Needs school_id set; .Value throws if it is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "PhotoCategory.CreateObject", ActionType.Create);
            // Resetting the id means the save always receives zero on create, whatever id the
            // object held; the id returned by the provider then replaces it.
            this.group_id = 0;

            this.group_id = DbProviderFactory.GetDbProvider(school_id.Value).
                PhotoCategorySave(loggedInUserId, this.group_id, this);

            return this.group_id;
        }

        /// <summary>
        /// Passes the current group_id to the same save call used by CreateObject, and stores the
        /// id it returns.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "PhotoCategory.UpdateObject", ActionType.Update);
            this.group_id = DbProviderFactory.GetDbProvider(school_id.Value).
                PhotoCategorySave(loggedInUserId, this.group_id, this);

            return this.group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "PhotoCategory.DeleteObject", ActionType.Delete);
            // Ids below 1 are refused before any database or file work is done.
            if (this.group_id < 1)
                throw new cBLException("Photo Category ID must be not null and greater than zero.",
                    nBlExceptions.ExceptionCode.InvalidArgumentPassed);

            // The delete call returns the file rows of the removed category; the Photo content
            // value is passed with it.
            IDataReader rdr =
                DbProviderFactory.GetDbProvider(this.school_id.Value).PhotoCategoryDelete(loggedInUserId,
                    this.group_id, (int)ContentEnum.Photo);
            // The using block disposes the reader once every row has been read, even if a file
            // delete throws.
            using (rdr)
                RemovePhotoFiles(rdr);

            return this.group_id;
        }

        /// <summary>
        /// Each row can name up to four files (main, thumb, zoom, original); each is removed only
        /// when its filename is not null and the file exists.
        /// </summary>
        private void RemovePhotoFiles(IDataReader reader)
        {
            while (reader.Read())
            {
                // Path and name are joined with no separator added, so "/media/" + "a.jpg" gives
                // "/media/a.jpg" and a stored path must end with its separator.
                if (!reader.IsDBNull(reader.GetOrdinal("filename")) && File.Exists((string)reader["file_path"] + (string)reader["filename"]))
                    File.Delete((string)reader["file_path"] + (string)reader["filename"]);
                if (!reader.IsDBNull(reader.GetOrdinal("thumb_filename")) && File.Exists((string)reader["thumb_file_path"] + (string)reader["thumb_filename"]))
                    File.Delete((string)reader["thumb_file_path"] + (string)reader["thumb_filename"]);
                if (!reader.IsDBNull(reader.GetOrdinal("zoom_filename")) && File.Exists((string)reader["zoom_file_path"] + (string)reader["zoom_filename"]))
                    File.Delete((string)reader["zoom_file_path"] + (string)reader["zoom_filename"]);
                if (!reader.IsDBNull(reader.GetOrdinal("original_filename")) && File.Exists((string)reader["original_file_path"] + (string)reader["original_filename"]))
                    File.Delete((string)reader["original_file_path"] + (string)reader["original_filename"]);
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Gives a deep copy by serializing and deserializing, unlike the shallow MemberwiseClone
        /// used in MediaPageCategoriesGet.
        /// </summary>
        public static T Clone<T>(T source)
        {
            // The check is on the static type T, not on the runtime type of source.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                // A null source returns null for reference types, without any serialization.
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // The stream has to be rewound to the start before Deserialize can read back what
                // was just written.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing fields for the paired properties above; the image size fields sit next to their
        /// own properties.
        /// </summary>
        private ContentEnum _content_id;
        private int m_iGroupId;
        private int m_iImagesMax;
        private bool _category_description_enabled;
        private bool _image_titles_enabled;
        private bool _image_captions_enabled;
        private bool _image_descriptions_enabled;
        private bool _thumb_enabled;
        private bool _zoom_enabled;
        private bool _public_group_ind;
        private int _is_public;
        private string _security_roles_xml;

        #endregion
    }

    #region PhotoCategoryExtended

    /// <summary>
    /// Adds a list of albums to each category, filled by PhotoCategoryExtended_ML_List.
    /// </summary>
    public class PhotoCategoryExtended : PhotoCategory
    {

        #region Public Properties

        /// <summary>
        /// Starts as an empty list, so Count and Add work on a new instance unless null is
        /// assigned.
        /// </summary>
        public List<Album> album_list
        {
            get { return _album_list; }
            set { _album_list = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The order matters: categories first, then the XML filter built from them, then albums,
        /// which the callback attaches to those same category objects.
        /// </summary>
        public static List<PhotoCategoryExtended> PhotoCategoryExtended_ML_List(int schoolId, int loggedInUserId, eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryExtended_ML_List", ActionType.Read);
            List<PhotoCategoryExtended> albumCatList = PhotoCategoryList<PhotoCategoryExtended>(schoolId, loggedInUserId, ePermission);

            // Every selected category goes into the filter with the Photo content value.
            string includeGroupsXml = GetIncludeGroupsXml(albumCatList, ContentEnum.Photo);
            // Admin access sets inc_all to true; any other permission sets it to false.
            bool inc_all = Convert.ToBoolean(ePermission == eTypeOfPermission.ADMN_ACCESS ? true : false);
            IDataReader rdrAlbum =
                DbProviderFactory.GetDbProvider(schoolId).MediaAlbumGet(loggedInUserId, 1, AssociationEnum.NOT_APPLICABLE, ContentEnum.Photo,
                null, includeGroupsXml, inc_all, 0, null, null, false);

            // The handler holds a reference to albumCatList, so each album it attaches shows up in
            // the list returned below.
            CallbackHandler callbackHandler = new CallbackHandler(schoolId, albumCatList);
            cCBO.FillListViaCallback<Album>(rdrAlbum, callbackHandler.Callback);

            // Only those categories with albums are included in the list.
            if (ePermission == eTypeOfPermission.ADMN_ACCESS)
            {
                // Categories that got no albums are dropped, keeping the order of the rest.
                List<PhotoCategoryExtended> photoCatList = new List<PhotoCategoryExtended>();
                foreach (PhotoCategoryExtended photoCat in albumCatList)
                {
                    if (photoCat.album_list.Count > 0)
                        photoCatList.Add(photoCat);
                }
                return photoCatList;
            }
            else
            {
                // Without admin access, categories with an empty album_list are returned as well.
                return albumCatList;
            }
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Table 0 of one dataset sets which associations are asked for, and for admin access table
        /// 1 sets which groups are kept.
        /// </summary>
        private static List<T> PhotoCategoryList<T>(int schoolId, int loggedInUserId, eTypeOfPermission ePermission)
           where T : PhotoCategoryExtended
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhotoCategoryList", ActionType.Read);
            List<T> photoCatList = new List<T>();

            // Get the media page associations plus the content_id/group_ids.
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).MediaPageSettingsViewGet(loggedInUserId);
            // Only the first row of the settings table is read; with no rows the list holds the
            // SCHOOL association alone.
            DataTable dtAssociations = ds.Tables[0];
            // Starts the comma-separated association list with the SCHOOL value.
            string associationIds = Convert.ToInt32(AssociationEnum.SCHOOL).ToString();
            if (dtAssociations.Rows.Count > 0)
            {
                DataRow drAssociation = dtAssociations.Rows[0];
                // Include staff folders to which the current user has access
                if (Convert.ToBoolean(drAssociation["inc_user_content"]))
                {
                    // Example: when inc_user_content is true and inc_user_grouptypes is "3,4",
                    // ",3,4" is appended to the SCHOOL value; an empty value adds nothing.
                    String staffGroupTypesIds = drAssociation["inc_user_grouptypes"].ToString();
                    if (!String.IsNullOrEmpty(staffGroupTypesIds))
                        associationIds = associationIds + "," + staffGroupTypesIds;
                }
            }
            // Retrieve all the media categories for a given set of associations 
            IDataReader rdrCategory = DbProviderFactory.GetDbProvider(schoolId).
                MediaCategoriesViewGet(loggedInUserId, associationIds);
            // Filled as T, so each item is already the extended type with an empty album_list.
            cList<T> photocategories = cCBO.FillList<T>(rdrCategory);

            // Admins keep categories whose group_id has a Photo row in the permissions table, with
            // no check of the category's own content_id; other callers keep every category whose
            // content_id is Photo.
            if (ePermission == eTypeOfPermission.ADMN_ACCESS)
            {
                // Table 1 rows carry content_id and pk; only pk values from Photo rows are
                // collected.
                DataTable dtPermissions = ds.Tables[1];
                List<int> groupIds = new List<int>();
                foreach (DataRow drPermissions in dtPermissions.Rows)
                {
                    if (Convert.ToInt32(drPermissions["content_id"]) == (int)ContentEnum.Photo)
                    {
                        groupIds.Add(Convert.ToInt32(drPermissions["pk"]));
                    }
                }
                // A category is kept once for each time it appears in the provider result.
                foreach (T item in photocategories)
                {
                    PhotoCategoryExtended photoCat = item;
                    if (groupIds.Contains(photoCat.group_id))
                    {
                        photoCatList.Add(item);
                    }
                }

                return photoCatList;
            }
            else
            {
                // Without admin access, no permission table is read; the filter is on content type
                // alone.
                foreach (T item in photocategories)
                {
                    PhotoCategoryExtended photoCat = item;
                    if (photoCat.content_id == ContentEnum.Photo)
                    {
                        photoCatList.Add(item);
                    }
                }

                return photoCatList;
            }
        }

        /// <summary>
        /// Example: one category with association 2 and group 7 gives &lt;Items&gt;&lt;Item AID="2"
        /// CID="n" PK="7"&gt;&lt;/Item&gt;&lt;/Items&gt;, where n is the int value of content. An
        /// empty list gives &lt;Items&gt;&lt;/Items&gt;.
        /// </summary>
        private static string GetIncludeGroupsXml(List<PhotoCategoryExtended> albumCatList, ContentEnum content)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<Items>");
            foreach (PhotoCategoryExtended pc in albumCatList)
            {
                String associationId = Convert.ToInt32(pc.association_id).ToString();
                String gp_id = pc.group_id.ToString();
                // Every attribute value is an integer turned to text, so no XML escaping is done.
                sb.Append("<Item AID=\"" + associationId + "\" CID=\"" + (int)content + "\" PK=\"" + gp_id + "\"></Item>");
            }
            sb.Append("</Items>");
            return sb.ToString();
        }
        #endregion

        #region Embedded type - CallbackHandler

        /// <summary>
        /// Passed to cCBO.FillListViaCallback, which calls Callback with each album and its reader
        /// row.
        /// </summary>
        public class CallbackHandler
        {
            readonly int _schoolId;
            readonly List<PhotoCategoryExtended> _albumCatList;

            public CallbackHandler(int schoolId, List<PhotoCategoryExtended> albumCatList)
            {
                _schoolId = schoolId;
                _albumCatList = albumCatList;
            }

            /// <summary>
            /// Sets the school on every album, then attaches it to a category by the group_id in
            /// the reader row.
            /// </summary>
            public void Callback(Album alb, IDataReader dr)
            {
                alb.school_id = _schoolId;

                // An album row with a null group_id stops the whole load with AlbumHasNoGroupId
                // instead of being skipped.
                if (Convert.IsDBNull(dr["group_id"]))
                {
                    throw new cBLException("Album has no group id, album id: " + alb.album_id,
                        nBlExceptions.ExceptionCode.AlbumHasNoGroupId);
                }
                // A linear search through the categories; an album whose group_id matches none of
                // them is dropped without error.
                foreach (PhotoCategoryExtended photoCat in _albumCatList)
                {
                    if (photoCat.group_id == Convert.ToInt32(dr["group_id"]))
                    {
                        photoCat.album_list.Add(alb);
                        // Stops at the first match, so when two categories share a group_id only
                        // the earlier one gets the album.
                        break;
                    }

                }
            }
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Set up as an empty list, so the callback can add albums without any null check.
        /// </summary>
        private List<Album> _album_list = new List<Album>();
        #endregion

    }

    #endregion
}
