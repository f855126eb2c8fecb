/*
 * Holds one downloadable file entry for a newsletter page. It loads lists of these entries for a
 * school by category, by context label and value, or from click-through data, each within a date
 * range.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cDownload : cBase
	{
		private int _DownloadID;
		private int _DownloadIndexID;
		private int _SortOrder;
		private DateTime? _PublishDate;
		private DateTime? _ExpireDate;
		private string _Description;
		private string _Filename;

		[DataMember()]
		[DALColumn("download_id")]
		public int DownloadID {
			get { return _DownloadID; }
			set { _DownloadID = value; }
		}

		[DataMember()]
		[DALColumn("download_index_id")]
		public int DownloadIndexID {
			get { return _DownloadIndexID; }
			set { _DownloadIndexID = value; }
		}

		[DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		[DataMember()]
		[DALColumn("publish_date")]
		public DateTime? PublishDate {
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}

		[DataMember()]
		[DALColumn("expire_date")]
		public DateTime? ExpireDate {
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		[DataMember()]
		[DALColumn("description")]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		[DataMember()]
		[DALColumn("filename")]
		public string Filename {
			get { return _Filename; }
			set { _Filename = value; }
		}

		#region Static Methods
		/// <summary>
		/// Each loader gets the data provider for the school and lets cCBO.FillList turn the
		/// provider's result into the list.
		/// </summary>
		public static List<cDownload> PushpageDownloadsGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cDownload>(dp.PushpageDownloadsGet(CategoryID, StartDate, EndDate));
		}

		/// <summary>
		/// Filters by a context label id and value instead of a category, with the same date range.
		/// </summary>
		public static List<cDownload> PushpageDownloadsGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cDownload>(dp.PushpageDownloadsGet(ContextLabelID, ContextValue, StartDate, EndDate));
		}

		/// <summary>
		/// Returns null, not an empty list, when the click-through has no data XML, so callers must
		/// check for null. A null ClickThru throws before any query.
		/// </summary>
		public static List<cDownload> PushpageDownloadsGet(int SchoolID, cClickThru ClickThru)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cDownload>(dp.PushpageDownloadsGet(ClickThru.GetDataXML()));
			}
			return null;
		}
		#endregion
	}

}
