/*
 * Carries one link row, with its URL, large image and new-window flag. It fetches a page's links
 * through the school's pushpage provider by category, by context label and value, or by a
 * click-through's XML. Each overload fills its list from the provider's reader by the DALColumn
 * names, and only the click-through one returns null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cLink : cBase
	{
		private int _LinkID;
		[DALColumn("links_id")]
		public int LinkID
		{
			get { return _LinkID; }
			set { _LinkID = value; }
		}

		private int _LinkIndexID;
		[DALColumn("links_index_id")]
		public int LinkIndexID
		{
			get { return _LinkIndexID; }
			set { _LinkIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private string _Url;
        [DALColumn("url")]
		public string Url
		{
			get { return _Url; }
			set { _Url = value; }
		}

		private string _ShortDescription;
        [DALColumn("short_description")]
		public string ShortDescription
		{
			get { return _ShortDescription; }
			set { _ShortDescription = value; }
		}

		/// <summary>
		/// Publish and expire dates are nullable, so a row may carry neither bound.
		/// </summary>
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

		private string _ImageFilename;
        /// <summary>
        /// The image fields come from the large_ columns, so ImageFilename, ImageWidth and
        /// ImageHeight describe the large image, not a thumbnail.
        /// </summary>
        [DALColumn("large_filename")]
		public string ImageFilename
		{
			get { return _ImageFilename; }
			set { _ImageFilename = value; }
		}

		private int _ImageWidth;
        [DALColumn("large_width")]
		public int ImageWidth
		{
			get { return _ImageWidth; }
			set { _ImageWidth = value; }
		}

		private int _ImageHeight;
        [DALColumn("large_height")]
		public int ImageHeight
		{
			get { return _ImageHeight; }
			set { _ImageHeight = value; }
		}

		private bool _NewWindow;
        /// <summary>
        /// A plain bool, unlike the nullable dates, so it has no way to hold a missing value.
        /// </summary>
        [DALColumn("new_browser")]
		public bool NewWindow
		{
			get { return _NewWindow; }
			set { _NewWindow = value; }
		}


		/// <summary>
		/// Resolves the provider by SchoolID and passes CategoryID and the date range through
		/// unchanged.
		/// </summary>
		public static List<cLink> PushpageLinksGet(int SchoolID, int CategoryID, System.DateTime StartDate, System.DateTime EndDate)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return (List<cLink>)cCBO.FillList<cLink>(provider.PushpageLinksGet(CategoryID, StartDate, EndDate));
		}

        public static List<cLink> PushpageLinksGet(int SchoolID, int ContextLabelID, int ContextValue, System.DateTime StartDate, System.DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cLink>)cCBO.FillList<cLink>(provider.PushpageLinksGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cLink> PushpageLinksGet(int SchoolID, cClickThru ClickThru)
        {
            // GetDataXML runs before any null check, so ClickThru itself must not be null.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cLink>)cCBO.FillList<cLink>(provider.PushpageLinksGet(ClickThruXML));
            }
            else
            {
                // Empty XML means nothing to look up, so the method returns null without a
                // database call; callers must check for null before iterating.
                return null;
            }
        }
	}
}
