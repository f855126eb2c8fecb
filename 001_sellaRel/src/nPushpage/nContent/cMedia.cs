/*
 * Holds a summary of one media album for a newsletter page, including its cover image and counts,
 * and loads lists of albums for a school. Each loader takes a ContentEnum, casts it to its int
 * value and sends it to the data provider. The provider also receives a category, a context label
 * and value, or click-through data. This lets one class serve each content type the enum defines.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;
	using clEnum.cEnum;

	[DataContract()]
	public class cMedia : cBase
	{
		private ContentEnum _ContentType;
		private int _AlbumID;
		private int _AlbumIndexID;
		private int _SortOrder;
		private DateTime? _PublishDate;
		private DateTime? _ExpireDate;
		private string _AlbumTitle;
		private string _Description;
		private bool _Featured;
		private int _FileCount;
		private int _ViewCount;
		private string _CoverFilename;
		private int _CoverWidth;
		private int _CoverHeight;
		private string _CoverCaption;
		private string _CoverTitle;
		private string _CoverFilePath;

		/// <summary>
		/// ContentType maps the content_id column onto ContentEnum, the same enum the loaders cast
		/// to int for the query.
		/// </summary>
		[DataMember()]
		[DALColumn("content_id")]
		public ContentEnum ContentType {
			get { return _ContentType; }
			set { _ContentType = value; }
		}

		[DataMember()]
		[DALColumn("album_id")]
		public int AlbumID {
			get { return _AlbumID; }
			set { _AlbumID = value; }
		}

		/// <summary>
		/// AlbumIndexID reads media_index_id, not an album_index column.
		/// </summary>
		[DataMember()]
		[DALColumn("media_index_id")]
		public int AlbumIndexID {
			get { return _AlbumIndexID; }
			set { _AlbumIndexID = value; }
		}

		[DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		/// <summary>
		/// Publish and expire dates come from the pri_publish_date and pri_expire_date columns, not
		/// from the plain publish_date used by the other content types.
		/// </summary>
		[DataMember()]
		[DALColumn("pri_publish_date")]
		public DateTime? PublishDate {
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}

		[DataMember()]
		[DALColumn("pri_expire_date")]
		public DateTime? ExpireDate {
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		[DataMember()]
		[DALColumn("album")]
		public string AlbumTitle {
			get { return _AlbumTitle; }
			set { _AlbumTitle = value; }
		}

		[DataMember()]
		[DALColumn("description")]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		[DataMember()]
		[DALColumn("featured_ind")]
		public bool Featured {
			get { return _Featured; }
			set { _Featured = value; }
		}

		/// <summary>
		/// FileCount and ViewCount read file_count and num_views. They are plain ints, not
		/// nullable.
		/// </summary>
		[DataMember()]
		[DALColumn("file_count")]
		public int FileCount {
			get { return _FileCount; }
			set { _FileCount = value; }
		}

		[DataMember()]
		[DALColumn("num_views")]
		public int ViewCount {
			get { return _ViewCount; }
			set { _ViewCount = value; }
		}

		/// <summary>
		/// The Cover fields describe the album's cover image: its file name, path, pixel size,
		/// caption and title.
		/// </summary>
		[DataMember()]
		[DALColumn("cover_filename")]
		public string CoverFilename {
			get { return _CoverFilename; }
			set { _CoverFilename = value; }
		}

		[DataMember()]
		[DALColumn("cover_width")]
		public int CoverWidth {
			get { return _CoverWidth; }
			set { _CoverWidth = value; }
		}

		[DataMember()]
		[DALColumn("cover_height")]
		public int CoverHeight {
			get { return _CoverHeight; }
			set { _CoverHeight = value; }
		}

		[DataMember()]
		[DALColumn("cover_caption")]
		public string CoverCaption {
			get { return _CoverCaption; }
			set { _CoverCaption = value; }
		}

		[DataMember()]
		[DALColumn("cover_title")]
		public string CoverTitle {
			get { return _CoverTitle; }
			set { _CoverTitle = value; }
		}

		[DataMember()]
		[DALColumn("cover_file_path")]
		public string CoverFilePath {
			get { return _CoverFilePath; }
			set { _CoverFilePath = value; }
		}

		#region Static Methods
		/// <summary>
		/// Casting ContentType to int sends the enum's numeric value to the provider; for example,
		/// a member with value 2 is passed as 2.
		/// </summary>
		public static List<cMedia> PushpageMediaGet(int SchoolID, ContentEnum ContentType, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cMedia>(dp.PushpageMediaGet((int)ContentType, CategoryID, StartDate, EndDate));
		}

		/// <summary>
		/// Filters by context label and value in place of a category, keeping the content type and
		/// date range.
		/// </summary>
		public static List<cMedia> PushpageMediaGet(int SchoolID, ContentEnum ContentType, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cMedia>(dp.PushpageMediaGet((int)ContentType, ContextLabelID, ContextValue, StartDate, EndDate));
		}

		/// <summary>
		/// Returns null, not an empty list, when the click-through has no data XML, so callers must
		/// check for null. A null ClickThru throws before the query.
		/// </summary>
		public static List<cMedia> PushpageMediaGet(int SchoolID, ContentEnum ContentType, cClickThru ClickThru)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cMedia>(dp.PushpageMediaGet((int)ContentType, ClickThru.GetDataXML()));
			}
			return null;
		}
		#endregion
	}

}
