/*
 * Carries one media album row, with its content type, counts and cover image, and fetches a page's
 * albums through the school's pushpage provider. All three lookups take a ContentEnum, cast to int
 * for the provider, so one class serves every media content type. They then select by category, by
 * context label and value, or by a click-through's XML. Lists are built from the provider's reader
 * using the DALColumn names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cMedia : cBase
	{
		private clEnum.cEnum.ContentEnum _ContentType;
		/// <summary>
		/// The content_id column is mapped straight onto the enum, so its numbers must match
		/// ContentEnum's values.
		/// </summary>
		[DALColumn("content_id")]
		public clEnum.cEnum.ContentEnum ContentType
		{
			get { return _ContentType; }
			set { _ContentType = value; }
		}

		private int _AlbumID;
		[DALColumn("album_id")]
		public int AlbumID
		{
			get { return _AlbumID; }
			set { _AlbumID = value; }
		}

		private int _AlbumIndexID;
        /// <summary>
        /// AlbumIndexID comes from media_index_id, not an album_ column.
        /// </summary>
        [DALColumn("media_index_id")]
		public int AlbumIndexID
		{
			get { return _AlbumIndexID; }
			set { _AlbumIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private DateTime? _PublishDate;
        /// <summary>
        /// The dates come from pri_publish_date and pri_expire_date, not the plain publish_date the
        /// other content types use.
        /// </summary>
        [DALColumn("pri_publish_date")]
		public DateTime? PublishDate
		{
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}

		private DateTime? _ExpireDate;
        [DALColumn("pri_expire_date")]
		public DateTime? ExpireDate
		{
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		private string _AlbumTitle;
        [DALColumn("album")]
		public string AlbumTitle
		{
			get { return _AlbumTitle; }
			set { _AlbumTitle = value; }
		}

		private string _Description;
        [DALColumn("description")]
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private bool _Featured;
        [DALColumn("featured_ind")]
		public bool Featured
		{
			get { return _Featured; }
			set { _Featured = value; }
		}

		private int _FileCount;
        [DALColumn("file_count")]
		public int FileCount
		{
			get { return _FileCount; }
			set { _FileCount = value; }
		}

		private int _ViewCount;
        [DALColumn("num_views")]
		public int ViewCount
		{
			get { return _ViewCount; }
			set { _ViewCount = value; }
		}

		private string _CoverFilename;
        /// <summary>
        /// The cover fields, from filename and size to caption, title and file path, describe the
        /// one image shown as the album's cover.
        /// </summary>
        [DALColumn("cover_filename")]
		public string CoverFilename
		{
			get { return _CoverFilename; }
			set { _CoverFilename = value; }
		}

		private int _CoverWidth;
        [DALColumn("cover_width")]
		public int CoverWidth
		{
			get { return _CoverWidth; }
			set { _CoverWidth = value; }
		}

		private int _CoverHeight;
        [DALColumn("cover_height")]
		public int CoverHeight
		{
			get { return _CoverHeight; }
			set { _CoverHeight = value; }
		}

		private string _CoverCaption;
        [DALColumn("cover_caption")]
		public string CoverCaption
		{
			get { return _CoverCaption; }
			set { _CoverCaption = value; }
		}
		
		private string _CoverTitle;
        [DALColumn("cover_title")]
		public string CoverTitle
		{
			get { return _CoverTitle; }
			set { _CoverTitle = value; }
		}

		private string _CoverFilePath;
        [DALColumn("cover_file_path")]
		public string CoverFilePath
		{
			get { return _CoverFilePath; }
			set { _CoverFilePath = value; }
		}

		public static List<cMedia> PushpageMediaGet(int SchoolID, cEnum.ContentEnum ContentType, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			// The cast sends the enum member's underlying integer, so renumbering ContentEnum
			// members changes which content type is queried unless their values are explicit.
			return (List<cMedia>)cCBO.FillList<cMedia>(provider.PushpageMediaGet((int)ContentType, CategoryID, StartDate, EndDate));
		}

        public static List<cMedia> PushpageMediaGet(int SchoolID, cEnum.ContentEnum ContentType, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            // Same as the category overload, but selects by ContextLabelID and ContextValue.
            return (List<cMedia>)cCBO.FillList<cMedia>(provider.PushpageMediaGet((int)ContentType, ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cMedia> PushpageMediaGet(int SchoolID, cEnum.ContentEnum ContentType, cClickThru ClickThru)
        {
            // ClickThru must be non-null, because its XML is built before the empty check.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cMedia>)cCBO.FillList<cMedia>(provider.PushpageMediaGet((int)ContentType, ClickThruXML));
            }
            else
            {
                // Returns null instead of an empty list when there is no click-through data;
                // ContentType goes unused on this path.
                return null;
            }
        }
	}
}
