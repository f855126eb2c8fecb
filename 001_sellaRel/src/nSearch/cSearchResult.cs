/*
 * Carries one row of site-search results and runs the search. The string overload of
 * SearchResultsGet parses the query with cQueryParser and forwards it. The full overload sends the
 * parser's XML to the school's provider, can log the search with its normalized text and result
 * total, and stamps school_id on every row. The computed properties use that school_id and the raw
 * columns to build image paths and readable category lists.
 */
namespace sellaRel.nSearch
{
	using quateBex;
	using System;
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using clEnum;

	[Serializable()]
	[DataContract()]
	public class cSearchResult : BaseObj
	{
		#region Public Properties

		[DataMember(), DALColumn("obj_key")]
		public int ItemKey { get; set; }
		[DataMember(), DALColumn("total_count")]
		public int TotalResultCount { get; set; }
		[DataMember(), DALColumn("object_number")]
		public int ItemIndex { get; set; }
		[DataMember(), DALColumn("content_id")]
		public int ContentID { get; set; }
		[DataMember(), DALColumn("total_rows")]
		public int ContentResultCount { get; set; }
		[DataMember(), DALColumn("seq")]
		public int ContentItemIndex { get; set; }
		[DataMember(), DALColumn("search_full_item_id")]
		public int ItemDetailID { get; set; }
		[DataMember(), DALColumn("field_0")]
		public string Field0 { get; set; }
		[DataMember(), DALColumn("field_1")]
		public string Field1 { get; set; }
		[DataMember(), DALColumn("field_2")]
		public string Field2 { get; set; }
		[DataMember(), DALColumn("field_3")]
		public string Field3 { get; set; }
		[DataMember(), DALColumn("field_4")]
		public string Field4 { get; set; }
		[DataMember(), DALColumn("publish_date")]
		public DateTime? PublishDate { get; set; }
		[DataMember(), DALColumn("expire_date")]
		public DateTime? ExpireDate { get; set; }
		[DataMember(), DALColumn("filename")]
		public string ImageFilename { get; set; }
		/// <summary>
		/// Values that are empty, contain "/999/" or already start with "/" are returned unchanged.
		/// For News and Photo items, a bare file name becomes a path under
		/// /ftpimages/{school_id}/news/ or /photo/. This path is only right once school_id has been
		/// set by SearchResultsGet.
		/// </summary>
		[DataMember()]
		public string ImageFileUrl
		{
			get
			{
				if (string.IsNullOrEmpty(ImageFilename) || ImageFilename.Contains("/999/") || ImageFilename.StartsWith("/"))
				{
					return ImageFilename;
				}
				switch ((cEnum.ContentEnum)ContentID)
				{
					case cEnum.ContentEnum.News:
						return "/ftpimages/" + school_id + "/news/" + ImageFilename;
					case cEnum.ContentEnum.Photo:
						return "/ftpimages/" + school_id + "/photo/" + ImageFilename;
					default:
						return ImageFilename;
				}
			}
		}
		[DataMember(), DALColumn("width")]
		public int ImageWidth { get; set; }
		[DataMember(), DALColumn("height")]
		public int ImageHeight { get; set; }
		[DataMember(), DALColumn("page_data")]
		public string PageData { get; set; }
		[DataMember(), DALColumn("album_id")]
		public int AlbumID { get; set; }
		[DataMember(), DALColumn("album_name")]
		public string AlbumName { get; set; }
		[DataMember(), DALColumn("association_id")]
		public int AssociationID { get; set; }
		[DataMember(), DALColumn("publish_group_to_user")]
		public bool PublishGroupToUser { get; set; }
		[DataMember(), DALColumn("content_group_category")]
		public string CategoryGroupName { get; set; }
		[DataMember()]
		public bool MultipleLocations
		{
			// " | " and " | ..." count as empty. Otherwise the flag is true when a '|' appears
			// after the first character, so "Gym | Library" gives true and "Gym" gives false.
			get
			{
				var categoryGroupName = CategoryGroupName ?? string.Empty;
				if (categoryGroupName == " | " || categoryGroupName == " | ...")
				{
					categoryGroupName = string.Empty;
				}
				return categoryGroupName.IndexOf('|') > 0;
			}
		}
		[DataMember()]
		public string CategoryGroupNameFormatted
		{
			// The same two placeholder values give an empty string. Otherwise each " |" becomes a
			// comma, so "Gym | Library" becomes "Gym, Library".
			get
			{
				var categories = CategoryGroupName ?? string.Empty;
				if (categories == " | " || categories == " | ...")
				{
					return string.Empty;
				}
				return categories.Contains(" |") ? categories.Replace(" |", ",") : categories;
			}
		}
		[DataMember(), DALColumn("links_new_browser")]
		public bool LinkNewBrowser { get; set; }
		[DataMember(), DALColumn("custom_url")]
		public string PageCustomUrl { get; set; }
		[DataMember(), DALColumn("page_url")]
		public string PageUrl { get; set; }
		[DataMember(), DALColumn("menu_path")]
		public string MenuPath { get; set; }
		#endregion

		#region Class Methods

		/// <summary>
		/// Returns null for an empty query, or when the query parses to nothing, such as "*". The
		/// parser overloads return an empty list in that case instead, so callers must handle both.
		/// </summary>
		public static List<cSearchResult> SearchResultsGet(Int32 SchoolID, Int32 UserID, cEnum.ContentEnum ContentType, string queryString, string IPAddress, bool LogSearch)
		{
			if (string.IsNullOrEmpty(queryString))
			{
				return null;
			}

			cQueryParser queryParser = new cQueryParser(queryString);
			if (string.IsNullOrEmpty(queryParser.FullQuery()))
			{
				return null;
			}

			return SearchResultsGet(SchoolID, UserID, ContentType, queryParser, IPAddress, LogSearch);
		}

		public static List<cSearchResult> SearchResultsGet(Int32 SchoolID, Int32 UserID, cEnum.ContentEnum ContentType, cQueryParser queryParser, string IPAddress, bool LogSearch, int? SiteId, string application, int serverLevel, bool thisYearOnly)
		{
			if (queryParser == null || string.IsNullOrEmpty(queryParser.FullQuery()))
			{
				return new List<cSearchResult>();
			}

			List<cSearchResult> results = cCBO.FillList<cSearchResult>(DbProviderFactory.GetDbProvider(SchoolID).SearchResultsGet(UserID, (int)ContentType, queryParser.QueryXml(), SiteId, application, serverLevel, thisYearOnly));

			if (LogSearch)
			{
				// The logged count is the TotalResultCount of the first row, and 0 when there are
				// no rows.
				int resultsReturned = results != null && results.Count > 0 ? results[0].TotalResultCount : 0;
				DbProviderFactory.GetDbProvider(SchoolID).SearchResultsLog(queryParser.FullQuery(), queryParser.QueryXml(), (int)ContentType, resultsReturned, IPAddress, UserID);
			}
			// school_id is set on every row because ImageFileUrl builds its paths from it.
			results?.ForEach(result => result.school_id = SchoolID);
			return results;
		}

		public static List<cSearchResult> SearchResultsGet(Int32 SchoolID, Int32 UserID, cEnum.ContentEnum ContentType, cQueryParser queryParser, string IPAddress, bool LogSearch)
		{
			// This supplies the defaults for the full overload: no site ID, a fixed application
			// value, server level 2, and no this-year-only limit.
			return SearchResultsGet(SchoolID, UserID, ContentType, queryParser, IPAddress, LogSearch, null, "podium", 2, false);
		}

		#endregion
	}

}
