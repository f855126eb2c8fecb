/*
 * Represents a news article and the rules for reading and saving it. The static readers fetch flat
 * rows from the school's news data provider. Viewer results are wrapped in
 * NewsItemPublishedFieldsEnforcer, which withholds private columns and skips expired rows.
 * CombineDupRowsIntoLists then folds repeated rows for one article into a single item carrying
 * several photos and groups. The flat photo properties all proxy the first element of the photo
 * list, which is what lets one mapped row describe one photo. Saving builds group, photo and media
 * XML, sends it with the item in one NewsSave call, and reloads the photos from the second result
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using sellaRel.nMedia;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.cEnum;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public partial class NewsItem : BaseObj, INews
    {
        private string _headline = "";

        /// <summary>
        /// Holds every photo set for the article. All the single-photo properties below (file
        /// names, sizes, caption, description) read and write its FirstElement. A row mapped from
        /// the database therefore describes exactly one photo until CombineDupRowsIntoLists appends
        /// the others.
        /// </summary>
        private readonly SpecialFirstElementList_PhotoSet _photo_list = new SpecialFirstElementList_PhotoSet();

        /// <summary>
        /// Maps the base object's nullable internal_id to a plain int, so an unsaved item reports
        /// 0. DeleteObject rejects that value, and FindById compares it like any other id.
        /// </summary>
        [DataMember(Name = "Id")]
        public int news_id
        {
            get
            {
                if (internal_id.HasValue)
                {
                    return internal_id.Value;
                }
                return 0;
            }
            set { internal_id = value; }
        }

        [DataMember(Name = "Name")]
        public string headline
        {
            get { return _headline; }
            set { _headline = value; }
        }

        [DataMember(Name = "PhotoList")]
        public List<PhotoItem> photo_list
        {
            // Before returning the list, the getter stamps every photo with this item's SchoolUrl,
            // school_id and the news FTP subfolder. The photos' URL properties therefore see the
            // owning article's current values each time the list is read through this property.
            get
            {
                foreach (PhotoItem p in _photo_list)
                {
                    p.SchoolUrl = SchoolUrl;
                    p.school_id = school_id;
                    p.FtpSubdir = "news";
                }

                return _photo_list.InternalList;
            }
            set { _photo_list.InternalList = value; }
        }

        [DataMember(Name = "MediaList")]
        public List<Album> media_list
        {
            get;
            set;
        }

        [DataMember(Name = "LargeFilenameUrl")]
        public string large_filename_URL
        {
            get
            {
                // Empty when there is no photo or the first photo has no large file name, so no
                // URL is built from a blank name. The setter always throws because the URL is
                // derived, not stored.
                if (photo_list.Count > 0 && !string.IsNullOrEmpty(photo_list[0].large_filename))
                {
                    return _photo_list.FirstElement.large_filename_URL;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'large_filename_list' property");
            }
        }

        [WebApiNotExposed]
        public string large_filename
        {
            // Returns the first photo's name, or an empty string when there is no photo. The
            // thumb, zoom, caption and description getters below follow the same pattern, and the
            // size getters return 0 instead.
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.large_filename;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Empty values are ignored, so a database row with no photo columns does not
                // create a blank first photo. A non-empty value creates the first element on
                // demand and then fills it.
                if (!string.IsNullOrEmpty(value))
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.large_filename = value;
                }
            }
        }

        [DataMember(Name = "LargeHeight")]
        public int large_height
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.large_height;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Zero or negative sizes are ignored for the same reason as empty names: only a
                // real dimension creates the first photo element. The thumb and zoom size setters
                // below keep this rule.
                if (value > 0)
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.large_height = value;
                }
            }
        }

        [DataMember(Name = "LargeWidth")]
        public int large_width
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.large_width;
                }
                else
                {
                    return 0;
                }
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

        [DataMember(Name = "ThumbFilenameUrl")]
        public string thumb_filename_URL
        {
            get
            {
                // Like the large URL, this is empty unless the first photo has a thumb file name.
                // The setter always throws.
                if (photo_list.Count > 0 && !string.IsNullOrEmpty(photo_list[0].thumb_filename))
                {
                    return _photo_list.FirstElement.thumb_filename_URL;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'thumb_filename_list' property");
            }
        }
        [WebApiNotExposed]
        public string thumb_filename
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.thumb_filename;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.thumb_filename = value;
                }
            }
        }

        [DataMember(Name = "ThumbHeight")]
        public int thumb_height
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.thumb_height;
                }
                else
                {
                    return 0;
                }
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

        [DataMember(Name = "ThumbWidth")]
        public int thumb_width
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.thumb_width;
                }
                else
                {
                    return 0;
                }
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

        [DataMember(Name = "ZoomFilenameUrl")]
        public string zoom_filename_URL
        {
            get
            {
                // Checks through the photo_list property, so reading this URL stamps the school
                // fields on the photos first.
                if (photo_list.Count > 0 && !string.IsNullOrEmpty(photo_list[0].zoom_filename))
                {
                    return _photo_list.FirstElement.zoom_filename_URL;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'zoom_filename_list' property");
            }
        }

        [WebApiNotExposed]
        public string zoom_filename
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.zoom_filename;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.zoom_filename = value;
                }
            }
        }

        [DataMember(Name = "ZoomHeight")]
        public int zoom_height
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.zoom_height;
                }
                else
                {
                    return 0;
                }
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

        [DataMember(Name = "ZoomWidth")]
        public int zoom_width
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.zoom_width;
                }
                else
                {
                    return 0;
                }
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
        [WebApiNotExposed]
        public string long_description
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.long_description;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.long_description = value;
                }
            }
        }

        [WebApiNotExposed]
        public string caption
        {
            get
            {
                if (photo_list.Count > 0)
                {
                    return _photo_list.FirstElement.caption;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    EnsurePhotoListFirstElement();
                    _photo_list.FirstElement.caption = value;
                }
            }
        }

        /// <summary>
        /// Creates an empty first photo only when the list is empty. Every flat photo setter calls
        /// this, so the first non-empty value written creates the element that later values fill
        /// in.
        /// </summary>
        private void EnsurePhotoListFirstElement()
        {
            if (_photo_list.Count == 0)
            {
                _photo_list.Add(new PhotoItem());
            }
        }

        /// <summary>
        /// Not a database column. photo_list copies it into each photo whenever the list is read
        /// through that property.
        /// </summary>
        private string _schoolUrl;
        [WebApiNotExposed]
        [DBNotExposed]
        public string SchoolUrl
        {
            get { return _schoolUrl; }
            set { _schoolUrl = value; }
        }

        private Nullable<DateTime> _publishDate;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publishDateDisplay;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publishDateLong;

        [DataMember(Name = "PublishDate")]
        public Nullable<DateTime> publish_date
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }
        private string _brief_description = "";
        [DataMember(Name = "BriefDescription")]
        public string brief_description
        {
            get { return _brief_description; }
            set { _brief_description = value; }
        }
        private string _description = "";
        [DataMember(Name = "Description")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        private int _commentCount = 0;
        [WebApiNotExposed]
        [DataMember(Name = "CommentCount")]
        public int comment_count
        {
            get { return _commentCount; }
            set { _commentCount = value; }
        }
        private int _commentType = 0;
        [DataMember(Name = "CommentType")]
        [WebApiNotExposed]
        public int comment_type
        {
            get { return _commentType; }
            set { _commentType = value; }
        }
        private bool _hasMedia = false;

        /// <summary>
        /// Always derived from whether any photo exists. The setter discards its value, so mapping
        /// a has_photo column cannot contradict the photo list.
        /// </summary>
        [WebApiNotExposed]
        public bool has_photo
        {
            get { return _photo_list.Count > 0; }
            set { }
        }

        [WebApiNotExposed]
        public bool has_media
        {
            get { return _hasMedia; }
            set { _hasMedia = value; }
        }

        private bool _rssInd = false;
        [WebApiNotExposed]
        public bool rss_ind
        {
            get { return _rssInd; }
            set { _rssInd = value; }
        }
        private int _rnk = 0;
        [WebApiNotExposed]
        public int rnk
        {
            get { return _rnk; }
            set { _rnk = value; }
        }

        private int _max_width = 0;
        [WebApiNotExposed]
        public int max_width
        {
            get { return _max_width; }
            set { _max_width = value; }
        }

        private bool _facebook_connect_ind = false;
        [WebApiNotExposed]
        public bool facebook_connect_ind
        {
            get { return _facebook_connect_ind; }
            set { _facebook_connect_ind = value; }
        }
        private bool _display_facebook_profile_photo = false;
        [WebApiNotExposed]
        public bool display_facebook_profile_photo
        {
            get { return _display_facebook_profile_photo; }
            set { _display_facebook_profile_photo = value; }
        }
        private int _facebook_app_id = 0;
        [WebApiNotExposed]
        public int facebook_app_id
        {
            get { return _facebook_app_id; }
            set { _facebook_app_id = value; }
        }

        /// <summary>
        /// Set only by CombineDupRowsIntoLists, on the final item of a list that was read to the
        /// end.
        /// </summary>
        private bool _lastItem = false;
        [DBNotExposed]
        [DataMember(Name = "LastItem")]
        public bool last_item
        {
            get { return _lastItem; }
            set { _lastItem = value; }
        }

        /// <summary>
        /// Set on every returned item when the reader held more distinct articles than the
        /// requested count.
        /// </summary>
        private bool _hasMore = false;

        [WebApiNotExposed]
        [DBNotExposed]
        public bool has_more
        {
            get { return _hasMore; }
            set { _hasMore = value; }
        }
        /// <summary>
        /// Filled while reading, with one NewsCategory per distinct association and group pair
        /// among the article's rows. Saving does not read it; BuildGroupsXML uses Groups instead.
        /// </summary>
        private List<NewsCategory> _groupList = new List<NewsCategory>();

        [WebApiNotExposed]
        [DataMember(Name = "GroupList")]
        [DBNotExposed]
        public List<NewsCategory> GroupList
        {
            get
            {
                return _groupList;
            }
            set
            {
                _groupList = value;
            }
        }

        [DataMember(Name = "GroupName")]
        [WebApiNotExposed]
        public string groupname { get; set; }

        [WebApiNotExposed]
        [DALColumn("assn_user_name")]
        public string group_user_name { get; set; }

        /// <summary>
        /// Mapped from either a primary_key or a news_group_id column. Together with association_id
        /// it identifies one group when rows are merged.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("primary_key")]
        [DALColumn("news_group_id")]
        public int group_id { get; set; }

        [WebApiNotExposed]
        public AssociationEnum association_id { get; set; }

        [WebApiNotExposed]
        public bool has_view_page { get; set; }

        [WebApiNotExposed]
        public bool publish_group_to_user { get; set; }

        [WebApiNotExposed]
        public bool allow_edit { get; set; }

        [DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
        {
            get
            {
                // Formats with the current culture's short date pattern on every read and
                // overwrites whatever the setter stored. A missing date or DateTime.MinValue
                // yields an empty string rather than the minimum date.
                if (!_publishDate.HasValue || (_publishDate.Value == DateTime.MinValue))
                {
                    return "";
                }
                return _publishDateDisplay = _publishDate.Value.ToShortDateString();
            }

            set
            {
                _publishDateDisplay = value;
            }
        }

        [DataMember(Name = "PublishMonth")]
        public string PublishMonth { get; set; }

        [DataMember(Name = "PublishDateLong")]
        public string PublishDateLong
        {
            get
            {
                // Same rules as PublishDateDisplay, but with the current culture's long date
                // pattern.
                if (!_publishDate.HasValue || (_publishDate.Value == DateTime.MinValue))
                {
                    return "";
                }
                return _publishDateLong = _publishDate.Value.ToLongDateString();
            }

            set
            {
                _publishDateLong = value;
            }
        }

        /// <summary>
        /// Input for saving: BuildGroupsXML writes one element per entry. Reads leave it unset. If
        /// it is null when saving, the exception raised while building is caught there, and the
        /// group XML comes out empty.
        /// </summary>
        [WebApiNotExposed]
        public List<ContentGroup> Groups { get; set; }

        [DataMember(Name = "Author")]
        public string author { get; set; }
        public bool send_notification { get; set; }

        private Nullable<DateTime> _expire_date;
        [DataMember(Name = "ExpireDate")]
        public Nullable<DateTime> expire_date
        {
            get
            {
                return _expire_date;
            }
            set
            {
                // Marks the object dirty and recomputes Expired against the clock at the moment of
                // assignment. For example, an expiry one hour ago sets Expired to true, and a
                // missing date or DateTime.MinValue sets it to false. Expired is not recalculated
                // later, so an item held in memory past its expiry keeps the old value.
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

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _expire_date_display;

        [DataMember(Name = "ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                if (!_expire_date.HasValue || (_expire_date.Value == DateTime.MinValue))
                {
                    return "";
                }
                return _expire_date_display = _expire_date.Value.ToShortDateString();
            }

            set
            {
                _expire_date_display = value;
            }
        }
        private bool _expired;
        [DataMember]
        public bool Expired
        {
            get
            {
                return _expired;
            }
            set
            {
                _expired = value;
            }
        }

        private int _scheduleId = 0;

        [DataMember]
        public int ScheduleId
        {
            get
            {
                return _scheduleId;
            }
            set
            {
                _scheduleId = value;
            }
        }

        [DataMember]
        [DALColumn("ath_schedule_id")]
        public int AthleticScheduleId { get; set; }

        [DataMember]
        public int ContextValue { get; set; }

        [DataMember(Name = "BriefDescriptionInd")]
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

        private bool _showReadMore = false;
        [DataMember]
        public bool ShowReadMore
        {
            get
            {
                return _showReadMore;
            }
            set
            {
                _showReadMore = value;
            }
        }

        private bool _featured_ind=false;
        [DataMember(Name="Featured")]
        [DALColumn("featured_ind")]
        public bool featured_ind
        {
            get
            {
                return _featured_ind;
            }
            set
            {
                _featured_ind = value;
            }
        }

        private Nullable<DateTime> _feature_date;
        [DataMember(Name = "FeatureDate")]
        [DALColumn("feature_date")]
        public Nullable<DateTime> feature_date
        {
            get
            {
                return _feature_date;
            }
            set
            {
                _feature_date = value;
            }
        }

        private Nullable<DateTime> _feature_expire_date;
        [DataMember(Name = "FeatureExpireDate")]
        [DALColumn("feature_expire_date")]
        public Nullable<DateTime> feature_expire_date
        {
            get
            {
                return _feature_expire_date;
            }
            set
            {
                _feature_expire_date = value;
            }
        }

        /// <summary>
        /// Wraps the viewer reader so that cCBO maps rows only after private columns are withheld
        /// and expired rows are skipped.
        /// </summary>
        public class NewsItemPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public NewsItemPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader)
            {
            }

            protected override bool IsFieldAllowed(string name)
            {
                // While the underlying reader is not actually open, every field is let through
                // without the privacy check.
                if (!_drIsReallyOpen) return true;

                // The private check is delegated to the base class for the primary_key and
                // publish_group_to_user columns. A column it reports as private is hidden from the
                // mapper.
                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
                {
                    return false;
                }

                return true;
            }

            protected override bool isRecordAllowed()
            {
                // The row is skipped when IsDateBeforeEndDate reports that today's date is not
                // before the row's expire_date.
                if (!IsDateBeforeEndDate(DateTime.Now.Date, "expire_date")) return false;

                return true;
            }
        }


        /// <summary>
        /// Chooses one of three provider queries: page content without search, page content with
        /// search, or the plain viewer list. Paging is passed as an inclusive range from
        /// startAtItem to startAtItem + itemCount - 1. For startAtItem 21 and itemCount 10, the
        /// provider is asked for positions 21 through 30.
        /// </summary>
        public static List<NewsItem> NewsItemsViewerList(int schoolId, int loggedInUserId, bool isPageContent, AssociationEnum associationId, int? sectionId, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int? month, string searchString, int startAtItem, int itemCount, bool? onlyWithPhotos, DateTime? startDate, DateTime? endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemsViewerList", ActionType.Read);

            IDataReader dr ;
            if (isPageContent)
            {
                if (string.IsNullOrEmpty(searchString))
                {

                    // month is forwarded only on this branch. The search query and the plain
                    // viewer query receive year alone.
                    dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsPageContentViewerList(loggedInUserId, sectionId, associationId, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, month, startAtItem, startAtItem + itemCount - 1, onlyWithPhotos, startDate, endDate);
                }
                else
                {
                    string safeIncludeGroups = includeGroups;
                    // When the section id is exactly 0 and there is no group filter, the search is
                    // narrowed to every news category the user can list, sent as a comma-separated
                    // id string. A null section id does not trigger this.
                    if (sectionId == 0 && string.IsNullOrEmpty(safeIncludeGroups))
                    {
                        List<NewsCategory> categories = NewsCategory.NewsCategoryList(schoolId, loggedInUserId);
                        safeIncludeGroups = GetIncludeGroupsCsv(categories);
                    }
                    dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsPageContentViewerListSearch(loggedInUserId, sectionId, associationId, safeIncludeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, searchString, startAtItem, startAtItem + itemCount - 1, onlyWithPhotos, startDate, endDate);
                }
            }
            else
            {
                dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemsViewerList(loggedInUserId, sectionId, associationId, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, startAtItem, startAtItem + itemCount - 1, onlyWithPhotos, startDate, endDate);
            }

            // Wrapping happens before FillList, so hidden fields and expired rows never reach the
            // mapped objects.
            var idr2 = new NewsItemPublishedFieldsEnforcer(dr);

            var newsList = cCBO.FillList<NewsItem>(idr2);
            // itemCount limits distinct articles, not rows, because several rows for one article
            // are merged into one item here.
            var newsListConsolidated = CombineDupRowsIntoLists(schoolId, newsList, itemCount);
            return newsListConsolidated;
        }
        public static List<NewsItem> NewsItemsViewerList(int schoolId, int loggedInUserId, bool isPageContent, AssociationEnum associationId, int? sectionId, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int? month, string searchString, int startAtItem, int itemCount, bool? onlyWithPhotos)
        {
            // Same as the full overload with no start or end date filter.
            return NewsItemsViewerList(schoolId, loggedInUserId, isPageContent, associationId, sectionId, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, month, searchString, startAtItem, itemCount, onlyWithPhotos, null, null);

        }
        public static List<NewsItem> NewsItemsViewerList(int schoolId, int loggedInUserId, bool isPageContent,AssociationEnum associationId, int? sectionId, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, int? month, string searchString, int startAtItem, int itemCount)
        {
            // Passes false for onlyWithPhotos, whereas the overload above forwards the caller's
            // value, which may be null.
            return NewsItemsViewerList(schoolId, loggedInUserId, isPageContent, associationId, sectionId, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, month, searchString, startAtItem, itemCount, false, null, null);
        }
        /// <summary>
        /// Get's a list of newsitems to display in a news viewer
        /// </summary>
        /// <param name="sectionId">If provided, will filter the results to only those in the specified section</param>
        /// <param name="year">If provided, will filter the results to only those from the specified year</param>
        /// <param name="itemCount">Number of news items to return</param>
        public static List<NewsItem> NewsItemsViewerList(int schoolId, int loggedInUserId, bool isPageContent, AssociationEnum associationId, int? sectionId, string includeGroups, bool? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int? year, string searchString, int startAtItem, int itemCount)
        {
            // Forwards a null month, so this overload never filters by month.
            return NewsItemsViewerList(schoolId, loggedInUserId, isPageContent, associationId, sectionId, includeGroups, showAllUserGroups, groupTypes, onlyShowPublic, year, null, searchString, startAtItem, itemCount);
        }

        private static string GetIncludeGroupsCsv(List<NewsCategory> categories)
        {
            // Joins the category ids with commas and trims the trailing comma. Ids 3 and 8 give
            // "3,8", and an empty category list gives an empty string rather than a lone comma.
            StringBuilder safeIncludeGroups = new StringBuilder();
            foreach (NewsCategory cat in categories)
            {
                safeIncludeGroups.Append(cat.category_id.ToString() + ",");
            }

            string retValue = safeIncludeGroups.Length > 0 ? safeIncludeGroups.ToString().Substring(0, safeIncludeGroups.Length - 1) : "";

            return retValue;
        }

        /// <summary>
        /// Finds the first object in a list that has the given primary key
        /// </summary>
        private static NewsItem FindById(List<NewsItem> news, int id)
        {
            // A linear scan, so merging costs up to rows times distinct articles comparisons.
            // Returns null when no item matches.
            foreach (NewsItem n in news)
            {
                if (n.news_id == id) return n;
            }

            return null;
        }

        /// <summary>
        /// Takes a list from the data reader and collapses all dup rows into a single list of items
        /// with associated objects
        /// </summary>
        private static List<NewsItem> CombineDupRowsIntoLists(int schoolId, cList<NewsItem> newsList, int maxItemCount)
        {
            // Rows arrive flat, one per combination of article, photo and group. Every row with an
            // already seen news_id is folded into the first item that had that id, wherever it
            // appears in the reader.
            List<NewsItem> retList = new List<NewsItem>();
            int itemCount = 0;
            foreach (NewsItem n in newsList)
            {
                // Each row gets the school id so that photo URLs built later resolve against the
                // right school.
                n.school_id = schoolId;
                NewsItem found = FindById(retList, n.news_id);

                if (found != null)
                {
                    // A row adds a photo only when its large file name differs from every photo
                    // already collected, so rows that repeat a photo once per group add nothing.
                    // The row's flat photo fields are copied into a fresh PhotoItem.
                    if (!string.IsNullOrEmpty(n.large_filename) && !ContainsLargeFilename(found.photo_list, n.large_filename))
                    {
                        PhotoItem newPhotoSet = new PhotoItem();
                        found.photo_list.Add(newPhotoSet);

                        newPhotoSet.large_filename = n.large_filename;
                        newPhotoSet.large_height = n.large_height;
                        newPhotoSet.large_width = n.large_width;
                        newPhotoSet.thumb_filename = n.thumb_filename;
                        newPhotoSet.thumb_height = n.thumb_height;
                        newPhotoSet.thumb_width = n.thumb_width;
                        newPhotoSet.zoom_filename = n.zoom_filename;
                        newPhotoSet.zoom_height = n.zoom_height;
                        newPhotoSet.zoom_width = n.zoom_width;
                        newPhotoSet.caption = n.caption;
                        newPhotoSet.long_description = n.long_description;
                    }
                    // The group is added only when the association and group pair is new. Its
                    // publish date is copied only when the row has one; otherwise the category
                    // keeps its default.
                    if (!ContainsGroup(found.GroupList, n.association_id, n.group_id))
                    {
                        NewsCategory cat = new NewsCategory();
                        cat.association_id = n.association_id;
                        cat.group_id = n.group_id;
                        cat.group_name = n.groupname;
                        cat.publish_group_link = n.publish_group_to_user;
                        cat.allow_edit = n.allow_edit;
                        cat.group_user_name = n.group_user_name;

                        if (n.publish_date.HasValue)
                        {
                            cat.publish_date = n.publish_date.Value;
                        }

                        found.GroupList.Add(cat);
                    }
                }
                else
                {
                    // Only a new distinct article counts toward the limit. Example with
                    // maxItemCount 2 and rows for ids 5, 5, 8, 9: the two rows for 5 give one item
                    // and 8 becomes the second. Row 9 raises the count to 3, so the method returns
                    // items 5 and 8 with has_more set.
                    itemCount++;
                    if (itemCount > maxItemCount)
                    {
                        // On this early return no item gets last_item; all of them get has_more
                        // instead.
                        foreach (NewsItem items in retList) items.has_more = true;
                        return retList;
                    }


                    // The first row's own photo fields already sit in its first photo element
                    // through the flat setters, so only its group has to be turned into a
                    // NewsCategory here.
                    if (!ContainsGroup(n.GroupList, n.association_id, n.group_id))
                    {
                        NewsCategory cat = new NewsCategory();
                        cat.association_id = n.association_id;
                        cat.group_id = n.group_id;
                        cat.group_name = n.groupname;
                        cat.publish_group_link = n.publish_group_to_user;
                        cat.allow_edit = n.allow_edit;
                        cat.group_user_name = n.group_user_name;

                        if (n.publish_date.HasValue)
                        {
                            cat.publish_date = n.publish_date.Value;
                        }

                        n.GroupList.Add(cat);
                    }

                    retList.Add(n);
                }
            }
            // Reached only after every row was read without exceeding the limit. The final item is
            // flagged as last_item.
            if (retList != null && retList.Count > 0)
            {
                retList[retList.Count - 1].last_item = true;
            }
            return retList;
        }

        private static bool ContainsLargeFilename(List<PhotoItem> photoSetList, string filename)
        {
            foreach (PhotoItem set in photoSetList)
            {
                // String.Equals(string) compares ordinally and is case-sensitive.
                if (set.large_filename.Equals(filename)) return true;
            }

            return false;
        }
        private static bool ContainsGroup(List<NewsCategory> groupList, AssociationEnum associationId, int groupId)
        {
            // A group matches only when both the association id and the group id are equal. Two
            // rows with the same group id under different associations therefore produce two
            // categories.
            foreach (NewsCategory gr in groupList)
            {
                if (gr.association_id == associationId && gr.group_id == groupId)
                {
                    return true;
                }
            }

            return false;
        }

        public static NewsItem NewsItemGet(int schoolId, int loggedInUserId, int objId)
        {
            // Uses 0 for bypassHighlights.
            return NewsItemGet(schoolId, loggedInUserId, objId, 0);
        }

        public static NewsItem NewsItemGet(int schoolId, int loggedInUserId, int objId, int bypassHighlights)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemGet", ActionType.Read);

            // The security check runs its own query first. When access is denied, the method
            // returns a new, empty NewsItem with news_id 0 rather than null, so callers must test
            // the id to tell a denial from a found article.
            if (NewsItemSecurityCheck(schoolId, loggedInUserId, objId, bypassHighlights))
            {
                IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemGet(loggedInUserId, objId);

                cList<NewsItem> list = cCBO.FillList<NewsItem>(dr);

                // A limit of 2 lets a second distinct id be detected. One id gives a single item.
                // Two ids give a count of 2 and the exception below. A third id stops the merge
                // early with two items, which also throws.
                List<NewsItem> listConsolidated = CombineDupRowsIntoLists(schoolId, list, 2);
                if (listConsolidated.Count == 1)
                {
                    return listConsolidated[0];
                }
                if (listConsolidated.Count == 0)
                {
                    return null;
                }
                else
                {
                    throw new cBLException("NewsItemGet found multiple news articles with same id?", ExceptionCode.InvalidValue);
                }
            }
            NewsItem n = new NewsItem();
            return n;

        }

        /// <summary>
        /// Reads the same way as NewsItemGet but without the security check, so no rows give null
        /// rather than an empty item. The log entry still uses the NewsItemGet action name.
        /// </summary>
        public static NewsItem AthleticLiteNewsItemGet(int schoolId, int loggedInUserId, int objId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemGet", ActionType.Read);

            IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemGet(loggedInUserId, objId);

            cList<NewsItem> list = cCBO.FillList<NewsItem>(dr);

            List<NewsItem> listConsolidated = CombineDupRowsIntoLists(schoolId, list, 2);
            if (listConsolidated.Count == 1)
            {
                return listConsolidated[0];
            }
            if (listConsolidated.Count == 0)
            {
                return null;
            }
            else
            {
                throw new cBLException("NewsItemGet found multiple news articles with same id?", ExceptionCode.InvalidValue);
            }
        }

        private static bool NewsItemSecurityCheck(int schoolId, int? userId, int newsId, int bypassHighlights)
        {
            // Stays false when the provider returns no reader. Otherwise the has_access column of
            // the first row decides, converted with Convert.ToBoolean. The using block disposes
            // the reader.
            bool hasAccess = false;

            using (IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemSecurityCheck(userId, newsId, bypassHighlights))
            {
                if (dr != null)
                {
                    dr.Read();
                    hasAccess = Convert.ToBoolean(dr["has_access"]);
                }
            }
            return hasAccess;
        }
        public static List<NewsItem> NewsItemListForFacebook(int schoolId, int loggedInUserId, List<string> categoryList, DateTime startDate, DateTime endDate)
        {
            // Categories are converted by StringUtility.ConvertCategoryListToFfpXml before the
            // call. Rows are mapped one to one, without the enforcer or the duplicate-row merge,
            // so each reader row becomes its own item with only school_id added.
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemListForFacebook", ActionType.Read);

            IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemListForFacebook(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryList), startDate, endDate);
            List<NewsItem> nl = cCBO.FillList<NewsItem>(dr);
            nl.ForEach(n => n.school_id = schoolId);
            return nl;
        }

        public static List<NewsItem> NewsItemListAll(int schoolId, int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate)
        {
            // categoryId is passed through as a string. Like the other list readers nearby, this
            // maps rows one to one and only stamps school_id.
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemListAll", ActionType.Read);

            IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsItemListAll(loggedInUserId, categoryId, startDate, endDate);
            List<NewsItem> nl = cCBO.FillList<NewsItem>(dr);
            nl.ForEach(n => n.school_id = schoolId);
            return nl;
        }

        public static List<NewsItem> NewsFeaturedGet(int schoolId, int loggedInUserId, int? startAt, int? endAt)
        {
            // schoolId goes both to provider selection and as a query argument, and startAt and
            // endAt are forwarded as given.
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsFeaturedGet", ActionType.Read);

            IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsFeaturedGet(loggedInUserId, schoolId, startAt, endAt);
            List<NewsItem> nl = cCBO.FillList<NewsItem>(dr);
            nl.ForEach(n => n.school_id = schoolId);
            return nl;
        }
        public static List<NewsItem> NewsManageGet(int schoolId, int loggedInUserId, int groupId, int ContextLabelId, int contextValue, int dateFilter)
        {
            // Logs under the NewsItemListAll action name. The provider call takes the group,
            // context label, context value and date filter, but not the user id.
            cLogger.LogBLAction(schoolId, loggedInUserId, "NewsItemListAll", ActionType.Read);

            IDataReader dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsManageGet(groupId, ContextLabelId, contextValue, dateFilter);
            List<NewsItem> nl = cCBO.FillList<NewsItem>(dr);
            nl.ForEach(n => n.school_id = schoolId);
            return nl;
        }

        public static int SectionNewsGroupIDGet(int schoolId, int contextLabelID)
        {
            // Looks up the group id for a section label through the text provider, passing the
            // fixed code "N". BuildGroupsXML calls this at most once per distinct label.
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "N");
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Create and update both call NewsSave with the item and three XML strings built from
            // Groups, photo_list and media_list. A missing school id throws before any database
            // call.
            if (school_id.HasValue)
            {
                IDataReader dr;
                dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsSave(loggedInUserId, this, BuildGroupsXML(), BuildFileXml(), BuildMediaXML());
                // The first result set is skipped. The second is mapped into PhotoItem objects
                // that replace the in-memory photo list through the photo_list setter.
                dr.NextResult();
                photo_list = cCBO.FillList<PhotoItem>(dr);

                return 0;
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.InvalidValue);
            }
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Runs exactly the same steps as CreateObject, so inserts and updates send the same
            // NewsSave call.
            if (school_id.HasValue)
            {
                IDataReader dr;
                dr = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsSave(loggedInUserId, this, BuildGroupsXML(), BuildFileXml(), BuildMediaXML());
                dr.NextResult();
                photo_list = cCBO.FillList<PhotoItem>(dr);

                return 0;
            }
            else
            {
                throw new cBLException("UpdateObject cannot be called on an object without a school id.", ExceptionCode.InvalidValue);
            }
        }
        /// <summary>
        /// Produces a Groups element with one Data element per entry in Groups and no XML
        /// declaration. Any exception while writing, including a null Groups list, is caught and
        /// the builder is cleared, so the save then receives an empty string.
        /// </summary>
        protected string BuildGroupsXML()
        {
            // Caches the section group id per context label, so each label costs one provider
            // lookup per build.
            Dictionary<int, int> sectionGroupList = new Dictionary<int, int>();

            StringBuilder returnValue = new StringBuilder("");
            // Dates are written with the en-US short date pattern, month/day/year, so the output
            // does not depend on the server's culture.
            CultureInfo culture = new CultureInfo("en-us");
            XmlWriter contentXml = null;
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            writerSettings.OmitXmlDeclaration = true;
            contentXml = XmlWriter.Create(returnValue, writerSettings);

            try
            {
                contentXml.WriteStartDocument();
                contentXml.WriteStartElement("Groups");

                foreach (ContentGroup group in this.Groups)
                {
                    contentXml.WriteStartElement("Data");
                    // With ContextLabelId 0 the entry's own GroupId is written. Any other label is
                    // resolved to a section group id through SectionNewsGroupIDGet, and the
                    // entry's GroupId is ignored.
                    if (group.ContextLabelId == 0)
                    {
                        contentXml.WriteAttributeString("GroupID", group.GroupId.ToString());
                    }
                    else
                    {
                        if (!sectionGroupList.ContainsKey(group.ContextLabelId))
                        {
                            sectionGroupList.Add(group.ContextLabelId, SectionNewsGroupIDGet(school_id.Value, group.ContextLabelId));
                        }

                        contentXml.WriteAttributeString("GroupID", sectionGroupList[group.ContextLabelId].ToString());

                    }
                    contentXml.WriteAttributeString("ContextLabelID", group.ContextLabelId.ToString());
                    contentXml.WriteAttributeString("ContextValue", group.ContextValue.ToString());
                    // Selected and PrimaryInd are written as "1" or "0" rather than as boolean
                    // text.
                    if (group.Selected)
                    {
                        contentXml.WriteAttributeString("Selected", "1");
                    }
                    else
                    {
                        contentXml.WriteAttributeString("Selected", "0");
                    }
                    if (group.PrimaryInd)
                    {
                        contentXml.WriteAttributeString("PrimaryInd", "1");
                    }
                    else
                    {
                        contentXml.WriteAttributeString("PrimaryInd", "0");
                    }
                    contentXml.WriteAttributeString("Date1", group.PublishDate.ToString("d", culture));
                    // Time1 is written only when the publish time has a positive tick count, so a
                    // zero time is left out.
                    if (group.PublishTime.Ticks > 0)
                    {
                        contentXml.WriteAttributeString("Time1", group.PublishTime.ToString());
                    }
                    // DateTime.MinValue marks a missing expiry, in which case Date2 and Time2 are
                    // both omitted. Time2 also needs a positive tick count.
                    if (group.ExpireDate != DateTime.MinValue)
                    {
                        contentXml.WriteAttributeString("Date2", group.ExpireDate.ToString("d", culture));
                        if (group.ExpireTime.Ticks > 0)
                        {
                            contentXml.WriteAttributeString("Time2", group.ExpireTime.ToString());
                        }
                    }
                    contentXml.WriteAttributeString("Sort", group.Sort.ToString());

                    contentXml.WriteEndElement();
                }
                contentXml.WriteEndElement();
                contentXml.WriteEndDocument();
                contentXml.Close();
            }
            catch (Exception)
            {
                returnValue.Remove(0, returnValue.Length);
            }
            return returnValue.ToString();
        }
        private string BuildFileXml()
        {
            // Returns an empty string when there are no photos; otherwise writes a Photos element
            // with one Photo per item. Unlike the group and media builders it has no catch, so a
            // failure while writing propagates to the save.
            StringBuilder returnValue = new StringBuilder("");
            if (photo_list != null && photo_list.Count > 0)
            {
                XmlWriter contentXml = null;
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.CheckCharacters = true;
                writerSettings.CloseOutput = true;
                writerSettings.OmitXmlDeclaration = true;
                contentXml = XmlWriter.Create(returnValue, writerSettings);

                contentXml.WriteStartDocument();
                contentXml.WriteStartElement("Photos");
                foreach (PhotoItem setItem in photo_list)
                {
                    contentXml.WriteStartElement("Photo");
                    contentXml.WriteAttributeString("pk", setItem.pk.ToString());
                    contentXml.WriteAttributeString("sort", setItem.sort.ToString());
                    // ft is always 1 and s_changed always 0, and tags repeats the title.
                    contentXml.WriteAttributeString("ft", "1");
                    contentXml.WriteAttributeString("id", setItem.photo_id.ToString());
                    contentXml.WriteAttributeString("title", setItem.title);
                    contentXml.WriteAttributeString("tags", setItem.title);

                    contentXml.WriteAttributeString("s_filename", setItem.large_filename);
                    contentXml.WriteAttributeString("ext", setItem.large_extension);
                    contentXml.WriteAttributeString("s_changed", "0");
                    contentXml.WriteAttributeString("s_width", setItem.large_width.ToString());
                    contentXml.WriteAttributeString("s_height", setItem.large_height.ToString());

                    // Zoom attributes appear only when a zoom file name exists, and they reuse the
                    // large image's extension. The thumb block below follows the same rule.
                    if (setItem.zoom_filename.Length > 0)
                    {
                        contentXml.WriteAttributeString("z_filename", setItem.zoom_filename);
                        contentXml.WriteAttributeString("z_width", setItem.zoom_width.ToString());
                        contentXml.WriteAttributeString("z_height", setItem.zoom_height.ToString());
                        contentXml.WriteAttributeString("z_ext", setItem.large_extension);
                        contentXml.WriteAttributeString("z_changed", "0");
                    }

                    if (setItem.thumb_filename.Length > 0)
                    {
                        contentXml.WriteAttributeString("t_filename", setItem.thumb_filename);
                        contentXml.WriteAttributeString("t_width", setItem.thumb_width.ToString());
                        contentXml.WriteAttributeString("t_height", setItem.thumb_height.ToString());
                        contentXml.WriteAttributeString("t_ext", setItem.large_extension);
                        contentXml.WriteAttributeString("t_changed", "0");
                    }

                    // delete carries the item's DeleteInd as 1 or 0, while delete_apl is always 1.
                    if (setItem.DeleteInd)
                    {
                        contentXml.WriteAttributeString("delete", "1");
                    }
                    else
                    {
                        contentXml.WriteAttributeString("delete", "0");
                    }
                    contentXml.WriteAttributeString("delete_apl", "1");

                    //cdata = caption
                    if (!string.IsNullOrEmpty(setItem.caption))
                    {
                        // Written as CDATA text directly inside Photo, beside the separate
                        // description child element.
                        contentXml.WriteCData(setItem.caption);
                    }

                    //long desc
                    if (!string.IsNullOrEmpty(setItem.long_description))
                    {
                        contentXml.WriteStartElement("description");
                        contentXml.WriteCData(setItem.long_description);
                        contentXml.WriteEndElement();
                    }

                    contentXml.WriteEndElement();
                }

                contentXml.WriteEndElement();
                contentXml.WriteEndDocument();
                contentXml.Close();
            }
            return returnValue.ToString();
        }
        protected string BuildMediaXML()
        {
            // Returns an empty string when there are no albums. Otherwise writes an Items element
            // with one Item per album, holding content_id and the album id as pk. Write errors
            // clear the builder and also yield an empty string.
            if (media_list == null || media_list.Count == 0)
            {
                return String.Empty;
            }
            StringBuilder returnValue = new StringBuilder("");
            XmlWriter contentXml = null;
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            writerSettings.OmitXmlDeclaration = true;
            contentXml = XmlWriter.Create(returnValue, writerSettings);

            try
            {
                contentXml.WriteStartDocument();
                contentXml.WriteStartElement("Items");

                foreach (Album album in media_list)
                {
                    contentXml.WriteStartElement("Item");
                    contentXml.WriteAttributeString("content_id", album.content_id.ToString());
                    contentXml.WriteAttributeString("pk", album.album_id.ToString());
                    contentXml.WriteEndElement();
                }
                contentXml.WriteEndElement();
                contentXml.WriteEndDocument();
                contentXml.Close();
            }
            catch (Exception)
            {
                returnValue.Remove(0, returnValue.Length);
            }
            return returnValue.ToString();
        }

        public static List<PhotoItem> NewsPhotosGet(int schoolId, int newsId)
        {
            // Reads the stored photos for one article. The returned PhotoItems are not stamped
            // with school fields the way the photo_list getter stamps them.
            return cCBO.FillList<PhotoItem>(((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsPhotosGet(newsId));
        }

        public int DeleteNews()
        {
             // Uses last_modify_user_id as the acting user, so that value must be set before this
             // is called.
             return DeleteObject(last_modify_user_id.Value);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // news_id is 0 for an item whose internal_id has no value, so such an item cannot be
            // deleted.
            if (news_id <= 0)
            {
                throw new cBLException("News ID is Required for Delete: " + this.GetType().Name, ExceptionCode.RequiredValue);
            }

            // Logs first, then calls NewsDelete with a fixed 0 as its second argument and the
            // item's ContextValue. school_id must have a value here.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "NewsDelete", ActionType.Delete);

            ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(school_id.Value)).NewsDelete(loggedInUserId, 0, news_id, ContextValue);

            return 0;
        }
    }
}
