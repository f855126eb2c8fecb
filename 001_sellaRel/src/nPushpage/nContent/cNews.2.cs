/*
 * Carries one news item row, with headline, brief and full text, and a thumbnail. It fetches a
 * page's news through the school's pushpage provider by category, by context label and value, or
 * by a click-through's XML. Each overload maps the provider's reader onto cNews by the DALColumn
 * names, and only the click-through one can return null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cNews : cBase
	{
		private int _NewsID;
		/// <summary>
		/// NewsID and NewsIndexID come from separate columns, news_id and news_index_id.
		/// </summary>
		[DALColumn("news_id")]
		public int NewsID
		{
			get { return _NewsID; }
			set { _NewsID = value; }
		}

		private int _NewsIndexID;
		[DALColumn("news_index_id")]
		public int NewsIndexID
		{
			get { return _NewsIndexID; }
			set { _NewsIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private string _Headline;
        [DALColumn("headline")]
		public string Headline
		{
			get { return _Headline; }
			set { _Headline = value; }
		}

		private DateTime? _PublishDate;
        /// <summary>
        /// This class never compares these dates with anything; any date filtering rides on the
        /// StartDate and EndDate passed to the provider.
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

		private string _BriefDescription;
        [DALColumn("brief_description")]
		public string BriefDescription
		{
			get { return _BriefDescription; }
			set { _BriefDescription = value; }
		}

		private string _Description;
        [DALColumn("description")]
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private string _ThumbFilename;
        /// <summary>
        /// The thumbnail fields come from the thumb_ columns; width and height are plain ints, not
        /// nullable.
        /// </summary>
        [DALColumn("thumb_filename")]
		public string ThumbFilename
		{
			get { return _ThumbFilename; }
			set { _ThumbFilename = value; }
		}

		private int _ThumbWidth;
        [DALColumn("thumb_width")]
		public int ThumbWidth
		{
			get { return _ThumbWidth; }
			set { _ThumbWidth = value; }
		}

		private int _ThumbHeight;
        [DALColumn("thumb_height")]
		public int ThumbHeight
		{
			get { return _ThumbHeight; }
			set { _ThumbHeight = value; }
		}

		/// <summary>
		/// SchoolID picks the provider, and CategoryID and the range go to PushpageNewsGet
		/// unchanged.
		/// </summary>
		public static List<cNews> PushpageNewsGet(int SchoolID, int CategoryID, System.DateTime StartDate, System.DateTime EndDate)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return (List<cNews>)cCBO.FillList<cNews>(provider.PushpageNewsGet(CategoryID, StartDate, EndDate));
		}

        /// <summary>
        /// Selects by context label and value instead of category, with the same mapping.
        /// </summary>
        public static List<cNews> PushpageNewsGet(int SchoolID, int ContextLabelID, int ContextValue, System.DateTime StartDate, System.DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cNews>)cCBO.FillList<cNews>(provider.PushpageNewsGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cNews> PushpageNewsGet(int SchoolID, cClickThru ClickThru)
        {
            // Called before the empty check, so a null ClickThru throws NullReferenceException.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cNews>)cCBO.FillList<cNews>(provider.PushpageNewsGet(ClickThruXML));
            }
            else
            {
                // With no XML there is no query, and the result is null, which differs from an
                // empty list a caller might expect.
                return null;
            }
        }
	}
}
