/*
 * Carries one download row and fetches a page's downloads from the school's pushpage provider in
 * three ways: by category, by context label and value, or by a click-through's XML. Each overload
 * casts the provider to the pushpage interface and fills the list from the returned reader by the
 * DALColumn names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cDownload : cBase
	{
		private int _DownloadID;
		[DALColumn("download_id")]
		public int DownloadID
		{
			get { return _DownloadID; }
			set { _DownloadID = value; }
		}

		private int _DownloadIndexID;
		[DALColumn("download_index_id")]
		public int DownloadIndexID
		{
			get { return _DownloadIndexID; }
			set { _DownloadIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private DateTime? _PublishDate;
        [DALColumn("publish_date")]
		public DateTime? PublishDate
		{
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}

		private DateTime? _ExpireDate;
        [DALColumn("expire_date")]
		public DateTime? ExpireDate
		{
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		private string _Description;
        [DALColumn("description")]
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private string _Filename;
        [DALColumn("filename")]
		public string Filename
		{
			get { return _Filename; }
			set { _Filename = value; }
		}

		/// <summary>
		/// StartDate and EndDate go to the provider unchanged, and no date filtering happens in
		/// this class.
		/// </summary>
		public static List<cDownload> PushpageDownloadsGet(int SchoolID, int CategoryID, System.DateTime StartDate, System.DateTime EndDate)
		{
			// The cast throws InvalidCastException if the school's provider does not implement the
			// pushpage interface.
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return (List<cDownload>)cCBO.FillList<cDownload>(provider.PushpageDownloadsGet(CategoryID, StartDate, EndDate));
		}

        public static List<cDownload> PushpageDownloadsGet(int SchoolID, int ContextLabelID, int ContextValue, System.DateTime StartDate, System.DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cDownload>)cCBO.FillList<cDownload>(provider.PushpageDownloadsGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cDownload> PushpageDownloadsGet(int SchoolID, cClickThru ClickThru)
        {
            // ClickThru must not be null, since GetDataXML is called on it before any check.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cDownload>)cCBO.FillList<cDownload>(provider.PushpageDownloadsGet(ClickThruXML));
            }
            else
            {
                // Null or empty XML skips the database and returns null rather than an empty list,
                // so callers must test for null.
                return null;
            }
        }
	}
}
