/*
 * Carries one poll row, its question and dates. It fetches a page's polls through the school's
 * pushpage provider by category, by context label and value, or by a click-through's XML. Rows are
 * mapped by the DALColumn names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using sellaRel.nControl.nQuery;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cPoll : cBase
	{
		private int _PollID;
		[DALColumn("poll_id")]
		public int PollID
		{
			get { return _PollID; }
			set { _PollID = value; }
		}

		private int _PollIndexID;
		[DALColumn("poll_index_id")]
		public int PollIndexID
		{
			get { return _PollIndexID; }
			set { _PollIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private string _Question;
        /// <summary>
        /// Only the question text is carried; no answer or vote fields are mapped here.
        /// </summary>
        [DALColumn("question")]
		public string Question
		{
			get { return _Question; }
			set { _Question = value; }
		}

        private DateTime? _PublishDate;
        /// <summary>
        /// Nullable dates from publish_date and expire_date, read as delivered.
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

		/// <summary>
		/// The range passes to PushpagePollsGet untouched.
		/// </summary>
		public static List<cPoll> PushpagePollsGet(int SchoolID, int CategoryID, System.DateTime StartDate, System.DateTime EndDate)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return (List<cPoll>)cCBO.FillList<cPoll>(provider.PushpagePollsGet(CategoryID, StartDate, EndDate));
		}

        /// <summary>
        /// Selects by context label and value instead of category, with the same provider and
        /// mapping.
        /// </summary>
        public static List<cPoll> PushpagePollsGet(int SchoolID, int ContextLabelID, int ContextValue, System.DateTime StartDate, System.DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cPoll>)cCBO.FillList<cPoll>(provider.PushpagePollsGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cPoll> PushpagePollsGet(int SchoolID, cClickThru ClickThru)
        {
            // A null ClickThru throws here, before any database call.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cPoll>)cCBO.FillList<cPoll>(provider.PushpagePollsGet(ClickThruXML));
            }
            else
            {
                // Returns null, not an empty list, when the click-through has no data.
                return null;
            }
        }
	}
}
