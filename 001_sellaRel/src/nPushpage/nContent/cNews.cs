/*
 * Holds one news story for a newsletter page, with a headline, summary, full text and thumbnail.
 * It loads lists of stories for a school by category, by context label and value, or from
 * click-through data, always through the provider for that school.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cNews : cBase
	{
		private int _NewsID;
		private int _NewsIndexID;
		private int _SortOrder;
		private string _Headline;
		private DateTime? _PublishDate;
		private DateTime? _ExpireDate;
		private string _BriefDescription;
		private string _Description;
		private string _ThumbFilename;
		private int _ThumbWidth;
		private int _ThumbHeight;

		[DataMember()]
		[DALColumn("news_id")]
		public int NewsID {
			get { return _NewsID; }
			set { _NewsID = value; }
		}

		[DataMember()]
		[DALColumn("news_index_id")]
		public int NewsIndexID {
			get { return _NewsIndexID; }
			set { _NewsIndexID = value; }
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
		/// PublishDate and ExpireDate are nullable, so a story row may carry neither date.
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

		/// <summary>
		/// BriefDescription and Description come from separate columns, brief_description and
		/// description.
		/// </summary>
		[DataMember()]
		[DALColumn("brief_description")]
		public string BriefDescription {
			get { return _BriefDescription; }
			set { _BriefDescription = value; }
		}

		[DataMember()]
		[DALColumn("description")]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		/// <summary>
		/// The thumbnail fields read the thumb_ columns; width and height are non-nullable ints.
		/// </summary>
		[DataMember()]
		[DALColumn("thumb_filename")]
		public string ThumbFilename {
			get { return _ThumbFilename; }
			set { _ThumbFilename = value; }
		}

		[DataMember()]
		[DALColumn("thumb_width")]
		public int ThumbWidth {
			get { return _ThumbWidth; }
			set { _ThumbWidth = value; }
		}

		[DataMember()]
		[DALColumn("thumb_height")]
		public int ThumbHeight {
			get { return _ThumbHeight; }
			set { _ThumbHeight = value; }
		}

		#region Static Methods
		/// <summary>
		/// The date arguments bound the query. DbProviderFactory picks the provider from SchoolID,
		/// so each school is queried through the provider for that school.
		/// </summary>
		public static List<cNews> PushpageNewsGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cNews>(dp.PushpageNewsGet(CategoryID, StartDate, EndDate));
		}

		/// <summary>
		/// Filters by context label and value instead of a category, with the same date bounds.
		/// </summary>
		public static List<cNews> PushpageNewsGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cNews>(dp.PushpageNewsGet(ContextLabelID, ContextValue, StartDate, EndDate));
		}

		/// <summary>
		/// Returns null, not an empty list, when the click-through has no data XML, so callers must
		/// check for null. A null ClickThru throws.
		/// </summary>
		public static List<cNews> PushpageNewsGet(int SchoolID, cClickThru ClickThru)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cNews>(dp.PushpageNewsGet(ClickThru.GetDataXML()));
			}
			return null;
		}
		#endregion
	}

}
