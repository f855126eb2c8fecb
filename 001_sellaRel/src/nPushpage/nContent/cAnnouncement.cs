/*
 * Holds one announcement, made up of a headline, a description and optional publish and expire
 * dates. It loads lists of announcements for a school by category, by context label and value, or
 * from click-through data.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cAnnouncement : cBase
	{
		private int _AnnouncementID;
		private int _AnnouncementIndexID;
		private int _SortOrder;
		private string _Headline;
		private DateTime? _PublishDate;
		private DateTime? _ExpireDate;
		private string _Description;

		[DataMember()]
		[DALColumn("announcement_id")]
		public int AnnouncementID {
			get { return _AnnouncementID; }
			set { _AnnouncementID = value; }
		}

		[DataMember()]
		[DALColumn("announcement_index_id")]
		public int AnnouncementIndexID {
			get { return _AnnouncementIndexID; }
			set { _AnnouncementIndexID = value; }
		}

		[DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		[DataMember()]
		[DALColumn("headline")]
		public string Headline {
			get { return _Headline; }
			set { _Headline = value; }
		}

		/// <summary>
		/// Both dates are nullable, so an announcement may have no publish or expire date.
		/// </summary>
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

		#region Static Methods
		/// <summary>
		/// Named in the singular, unlike the other content loaders, but it still returns a list.
		/// The school's provider runs the query within StartDate and EndDate.
		/// </summary>
		public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cAnnouncement>(dp.PushpageAnnouncementGet(CategoryID, StartDate, EndDate));
		}

		/// <summary>
		/// Filters by context label and value in place of a category.
		/// </summary>
		public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cAnnouncement>(dp.PushpageAnnouncementGet(ContextLabelID, ContextValue, StartDate, EndDate));
		}

		/// <summary>
		/// Returns null, not an empty list, when the click-through has no data XML, so callers must
		/// check for null. A null ClickThru throws before the query.
		/// </summary>
		public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, cClickThru ClickThru)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cAnnouncement>(dp.PushpageAnnouncementGet(ClickThru.GetDataXML()));
			}
			return null;
		}
		#endregion
	}

}
