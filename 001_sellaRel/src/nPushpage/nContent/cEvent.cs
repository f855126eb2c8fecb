/*
 * Holds one calendar event for a newsletter page and loads lists of events for a school by
 * category, by context label and value, or from click-through data. All three loaders follow one
 * pattern: they pick the school's data provider, run the query and fill cEvent objects from the
 * rows.
 */
namespace sellaRel.nPushpage.nContent
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cEvent : cBase
	{
		private int _EventID;
		private int _EventIndexID;
		private int _SortOrder;
		private DateTime? _StartDate;
		private DateTime? _EndDate;
		private string _Title;
		private string _BriefDescription;
		private string _Description;
		private string _Location;
		private string _ContactEmail;
		private string _ContactName;

		[DataMember()]
		[DALColumn("events_id")]
		public int EventID {
			get { return _EventID; }
			set { _EventID = value; }
		}

		[DataMember()]
		[DALColumn("events_index_id")]
		public int EventIndexID {
			get { return _EventIndexID; }
			set { _EventIndexID = value; }
		}

		[DataMember()]
		[DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		/// <summary>
		/// Mapped from event_date_start. Like EndDate it is nullable, so an event row may lack
		/// either date.
		/// </summary>
		[DataMember()]
		[DALColumn("event_date_start")]
		public DateTime? StartDate {
			get { return _StartDate; }
			set { _StartDate = value; }
		}

		[DataMember()]
		[DALColumn("event_date_finish")]
		public DateTime? EndDate {
			get { return _EndDate; }
			set { _EndDate = value; }
		}

		[DataMember()]
		[DALColumn("title")]
		public string Title {
			get { return _Title; }
			set { _Title = value; }
		}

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

		[DataMember()]
		[DALColumn("location")]
		public string Location {
			get { return _Location; }
			set { _Location = value; }
		}

		/// <summary>
		/// ContactEmail and ContactName read the signup_email and email_display_name columns, so
		/// the property names do not match the column names.
		/// </summary>
		[DataMember()]
		[DALColumn("signup_email")]
		public string ContactEmail {
			get { return _ContactEmail; }
			set { _ContactEmail = value; }
		}

		[DataMember()]
		[DALColumn("email_display_name")]
		public string ContactName {
			get { return _ContactName; }
			set { _ContactName = value; }
		}

		#region Static Methods
		/// <summary>
		/// The StartDate and EndDate arguments bound the query and are separate from the event's
		/// own StartDate and EndDate properties.
		/// </summary>
		public static List<cEvent> PushpageEventsGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cEvent>(dp.PushpageEventsGet(CategoryID, StartDate, EndDate));
		}

		/// <summary>
		/// Filters by context label and value in place of a category.
		/// </summary>
		public static List<cEvent> PushpageEventsGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			return cCBO.FillList<cEvent>(dp.PushpageEventsGet(ContextLabelID, ContextValue, StartDate, EndDate));
		}

		/// <summary>
		/// Returns null rather than an empty list when the click-through carries no data XML, so
		/// callers must check for null. A null ClickThru throws.
		/// </summary>
		public static List<cEvent> PushpageEventsGet(int SchoolID, cClickThru ClickThru)
		{
			string DataXML = ClickThru.GetDataXML();
			if (!string.IsNullOrEmpty(DataXML)) {
				IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
				return cCBO.FillList<cEvent>(dp.PushpageEventsGet(ClickThru.GetDataXML()));
			}
			return null;
		}
		#endregion
	}

}
