/*
 * Carries one announcement row and fetches a page's announcements through the school's pushpage
 * provider by category, by context label and value, or by a click-through's XML. Rows are mapped
 * by the DALColumn names, and the click-through lookup returns null when there is no data.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using sellaRel.nControl.nQuery;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cAnnouncement : cBase
	{
		private int _AnnouncementID;
		[DALColumn("announcement_id")]
		public int AnnouncementID
		{
			get { return _AnnouncementID; }
			set { _AnnouncementID = value; }
		}

		private int _AnnouncementIndexID;
		[DALColumn("announcement_index_id")]
		public int AnnouncementIndexID
		{
			get { return _AnnouncementIndexID; }
			set { _AnnouncementIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private string _Headline;
        /// <summary>
        /// Has a headline and a full Description but no brief form, unlike news items.
        /// </summary>
        [DALColumn("headline")]
		public string Headline
		{
			get { return _Headline; }
			set { _Headline = value; }
		}

		private DateTime? _PublishDate;
        /// <summary>
        /// Nullable publish and expire dates, kept as delivered; nothing here checks them against
        /// the current time.
        /// </summary>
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

		/// <summary>
		/// Unlike the other content types, the method name is singular, PushpageAnnouncementGet, as
		/// is the provider call.
		/// </summary>
		public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, int CategoryID, System.DateTime StartDate, System.DateTime EndDate)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return (List<cAnnouncement>)cCBO.FillList<cAnnouncement>(provider.PushpageAnnouncementGet(CategoryID, StartDate, EndDate));
		}

        /// <summary>
        /// Context overload with the same provider and mapping, where ContextLabelID and
        /// ContextValue replace CategoryID.
        /// </summary>
        public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cAnnouncement>)cCBO.FillList<cAnnouncement>(provider.PushpageAnnouncementGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cAnnouncement> PushpageAnnouncementGet(int SchoolID, cClickThru ClickThru)
        {
            // GetDataXML runs first, so ClickThru may not be null.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cAnnouncement>)cCBO.FillList<cAnnouncement>(provider.PushpageAnnouncementGet(ClickThruXML));
            }
            else
            {
                // Empty XML returns null without querying, so callers must allow for a null list.
                return null;
            }
        }
    }
}
