/*
 * Holds one news article and the static queries that load, merge, save and delete articles. List
 * queries wrap the provider's data reader in NewsItemPublishedFieldsEnforcer, fill one NewsItem
 * per database row, then CombineDupRowsIntoLists folds rows that share a news_id into one article
 * with several photos and groups. A single row's photo columns land in the flat large, thumb and
 * zoom properties, which read and write the first element of the shared photo list. Saving builds
 * three XML strings from Groups, photo_list and media_list, calls NewsSave, and reloads photo_list
 * from the second result set. Deleting needs school_id set and a news_id above zero.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using sellaRel.nBlExceptions;
using sellaRel.nMedia;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using System.Text;
using System.Runtime.Serialization;
using System.Globalization;

#endregion

namespace sellaRel.nContent
{
	/// <summary>
	/// With an empty namespace, DataContract serialization uses the DataMember names ("Id", "Name"
	/// and so on) instead of the property names. Properties without DataMember, such as
	/// large_filename, are left out of that form.
	/// </summary>
	[DataContract(Namespace = "")]
	public class NewsItem : BaseObj, INews
	{
		private string _headline = "";
		/// <summary>
		/// Backs every flat photo property. When a row is filled, its photo columns go into
		/// FirstElement, and CombineDupRowsIntoLists appends any further photos.
		/// </summary>
		private readonly SpecialFirstElementList_PhotoSet _photo_list = new SpecialFirstElementList_PhotoSet();
		private string _brief_description = "";
		private string _description = "";
		/// <summary>
		/// The display getters treat both null and DateTime.MinValue as "no publish date".
		/// </summary>
		private DateTime? _publishDate;
		private int _commentCount;
		private int _commentType;
		private bool _hasMedia;
		private bool _rssInd;
		private int _rnk;
		private bool _facebook_connect_ind;
		private bool _display_facebook_profile_photo;
		private int _facebook_app_id;
		private int _max_width;
		private string _schoolUrl;
		private bool _lastItem;
		private bool _hasMore;

		/// <summary>
		/// Starts as an empty list, so CombineDupRowsIntoLists can add the row's group without a
		/// null check.
		/// </summary>
		private List<NewsCategory> _groupList = new List<NewsCategory>();
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Setting (deserializing) this property is required by unit tests.")]
		private string _publishDateDisplay;
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Setting (deserializing) this property is required by unit tests.")]
		private string _publishDateLong;
		private DateTime? _expire_date; 
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
			Justification="Setting (deserializing) this property is required by unit tests.")]
		private string _expire_date_display;
		/// <summary>
		/// Recomputed by the expire_date setter each time it is assigned; the Expired setter can
		/// also overwrite it directly.
		/// </summary>
		private bool _expired;
		private int _scheduleId;
		private bool _showReadMore;
		private bool _featured_ind;
		private DateTime? _feature_date;
		private DateTime? _feature_expire_date;
		

		#region PUBLIC PROPERTIES

		[DataMember(Name = "Id")]
		public int news_id
		{
			// A null internal_id reads as 0, so an unsaved article reports news_id 0, which
			// DeleteObject rejects.
			get { return internal_id ?? 0; }
			set { internal_id = value; }
		}

		/// <summary>
		/// Title of News Item
		/// </summary>
		[DataMember(Name = "Name")]
		public string headline
		{
			get { return _headline; }
			set { _headline = value; }
		}

		/// <summary>
		/// List of photos; the setter replaces the internal list, used for editing.
		/// </summary>
		[DataMember(Name = "PhotoList")]
		public List<PhotoItem> photo_list
		{
			get
			{
				// Every read stamps each photo with the current SchoolUrl, school_id and the
				// "news" FTP subdirectory. A school_id set after loading therefore takes effect on
				// the next read, before any photo URL is built.
				foreach (PhotoItem item in _photo_list)
				{
					item.SchoolUrl = SchoolUrl;
					item.school_id = school_id;
					item.FtpSubdir = "news";
				}
				return _photo_list.InternalList;
			}
            set 
            {
                // Replaces the whole backing list. CreateObject and UpdateObject use this to swap
                // in the photos returned by NewsSave.
                _photo_list.InternalList = value;
            }
		}

		/// <summary>
		/// List of all media associated with the given article
		/// </summary>
		[DataMember(Name = "MediaList")]
		public List<Album> media_list { get; set; }

		/// <summary>
		/// Large Photo Filename
		/// </summary>
		[DataMember(Name = "LargeFilenameUrl")]
		public string large_filename_URL
		{
			get
			{
				// A URL is produced only when the first photo has a non-empty large filename;
				// otherwise the result is "" rather than a URL built from nothing. Reading
				// photo_list first also restamps the school data used by the URL.
				if (photo_list.Count > 0 && !String.IsNullOrEmpty(photo_list[0].large_filename))
					return _photo_list.FirstElement.large_filename_URL;
				return "";
			}
			// The URL is always derived from the filename, so assigning it throws
			// cBLDataAccessException.
			set { throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'large_filename_list' property"); }
		}

		/// <summary>
		/// Large Photo Filename
		/// </summary>
		[WebApiNotExposed]
		public string large_filename
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.large_filename;
				return "";
			}
			set
			{
				// Null or empty values are ignored, so a row with no photo columns never creates a
				// PhotoItem and has_photo stays false.
				if (string.IsNullOrEmpty(value) == false)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.large_filename = value;
				}
			}
		}

		/// <summary>
		/// Creates the placeholder first photo on the first meaningful value from a row. Later
		/// photo fields from the same row then write into that same item instead of adding new
		/// ones.
		/// </summary>
		private void EnsurePhotoListFirstElement()
		{
			if (_photo_list.Count == 0)
				_photo_list.Add(new PhotoItem());
		}

		/// <summary>
		/// Large Photo Height
		/// </summary>
		[DataMember(Name = "LargeHeight")]
		public int large_height
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.large_height;
				return 0;
			}
			set
			{
				// Zero or negative sizes are ignored, so a row with no photo does not create an
				// empty PhotoItem just because its size columns are 0.
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.large_height = value;
				}
			}
		}

		/// <summary>
		/// Large Photo Width
		/// </summary>
		[DataMember(Name = "LargeWidth")]
		public int large_width
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.large_width;
				return 0;
			}
			set
			{
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.large_width = value;
				}
			}
		}

		/// <summary>
		/// Thumb Photo FileName
		/// </summary>
		[DataMember(Name = "ThumbFilenameUrl")]
		public string thumb_filename_URL
		{
			get
			{
				if (photo_list.Count > 0 && !String.IsNullOrEmpty(photo_list[0].thumb_filename))
					return _photo_list.FirstElement.thumb_filename_URL;
				return "";
			}
			set { throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'thumb_filename_list' property"); }
		}

		/// <summary>
		/// Thumb Photo FileName
		/// </summary>
		[WebApiNotExposed]
		public string thumb_filename
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.thumb_filename;
				return "";
			}
			set
			{
				if (string.IsNullOrEmpty(value) == false)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.thumb_filename = value;
				}
			}
		}

		/// <summary>
		/// Thumb Photo Height
		/// </summary>
		[DataMember(Name = "ThumbHeight")]
		public int thumb_height
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.thumb_height;
				return 0;
			}
			set
			{
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.thumb_height = value;
				}
			}
		}

		/// <summary>
		/// Thumb Photo Width
		/// </summary>
		[DataMember(Name = "ThumbWidth")]
		public int thumb_width
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.thumb_width;
				return 0;
			}
			set
			{
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.thumb_width = value;
				}
			}
		}

		/// <summary>
		/// Zoom Photo FileName
		/// </summary>
		[DataMember(Name = "ZoomFilenameUrl")]
		public string zoom_filename_URL
		{
			get
			{
				// Like the large and thumb URLs, this returns "" unless the first photo has a
				// non-empty zoom filename.
				if (photo_list.Count > 0 && !String.IsNullOrEmpty(photo_list[0].zoom_filename))
					return _photo_list.FirstElement.zoom_filename_URL;
				return "";
			}
			set { throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'zoom_filename_list' property"); }
		}

		/// <summary>
		/// Zoom Photo FileName
		/// </summary>
		[WebApiNotExposed]
		public string zoom_filename
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.zoom_filename;
				return "";
			}
			set
			{
				if (string.IsNullOrEmpty(value) == false)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.zoom_filename = value;
				}
			}
		}

		/// <summary>
		/// Zoom Photo Height
		/// </summary>
		[DataMember(Name = "ZoomHeight")]
		public int zoom_height
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.zoom_height;
				return 0;
			}
			set
			{
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.zoom_height = value;
				}
			}
		}

		/// <summary>
		/// Zoom Photo Width
		/// </summary>
		[DataMember(Name = "ZoomWidth")]
		public int zoom_width
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.zoom_width;
				return 0;
			}
			set
			{
				if (value > 0)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.zoom_width = value;
				}
			}
		}

		/// <summary>
		/// Long Photo Description
		/// </summary>
		[WebApiNotExposed]
		public string long_description
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.long_description;
				return "";
			}
			set
			{
				if (string.IsNullOrEmpty(value) == false)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.long_description = value;
				}
			}
		}

		/// <summary>
		/// Photo Caption
		/// </summary>
		[WebApiNotExposed]
		public string caption
		{
			get
			{
				if (photo_list.Count > 0)
					return _photo_list.FirstElement.caption;
				return "";
			}
			set
			{
				if (string.IsNullOrEmpty(value) == false)
				{
					EnsurePhotoListFirstElement();
					_photo_list.FirstElement.caption = value;
				}
			}
		}

		/// <summary>
		/// Internal property only
		/// For loading ajax controls
		/// </summary>
		[WebApiNotExposed,DBNotExposed]
		public string SchoolUrl
		{
			get
			{
				return _schoolUrl;
			}
			set
			{
				_schoolUrl = value;
			}
		}

		[DataMember(Name = "PublishDate")]
		public DateTime? publish_date
		{
			get { return _publishDate; }
			set { _publishDate = value; }
		}

		/// <summary>
		/// Description
		/// </summary>
		[DataMember(Name = "BriefDescription")]
		public string brief_description
		{
			get { return _brief_description; }
			set { _brief_description = value; }
		}

		[DataMember(Name = "Description")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}

		[DataMember(Name = "CommentCount")]
		[WebApiNotExposed]
		public int comment_count
		{
			get { return _commentCount; }
			set { _commentCount = value; }
		}

		[DataMember(Name = "CommentType")]
		[WebApiNotExposed]
		public int comment_type
		{
			get { return _commentType; }
			set { _commentType = value; }
		}

		/// <summary>
		/// Checks if there are any photos associated with this item
		/// </summary>
		[WebApiNotExposed]
		public bool has_photo
		{
			// Derived from the photo list count. The empty setter lets a has_photo column or a
			// deserializer assign a value without changing the result.
			get { return _photo_list.Count > 0; }
			set { }
		}

		/// <summary>
		/// Checks if there are any media objects associated with this item
		/// </summary>
		[WebApiNotExposed]
		public bool has_media
		{
			get { return _hasMedia; }
			set { _hasMedia = value; }
		}

		/// <summary>
		/// This news item to appear in the rss feed
		/// </summary>
		[WebApiNotExposed]
		public bool rss_ind
		{
			get { return _rssInd; }
			set { _rssInd = value; }
		}

		/// <summary>
		/// Used by search stored procedure
		/// </summary>
		[WebApiNotExposed]
		public int rnk
		{
			get { return _rnk; }
			set { _rnk = value; }
		}

		[WebApiNotExposed]
		public int max_width
		{
			get { return _max_width; }
			set { _max_width = value; }
		}

		/// <summary>
		/// Facebook App ID
		/// </summary>
		[WebApiNotExposed]
		public int facebook_app_id
		{
			get { return _facebook_app_id; }
			set { _facebook_app_id = value; }
		}

		/// <summary>
		/// Display Facebook Profile Photo Indicator
		/// </summary>
		[WebApiNotExposed]
		public bool display_facebook_profile_photo
		{
			get { return _display_facebook_profile_photo; }
			set { _display_facebook_profile_photo = value; }
		}

		/// <summary>
		/// Facebook Connect Indicator
		/// </summary>
		[WebApiNotExposed]
		public bool facebook_connect_ind
		{
			get { return _facebook_connect_ind; }
			set { _facebook_connect_ind = value; }
		}

		/// <summary>
		/// Used to determine if this is the last item in the list
		/// </summary>
		[DataMember(Name = "LastItem")]
		[DBNotExposed]
		public bool last_item
		{
			// Set by CombineDupRowsIntoLists on the final article, and only when the rows ran out
			// before the item limit was reached.
			get { return _lastItem; }
			set { _lastItem = value; }
		}
		
		/// <summary>
		/// Used to determine if there is another additional item beyond
		/// the ones that are currently being input into the list
		/// </summary>
		[WebApiNotExposed, DBNotExposed]
		public bool has_more
		{
			// Set on every returned article when CombineDupRowsIntoLists meets one more distinct
			// article than the requested count.
			get { return _hasMore; }
			set { _hasMore = value; }
		}

		[DBNotExposed]
		[DataMember(Name = "GroupList")]
		[WebApiNotExposed]
		public List<NewsCategory> GroupList
		{
			// Built by CombineDupRowsIntoLists from the single-group columns on each row; each
			// entry is unique by the association_id and group_id pair.
			get { return _groupList; }
			set { _groupList = value; }
		}

		/// <summary>
		/// This and the following group properties describe the one group carried on a single
		/// database row. CombineDupRowsIntoLists copies them into a NewsCategory entry.
		/// </summary>
		[DataMember(Name = "GroupName")]
		[WebApiNotExposed]
		public string groupname { get; set; }

		[DALColumn("assn_user_name"), WebApiNotExposed]
		public string group_user_name { get; set; }

		/// <summary>
		/// Filled from either the primary_key or the news_group_id column. In viewer lists,
		/// NewsItemPublishedFieldsEnforcer can withhold primary_key.
		/// </summary>
		[DALColumn("primary_key")]
        [DALColumn("news_group_id")]
		[DataMember(Name = "GroupId")]
		public int group_id { get; set; }

		[WebApiNotExposed] public AssociationEnum association_id { get; set; }
		[WebApiNotExposed] public bool has_view_page { get; set; }
		[WebApiNotExposed] public bool publish_group_to_user { get; set; }
		[WebApiNotExposed] public bool allow_edit { get; set; }

		[DataMember(Name = "PublishDateDisplay")]
		public string PublishDateDisplay
		{
			get
			{
				// Always recomputed from publish_date in the current culture's short date format;
				// a value assigned through the setter is never returned.
				if (!_publishDate.HasValue || _publishDate.Value == DateTime.MinValue) return "";
				return _publishDateDisplay = _publishDate.Value.ToShortDateString();
			}
			set { _publishDateDisplay = value; }
		}

		[DataMember(Name = "PublishMonth")]
		public string PublishMonth { get; set; }

		[DataMember(Name = "PublishDateLong")]
		public string PublishDateLong
		{
			get
			{
				// Same rules as PublishDateDisplay, but uses the long date format.
				if (!_publishDate.HasValue || _publishDate.Value == DateTime.MinValue) return "";
				return _publishDateLong = _publishDate.Value.ToLongDateString();
			}
			set { _publishDateLong = value; }
		}

		[WebApiNotExposed]
		public List<ContentGroup> Groups { get; set; }

		[DataMember(Name = "Author")]
		public string author { get; set; }

		public bool send_notification { get; set; }

		/// <summary>
		/// Sets the expire date. Note that the _expired flag will also be set on the call based on comparing the expire date to the current
		/// date (actually, the current date and time) or will reset to false if the expire date is invalid.
		/// </summary>
		[DataMember(Name = "ExpireDate")]
		public DateTime? expire_date
		{
			get { return _expire_date; }
			set
			{
				// Marks the object dirty, then derives Expired against DateTime.Now including the
				// time of day. For example, a value one hour before now gives true, one hour after
				// gives false, and null or MinValue gives false.
				MakeDirty();
				_expire_date = value;
				if (_expire_date.HasValue && _expire_date.Value != DateTime.MinValue)
				{
					_expired = _expire_date.Value < DateTime.Now;
				}
				else
				{
					_expired = false;
				}
			}
		}

		[DataMember(Name="ExpireDateDisplay")]
		public string ExpireDateDisplay
		{
			get
			{
				if (!_expire_date.HasValue || _expire_date.Value == DateTime.MinValue) return "";
				return _expire_date_display = _expire_date.Value.ToShortDateString();
			}
			set { _expire_date_display = value; }
		}

		[DataMember]
		public bool Expired
		{
			get { return _expired; }
			set { _expired = value; }
		}

		[DataMember]
		public int ScheduleId
		{
			get { return _scheduleId; }
			set { _scheduleId = value; }
		}

        [DataMember, DALColumn("ath_schedule_id")]
        public int AthleticScheduleId { get; set; }

		[DataMember]
		public int ContextValue { get; set; }

		[DataMember(Name="BriefDescriptionInd")]
		[DALColumn("brief_ind")]
		public int BriefDescriptionInd { get; set; }

		[DataMember(Name = "LongDescriptionInd")]
        [DALColumn("description_ind")]
        public int LongDescriptionInd { get; set; }

		[DataMember(Name = "PhotoCaptionInd")]
        [DALColumn("caption_ind")]
        public int PhotoCaptionInd { get; set; }

		[DataMember(Name = "PhotoDescriptionInd")]
        [DALColumn("photo_long_ind")]
        public int PhotoDescriptionInd { get; set; }

		[DataMember(Name = "ImageMax")]
        [DALColumn("image_max")]
        public int ImageMax { get; set; }

        /// <summary>
        /// This is used by news in detail view.  It tells if the description is too long, this
        /// will cause a read more link to diplay.
        /// </summary>
		[DataMember]
		public bool ShowReadMore
		{
			get { return _showReadMore; }
			set { _showReadMore = value; }
		}

        /// <summary>
        /// Indicates a featured article.
        /// </summary>
        [DALColumn("featured_ind")]
        [DataMember(Name = "Featured")]
        public bool featured_ind
        {
            get { return _featured_ind; }
            set { _featured_ind = value; }
        }

        [DALColumn("feature_date")]
        [DataMember(Name = "FeatureDate")]
        public DateTime? feature_date
        {
            get { return _feature_date; }
            set { _feature_date = value; }
        }

        [DALColumn("feature_expire_date")]
        [DataMember(Name = "FeatureExpireDate")]
        public DateTime? feature_expire_date
        {
            get { return _feature_expire_date; }
            set { _feature_expire_date = value; }
        }
		#endregion

        public class NewsItemPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public NewsItemPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader) { }

            /// <summary>
            /// When the underlying reader is not really open, every field is allowed. Otherwise
            /// primary_key and publish_group_to_user are withheld whenever CheckFieldIsPrivate
            /// flags them for the current row.
            /// </summary>
            protected override bool IsFieldAllowed(String name)
            {
                if (!_drIsReallyOpen)
                    return true;
                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
                    return false;
                return true;
            }

            protected override bool isRecordAllowed()
            {
                // Drops a row when IsDateBeforeEndDate returns false for today's date (midnight)
                // against its expire_date column, so those articles never reach FillList.
                if (IsDateBeforeEndDate(DateTime.Now.Date, "expire_date") == false)
                    return false;
                return true;
            }
        }

		#region FACTORIES AND STATICS
		public class Factory : IBaseFactory<IBaseObj>
		{
			/// <summary>
			/// The permission and requestedProperties arguments are not passed on. Access is
			/// decided inside NewsItemGet by its own security check.
			/// </summary>
			public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties)
			{
				return (NewsItem.NewsItemGet(SchoolId, loggedInUserId, objId));
			}

			public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
			{
				// Only integer ids are supported; the object-id overload always throws
				// NotSupportedException.
				throw new NotSupportedException();
			}
		}


        /// <summary>
        /// Picks one of three provider queries: page content without a search string, page content
        /// with a search string, or the non-page viewer list, which ignores month and searchString.
        /// The range sent is inclusive, from startAtItem to startAtItem + itemCount - 1. For
        /// example, startAtItem 11 and itemCount 10 request items 11 to 20. itemCount also caps the
        /// number of distinct articles kept after merging.
        /// </summary>
        public static List<NewsItem> NewsItemsViewerList(
            int schoolId,
            int loggedInUserId,
            Boolean isPageContent,
            AssociationEnum associationId,
            int? sectionId,
            String includeGroups,
            Boolean? showAllUserGroups,
            String groupTypes,
            Boolean? onlyShowPublic,
            Int32? year,
            Int32? month,
            String searchString,
            Int32 startAtItem,
            Int32 itemCount,
            Boolean? onlyWithPhotos,
            DateTime? startDate,
            DateTime? endDate)
        {
            IDataReader iDataReader;

            if (isPageContent)
            {
                if (String.IsNullOrEmpty(searchString))
                    iDataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsPageContentViewerList(
                        loggedInUserId,
                        sectionId,
                        associationId,
                        includeGroups,
                        showAllUserGroups,
                        groupTypes,
                        onlyShowPublic,
                        year,
                        month,
                        startAtItem,
                        startAtItem + itemCount - 1,
                        onlyWithPhotos,
                        startDate,
                        endDate);
                else
                {
                    string searchGroupIds;
                    // Only an exact 0 section with no includeGroups expands the search to every
                    // category the user may view; a null sectionId takes the else branch and
                    // passes includeGroups as given.
                    if (sectionId == 0 && String.IsNullOrEmpty(includeGroups))
                    {
                        //we are going to supply all the groups that this user has permission to view
                        //loggedInUserId can't be null, it will always exist by the time it gets here
                        List<NewsCategory> categoryList = NewsCategory.NewsCategoryList(schoolId, loggedInUserId);
                        if (categoryList == null || categoryList.Count == 0)
                            return new List<NewsItem>();
                        searchGroupIds = GetIncludeGroupsCsv(categoryList);
                    }
                    else
                    {
                        searchGroupIds = includeGroups;
                    }
                    iDataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsPageContentViewerListSearch(
                        loggedInUserId,
                        sectionId,
                        associationId,
                        searchGroupIds,
                        showAllUserGroups,
                        groupTypes,
                        onlyShowPublic,
                        year,
                        searchString,
                        startAtItem,
                        startAtItem + itemCount - 1,
                        onlyWithPhotos,
                        startDate,
                        endDate);
                }
            }
            else
                iDataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsViewerList(
                        loggedInUserId,
                        sectionId,
                        associationId,
                        includeGroups,
                        showAllUserGroups,
                        groupTypes,
                        onlyShowPublic,
                        year,
                        startAtItem,
                        startAtItem + itemCount - 1,
                        onlyWithPhotos,
                        startDate,
                        endDate);

            // The enforcer filters fields and expired rows as FillList reads. The using block
            // disposes the wrapper once the list is built.
            using(IDataReader publishedFieldsOnlyDataReader = new NewsItemPublishedFieldsEnforcer(iDataReader))
            {
                cList<NewsItem> results = FillList<NewsItem>(publishedFieldsOnlyDataReader);
                // Passing itemCount sets has_more when the rows hold more distinct articles than
                // requested.
                List<NewsItem> combinedResults = CombineDupRowsIntoLists(schoolId, results, itemCount);
                return combinedResults;
            }
        }

        public static List<NewsItem> NewsItemsViewerList(
            int schoolId,
            int loggedInUserId,
            Boolean isPageContent,
            AssociationEnum associationId,
            int? sectionId,
            String includeGroups,
            Boolean? showAllUserGroups,
            String groupTypes,
            Boolean? onlyShowPublic,
            Int32? year,
            Int32? month,
            String searchString,
            Int32 startAtItem,
            Int32 itemCount,
            Boolean? onlyWithPhotos)
        {
            // Leaves startDate and endDate null, so no date range limits the query.
            return NewsItemsViewerList(
                schoolId,
                loggedInUserId,
                isPageContent,
                associationId,
                sectionId,
                includeGroups,
                showAllUserGroups,
                groupTypes,
                onlyShowPublic,
                year,
                month,
                searchString,
                startAtItem,
                itemCount,
                onlyWithPhotos,
                null,
                null
                );
        }

        public static List<NewsItem> NewsItemsViewerList(
            int schoolId,
            int loggedInUserId,
            Boolean isPageContent,
            AssociationEnum associationId,
            int? sectionId,
            String includeGroups,
            Boolean? showAllUserGroups,
            String groupTypes,
            Boolean? onlyShowPublic,
            Int32? year,
            Int32? month,
            String searchString,
            Int32 startAtItem,
            Int32 itemCount)
        {
            // Passes onlyWithPhotos as false rather than null.
            return NewsItemsViewerList(
                schoolId,
                loggedInUserId,
                isPageContent,
                associationId,
                sectionId,
                includeGroups,
                showAllUserGroups,
                groupTypes,
                onlyShowPublic,
                year,
                month,
                searchString,
                startAtItem,
                itemCount,
                false);
        }

        public static List<NewsItem> NewsItemsViewerList(
            int schoolId,
            int loggedInUserId,
            Boolean isPageContent,
            AssociationEnum associationId,
            int? sectionId,
            String includeGroups,
            Boolean? showAllUserGroups,
            String groupTypes,
            Boolean? onlyShowPublic,
            Int32? year,
            String searchString,
            Int32 startAtItem,
            Int32 itemCount)
        {
            // Passes a null month, so only the year filters the results.
            return NewsItemsViewerList(
                schoolId,
                loggedInUserId,
                isPageContent,
                associationId,
                sectionId,
                includeGroups,
                showAllUserGroups,
                groupTypes,
                onlyShowPublic,
                year,
                null,
                searchString,
                startAtItem,
                itemCount);
        }

        private static string GetIncludeGroupsCsv(List<NewsCategory> categories)
        {
            //trim the ending ","
            StringBuilder sb = new StringBuilder();
            foreach (NewsCategory cat in categories)
                sb.Append(cat.category_id.ToString() + ",");
            // Drops the trailing comma, so categories 3 and 8 give "3,8". An empty list gives a
            // length of 0, and Substring(0, -1) throws ArgumentOutOfRangeException.
            String retVal = sb.ToString().Substring(0, sb.Length - 1);
            return retVal;
        }

        /// <summary>
        /// Linear search over the articles merged so far, so rows for one article do not need to
        /// arrive next to each other.
        /// </summary>
        private static NewsItem FindById (List<NewsItem> news, int id)
        {
            foreach (NewsItem n in news)
                if (n.news_id == id)
                    return n;
            return null;
        }

        /// <summary>
        /// The database returns one row per article, photo and group combination. Rows whose
        /// news_id was already seen add only a new photo or a new group to the earlier article. For
        /// example, rows (A, p1.jpg, g1), (A, p2.jpg, g1) and (B, p3.jpg, g2) give A with photos p1
        /// and p2 and group g1, and B with p3 and g2.
        /// </summary>
        private static List<NewsItem> CombineDupRowsIntoLists(int schoolId, cList<NewsItem> newsList, int maxItemCount)
        {
            List<NewsItem> retval = new List<NewsItem>();
            int iCount = 0;
            foreach (NewsItem n in newsList)
            {
                // Stamped on every row so the photo_list getter builds URLs for the right school.
                n.school_id = schoolId;
                NewsItem found = FindById(retval, n.news_id);
                if (found != null)
                {
                    //is this an additional photo?
                    if (!String.IsNullOrEmpty(n.large_filename) && !ContainsLargeFilename(found.photo_list, n.large_filename))
                    {
                        PhotoItem photo = new PhotoItem();
                        found.photo_list.Add(photo);
                        photo.large_filename = n.large_filename;
                        photo.large_height = n.large_height;
                        photo.large_width = n.large_width;
                        photo.thumb_filename = n.thumb_filename;
                        photo.thumb_height = n.thumb_height;
                        photo.thumb_width = n.thumb_width;
                        photo.zoom_filename = n.zoom_filename;
                        photo.zoom_height = n.zoom_height;
                        photo.zoom_width = n.zoom_width;
                        photo.caption = n.caption;
                        photo.long_description = n.long_description;
                    }

                    // Group identity is the association and group id pair, so the same group_id
                    // under another association is kept as a separate entry.
                    if (!ContainsGroup(found.GroupList, n.association_id, n.group_id))
                    {
                        NewsCategory group = new NewsCategory
                            {
                                association_id = n.association_id,
                                group_id = n.group_id,
                                group_name = n.groupname,
                                publish_group_link = n.publish_group_to_user,
                                allow_edit = n.allow_edit,
                                group_user_name = n.group_user_name,
                            };
                        // The row's publish date is copied only when present; otherwise the
                        // NewsCategory keeps its own default.
                        if (n.publish_date != null)
                            group.publish_date = n.publish_date.Value;
                        found.GroupList.Add(group);
                    }
                }
                else
                {
                    //new item
                    iCount++;
                    // The (maxItemCount + 1)th distinct article stops the merge. All kept articles
                    // get has_more, and last_item is not set on this path. For example,
                    // maxItemCount 10 with rows for 11 articles returns 10 articles, all with
                    // has_more true. Rows after the cutoff are never read, even if they belong to
                    // an article already kept.
                    if (iCount > maxItemCount)
                    {
                        foreach (NewsItem _n in retval)
                            _n.has_more = true;
                        return retval;
                    }

                    // A new article's GroupList is normally still empty here, so its own row's
                    // group becomes the first entry.
                    if (!ContainsGroup(n.GroupList, n.association_id, n.group_id))
                    {
                        NewsCategory newGroup = new NewsCategory
                            {
                                association_id = n.association_id,
                                group_id = n.group_id,
                                group_name = n.groupname,
                                publish_group_link = n.publish_group_to_user,
                                allow_edit = n.allow_edit,
                                group_user_name = n.group_user_name,
                            };
                        if (n.publish_date != null)
                            newGroup.publish_date = n.publish_date.Value;
                        n.GroupList.Add(newGroup);
                    }
                    retval.Add(n);
                }
                
            }
            // retval is never null here; the count check covers an empty result, where no item is
            // marked.
            if (retval != null && retval.Count > 0)
                retval[retval.Count - 1].last_item = true;

            return retval;
        }

        private static Boolean ContainsLargeFilename(List<PhotoItem> photoSetList, string filename)
        {
            foreach (PhotoItem p in photoSetList)
                if(p.large_filename.Equals(filename))
                    return true;
            return false;
        }

        private static Boolean ContainsGroup(List<NewsCategory> groupList, AssociationEnum associationId, int groupId)
        {
            foreach (NewsCategory p in groupList)
                if (p.association_id == associationId && p.group_id == groupId)
                    return true;
            return false;
        }
		
        public static NewsItem NewsItemGet(int schoolId, int loggedInUserId, int objId)
        {
            // A bypassHighlights of 0 keeps the highlight rule in NewsItemSecurityCheck.
            return NewsItemGet(schoolId, loggedInUserId, objId, 0);
        }

		public static NewsItem NewsItemGet(int schoolId, int loggedInUserId, int objId, int bypassHighlights)
		{
			// If access is denied or the article is not found, a blank NewsItem is returned, not
			// null. Null comes back only when access was granted but the item query returned no
			// rows.
			if (NewsItemSecurityCheck(schoolId, loggedInUserId, objId, bypassHighlights))
			{
				var iDataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemGet(loggedInUserId, objId);
				var results = FillList<NewsItem>(iDataReader);

                // A limit of 2 lets a second distinct id survive the merge. Two ids give a count
                // of 2, and three or more are cut to 2, so both cases reach the throw.
                List<NewsItem> combinedResults = CombineDupRowsIntoLists(schoolId, results, 2);
                if (combinedResults.Count == 1)
                {
                    return combinedResults[0];
                }
                else if (combinedResults.Count == 0)
					return null;
                else
                    throw new cBLException("NewsItemGet found multiple news articles with same id?", ExceptionCode.ObjectNotFound);
			}

			return new NewsItem();
		}

        // no security checks because meant for admin to see news articles already available to them. taken over from
        // athleticData class meant for athlete coordinators use in athlete lite
        public static NewsItem AthleticLiteNewsItemGet(int schoolId, int loggedInUserId, int objId)
        {
            // Same load and merge as NewsItemGet but without NewsItemSecurityCheck, so it returns
            // null rather than a blank article when nothing is found.
            IDataReader iDataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemGet(loggedInUserId, objId);
            cList<NewsItem> results = FillList<NewsItem>(iDataReader);

            List<NewsItem> combinedResults = CombineDupRowsIntoLists(schoolId, results, 2);
            if (combinedResults.Count == 1)
            {
                return combinedResults[0];
            }
            else if (combinedResults.Count == 0)
                return null;
            else
                throw new cBLException("NewsItemGet found multiple news articles with same id?", ExceptionCode.ObjectNotFound);
        }

		/// <summary>
		/// Returns true/false if the indicated user has access to this news item or not.
		/// Note that highlights blog news items are a special case -- if the news item is a highlight we will always return false.  
		/// That way we won't show news items to a user until the appropriate module is specified.
		/// </summary>
		private static Boolean NewsItemSecurityCheck(int schoolId, int? userId, int newsId, int bypassHighlights)
		{
			Boolean retval = false;

			using (var dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemSecurityCheck(userId, newsId, bypassHighlights))
			{
                // row will be null to indicate news item not found
                // row will indicate hasAccess == false to indicate item found by no access
				if (dr != null)
				{
					// A null reader leaves the result false. Otherwise the has_access column of
					// the row is converted with Convert.ToBoolean, which accepts both bit and
					// boolean values.
					dr.Read();
					retval = Convert.ToBoolean(dr["has_access"]);
				}
			}

			return retval;
		}

		/// <summary>
		/// NewsItemListForFacebook
		/// </summary>
        /// <param name="categoryList">list of news category ids</param>
		public static List<NewsItem> NewsItemListForFacebook
			(
				int schoolId,
				int loggedInUserId,
                List<String> categoryList,
				DateTime startDate,
				DateTime endDate
			)
		{
			// The category ids are sent as XML built by StringUtility.ConvertCategoryListToFfpXml.
			// The rows are not merged, so each row becomes its own NewsItem carrying only that
			// row's first-photo fields.
			IDataReader iDataReader =
				((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId))
					.NewsItemListForFacebook(
						loggedInUserId,
                        StringUtility.ConvertCategoryListToFfpXml(categoryList),
						startDate,
						endDate
					);

			var retval = FillList<NewsItem>(iDataReader);
			retval.ForEach(
				n => { n.school_id = schoolId; }
			);
			return retval;
		}

		public static List<NewsItem> NewsItemListAll
			(
				int schoolId,
				int loggedInUserId,
				String categoryId,
				DateTime startDate,
				DateTime endDate
			)
		{
			IDataReader iDataReader =
				((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId))
					.NewsItemListAll(
						loggedInUserId,
						categoryId,
						startDate,
						endDate
					);

			// Like the Facebook list, each row becomes a separate NewsItem, and only school_id is
			// stamped afterwards so photo URLs resolve.
			var retval = FillList<NewsItem>(iDataReader);
			retval.ForEach(
				n => { n.school_id = schoolId; }
			);
			return retval;
		}

		public static List<NewsItem> NewsFeaturedGet
			(
				int schoolId,
				int loggedInUserId,
				int? startAt,
				int? endAt
			)
		{
			IDataReader iDataReader =
				((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId))
					.NewsFeaturedGet(
						loggedInUserId,
						startAt,
						endAt
					);

			// The startAt and endAt range is passed straight to the provider; rows are neither
			// merged nor trimmed here.
			var retval = FillList<NewsItem>(iDataReader);
			retval.ForEach(
				n => { n.school_id = schoolId; }
			);
			return retval;
		}


		public static List<NewsItem> NewsManageGet
			(
				int schoolId,
				int loggedInUserId,
				int groupId,
				int ContextLabelId,
				int contextValue,
				int dateFilter
			)
		{
			// Rows come back unmerged, one NewsItem per row, with school_id stamped for photo
			// URLs.
			var iDataReader =
				((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId))
					.NewsManageGet(
						groupId,
						ContextLabelId,
						contextValue,
						dateFilter
					);

			var retval = FillList<NewsItem>(iDataReader);
			retval.ForEach(
				n => n.school_id = schoolId
			);
			return retval;
		}

		public static int SectionNewsGroupIDGet(int schoolId, int contextLabelID)
		{
			// Asks the text provider for the group id tied to a context label under type "N".
			// BuildGroupsXML uses this for groups that name a context label.
			return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "N");
		}

		#endregion

		#region PUBLIC METHODS

		protected override int CreateObject(int loggedInUserId)
		{
			if (school_id != null)
			{
				// All three XML strings are built before the call. The first result set is
				// skipped, and the second is read as the saved photos, replacing photo_list. The
				// return value is always 0.
				IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsSave(loggedInUserId, this, BuildGroupsXML(), BuildFileXml(), BuildMediaXML());
				dr.NextResult();
				photo_list = FillList<PhotoItem>(dr);
				return 0;
			}
			throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.ObjectNotFound);
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			if (school_id != null)
			{
				// Identical to CreateObject: the same NewsSave call serves both insert and update.
				IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsSave(loggedInUserId, this, BuildGroupsXML(), BuildFileXml(), BuildMediaXML());
				dr.NextResult();
				photo_list = FillList<PhotoItem>(dr);
				return 0;
			}
			throw new cBLException("UpdateObject cannot be called on an object without a school id.", ExceptionCode.ObjectNotFound);
		}

		#region Helper methods
		protected string BuildGroupsXML()
		{
			// Caches the group id for each context label, so three groups sharing label 7 cost a
			// single SectionNewsGroupIDGet call.
			Dictionary<int, int> contextLabelXreference = new Dictionary<int, int>();
			StringBuilder sb = new StringBuilder("");
			CultureInfo ci = new CultureInfo("en-us");
			// OmitXmlDeclaration keeps WriteStartDocument from emitting an XML declaration.
			// CheckCharacters makes invalid XML characters throw, which the catch below turns into
			// an empty result.
			XmlWriterSettings xwSettings = new XmlWriterSettings {CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true};

			using (XmlWriter xw = XmlWriter.Create(sb, xwSettings))
			{
				try
				{
					xw.WriteStartDocument();
					xw.WriteStartElement("Groups");

					// Groups must be set before saving. A null list throws inside the try and is
					// handled the same way as any other write error.
					foreach (ContentGroup group in Groups)
					{
						xw.WriteStartElement("Data");

						// A ContextLabelId of 0 means the group's own GroupId is sent. Otherwise
						// the group id is looked up from the context label and GroupId is not
						// used.
						if (group.ContextLabelId == 0)
						{
							xw.WriteAttributeString("GroupID", group.GroupId.ToString());
						}
						else
						{
							if (contextLabelXreference.ContainsKey(group.ContextLabelId) == false)
							{
								contextLabelXreference.Add(group.ContextLabelId, SectionNewsGroupIDGet(school_id.Value, group.ContextLabelId));
							}
							xw.WriteAttributeString("GroupID", contextLabelXreference[group.ContextLabelId].ToString());
						}

						xw.WriteAttributeString("ContextLabelID", group.ContextLabelId.ToString());
						xw.WriteAttributeString("ContextValue", group.ContextValue.ToString());

						if (group.Selected) xw.WriteAttributeString("Selected", "1"); else xw.WriteAttributeString("Selected", "0");
						if (group.PrimaryInd) xw.WriteAttributeString("PrimaryInd", "1"); else xw.WriteAttributeString("PrimaryInd", "0");

						// Dates are written with en-US short format (M/d/yyyy) whatever the server
						// culture, so the database always parses the same layout.
						xw.WriteAttributeString("Date1", group.PublishDate.ToString("d", ci));
						// A time attribute appears only when it has a non-zero tick count. The
						// expire pair is written only when ExpireDate is not MinValue.
						if (group.PublishTime.Ticks > 0) xw.WriteAttributeString("Time1", group.PublishTime.ToString());
						if (group.ExpireDate != DateTime.MinValue)
						{
							xw.WriteAttributeString("Date2", group.ExpireDate.ToString("d", ci));
							if (group.ExpireTime.Ticks > 0) xw.WriteAttributeString("Time2", group.ExpireTime.ToString());
						}
						xw.WriteAttributeString("Sort", group.Sort.ToString());

						xw.WriteEndElement();
					}

					xw.WriteEndElement();
					xw.WriteEndDocument();
					xw.Close();
				}
				catch (Exception)
				{
					// Any exception while writing discards the text written so far instead of
					// sending a partial document.
					sb.Remove(0, sb.Length);
				}
			}

			return sb.ToString();
		}

		private string BuildFileXml()
		{
			StringBuilder sb = new StringBuilder("");

			// No photos means an empty string. Unlike the groups and media builders, this one has
			// no catch, so a write error surfaces from the save call.
			if (photo_list != null && photo_list.Count > 0)
			{
				XmlWriterSettings xwSettings = new XmlWriterSettings {CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true};
				using (XmlWriter xw = XmlWriter.Create(sb, xwSettings))
				{
					xw.WriteStartDocument();
					xw.WriteStartElement("Photos");            //start of entire block

					// Reading photo_list restamps school data on each photo before its fields are
					// written.
					foreach (PhotoItem p in photo_list)
					{
						xw.WriteStartElement("Photo");
						xw.WriteAttributeString("pk", p.pk.ToString());
						xw.WriteAttributeString("sort", p.sort.ToString());
						xw.WriteAttributeString("ft", "1");
						xw.WriteAttributeString("id", p.photo_id.ToString());
						xw.WriteAttributeString("title", p.title);
						// The tags attribute receives the title as well.
						xw.WriteAttributeString("tags", p.title);
						xw.WriteAttributeString("s_filename", p.large_filename);
						xw.WriteAttributeString("ext", p.large_extension);
						xw.WriteAttributeString("s_changed", "0");
						xw.WriteAttributeString("s_width", p.large_width.ToString());
						xw.WriteAttributeString("s_height", p.large_height.ToString());

						// Zoom and thumb attributes are written only when those filenames are
						// non-empty; both reuse the large image's extension.
						if (p.zoom_filename.Length > 0)
						{
							xw.WriteAttributeString("z_filename", p.zoom_filename);
							xw.WriteAttributeString("z_width", p.zoom_width.ToString());
							xw.WriteAttributeString("z_height", p.zoom_height.ToString());
							xw.WriteAttributeString("z_ext", p.large_extension);
							xw.WriteAttributeString("z_changed", "0");
						}

						if (p.thumb_filename.Length > 0)
						{
							xw.WriteAttributeString("t_filename", p.thumb_filename);
							xw.WriteAttributeString("t_width", p.thumb_width.ToString());
							xw.WriteAttributeString("t_height", p.thumb_height.ToString());
							xw.WriteAttributeString("t_ext", p.large_extension);
							xw.WriteAttributeString("t_changed", "0");
						}

						if (p.DeleteInd) xw.WriteAttributeString("delete", "1"); else xw.WriteAttributeString("delete", "0");
						xw.WriteAttributeString("delete_apl", "1");

						// The caption is written as CDATA text directly inside the Photo element,
						// while the long description goes in its own description child.
						if (!string.IsNullOrEmpty(p.caption))
							xw.WriteCData(p.caption);

						if (!string.IsNullOrEmpty(p.long_description))
						{
							xw.WriteStartElement("description");
							xw.WriteCData(p.long_description);
							xw.WriteEndElement();
						}
						xw.WriteEndElement();
					}
					xw.WriteEndElement();	//end of entire block
					xw.WriteEndDocument();
					xw.Close();
				}
			}

			return sb.ToString();
		}

		protected string BuildMediaXML()
		{
			// With no media, an empty string is sent rather than an empty Items element.
			if (media_list == null || media_list.Count == 0)
			{
				return String.Empty;
			}
			var sb = new StringBuilder("");
			XmlWriterSettings xwSettings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

			using (XmlWriter xw = XmlWriter.Create(sb, xwSettings))
			{
				try
				{
					xw.WriteStartDocument();
					xw.WriteStartElement("Items");

					foreach (Album item in media_list)
					{
						xw.WriteStartElement("Item");

						xw.WriteAttributeString("content_id", item.content_id.ToString());
						// Each album is sent by its content_id, with album_id as pk.
						xw.WriteAttributeString("pk", item.album_id.ToString());
						xw.WriteEndElement();
					}

					xw.WriteEndElement();
					xw.WriteEndDocument();
					xw.Close();
				}
				catch (Exception)
				{
					sb.Remove(0, sb.Length);
				}
			}

			return sb.ToString();
		}
		#endregion

		#endregion

        public static List<PhotoItem> NewsPhotosGet(int schoolId, int newsId)
        {
            var dataReader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsPhotosGet(newsId);
            var retList = FillList<PhotoItem>(dataReader);
            return retList;
        }

		public int DeleteNews()
        {
            // Uses last_modify_user_id as the acting user; if it is null, Value throws
            // InvalidOperationException before any database call.
            return DeleteObject(last_modify_user_id.Value);
        }

		protected override int DeleteObject(int loggedInUserId)
		{
            // An unsaved article has news_id 0 and is rejected with InvalidParameter. school_id
            // must also be set, or its Value throws.
            if (news_id <= 0)
                throw new cBLException("News ID is Required for Delete: " + GetType().Name, ExceptionCode.InvalidParameter);

            ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsDelete(loggedInUserId, 0, news_id, ContextValue);

            return 0;
		}
	}
}
