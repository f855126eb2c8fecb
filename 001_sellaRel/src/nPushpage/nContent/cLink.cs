using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex;
using clEnum;
/*
 * Holds one link entry for a newsletter page, with an optional image and a new-window flag. It
 * loads lists of links for a school by category, by context label and value, or from click-through
 * data. Unlike the other content types, every loader also passes a serverLevel straight to the
 * data provider.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cLink : cBase
	{
		private int _LinkID;
		private int _LinkIndexID;
		private int _SortOrder;
		private string _Url;
		private string _ShortDescription;
		private DateTime? _PublishDate;
		private DateTime? _ExpireDate;
		private string _Description;
		private string _ImageFilename;
		private int _ImageWidth;
		private int _ImageHeight;
		private bool _NewWindow;

		[DataMember()]
		[DALColumn("links_id")]
		public int LinkID {
			get { return _LinkID; }
			set { _LinkID = value; }
		}

		[DataMember()]
		[DALColumn("links_index_id")]
		public int LinkIndexID {
			get { return _LinkIndexID; }
			set { _LinkIndexID = value; }
		}

		[DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		[DataMember()]
		[DALColumn("url")]
		public string Url {
			get { return _Url; }
			set { _Url = value; }
		}

		[DataMember()]
		[DALColumn("short_description")]
		public string ShortDescription {
			get { return _ShortDescription; }
			set { _ShortDescription = value; }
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

		/// <summary>
		/// The image fields read the large_ columns: large_filename, large_width and large_height.
		/// </summary>
		[DataMember()]
		[DALColumn("large_filename")]
		public string ImageFilename {
			get { return _ImageFilename; }
			set { _ImageFilename = value; }
		}

		[DataMember()]
		[DALColumn("large_width")]
		public int ImageWidth {
			get { return _ImageWidth; }
			set { _ImageWidth = value; }
		}

		[DataMember()]
		[DALColumn("large_height")]
		public int ImageHeight {
			get { return _ImageHeight; }
			set { _ImageHeight = value; }
		}

		[DataMember()]
		[DALColumn("new_browser")]
		public bool NewWindow {
			get { return _NewWindow; }
			set { _NewWindow = value; }
		}

		/// <summary>
		/// LinkItemType has no DataMember attribute, so it is filled from link_item_type but left
		/// out of data contract serialization.
		/// </summary>
		[DALColumn("link_item_type")]
		public int LinkItemType { get; set; }

		#region Static Methods
		/// <summary>
		/// serverLevel is passed through unchanged, and nothing in this class checks its range.
		/// </summary>
		public static List<cLink> PushpageLinksGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate, int serverLevel)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cLink>(dp.PushpageLinksGet(CategoryID, StartDate, EndDate, serverLevel));
		}

		/// <summary>
		/// Filters by context label and value instead of a category, within the same date range.
		/// </summary>
		public static List<cLink> PushpageLinksGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate, int serverLevel)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cLink>(dp.PushpageLinksGet(ContextLabelID, ContextValue, StartDate, EndDate, serverLevel));
		}

		/// <summary>
		/// Returns null, not an empty list, when the click-through has no data XML, so callers must
		/// test for null before iterating. A null ClickThru throws.
		/// </summary>
		public static List<cLink> PushpageLinksGet(int SchoolID, cClickThru ClickThru, int serverLevel)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cLink>(dp.PushpageLinksGet(ClickThru.GetDataXML(), serverLevel));
			}
			return null;
		}
		#endregion

	    // Members that only cLink.2.cs had (that copy stays out of the build).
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
