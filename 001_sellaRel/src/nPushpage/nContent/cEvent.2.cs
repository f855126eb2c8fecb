/*
 * Carries one calendar event row, with start and end dates and contact details. It fetches a
 * page's events through the school's pushpage provider by category, by context label and value, or
 * by a click-through's XML. Every overload builds the list from the provider's reader by the
 * DALColumn names, and only the click-through one can return null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using sellaRel.nControl.nQuery;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
	public class cEvent : cBase
	{
		private int _EventID;
		/// <summary>
		/// The identifier column is events_id, plural, unlike the property name.
		/// </summary>
		[DALColumn("events_id")]
		public int EventID
		{
			get { return _EventID; }
			set { _EventID = value; }
		}

		private int _EventIndexID;
		[DALColumn("events_index_id")]
		public int EventIndexID
		{
			get { return _EventIndexID; }
			set { _EventIndexID = value; }
		}

		private int _SortOrder;
        [DALColumn("sort_order")]
		public int SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		private DateTime? _StartDate;
        [DALColumn("event_date_start")]
		public DateTime? StartDate
		{
			get { return _StartDate; }
			set { _StartDate = value; }
		}

		private DateTime? _EndDate;
        [DALColumn("event_date_finish")]
		public DateTime? EndDate
		{
			get { return _EndDate; }
			set { _EndDate = value; }
		}

		private string _Title;
        [DALColumn("title")]
		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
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

		private string _Location;
        [DALColumn("location")]
		public string Location
		{
			get { return _Location; }
			set { _Location = value; }
		}

		private string _ContactEmail;
		/// <summary>
		/// ContactEmail and ContactName are filled from signup_email and email_display_name, so a
		/// rename on either side must keep the attribute strings in step.
		/// </summary>
		[DALColumn("signup_email")]
		public string ContactEmail
		{
			get { return _ContactEmail; }
			set { _ContactEmail = value; }
		}

		private string _ContactName;
		[DALColumn("email_display_name")]
		public string ContactName
		{
			get { return _ContactName; }
			set { _ContactName = value; }
		}

		/// <summary>
		/// The range is handed to the provider as is, and this method does not filter by it itself.
		/// </summary>
		public static List<cEvent> PushpageEventsGet(int SchoolID, int CategoryID, DateTime StartDate, DateTime EndDate)
		{
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cEvent>)cCBO.FillList<cEvent>(provider.PushpageEventsGet(CategoryID, StartDate, EndDate));
		}

        /// <summary>
        /// Uses the same provider and mapping as the category overload; only the arguments passed
        /// to PushpageEventsGet differ.
        /// </summary>
        public static List<cEvent> PushpageEventsGet(int SchoolID, int ContextLabelID, int ContextValue, DateTime StartDate, DateTime EndDate)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            return (List<cEvent>)cCBO.FillList<cEvent>(provider.PushpageEventsGet(ContextLabelID, ContextValue, StartDate, EndDate));
        }

        public static List<cEvent> PushpageEventsGet(int SchoolID, cClickThru ClickThru)
        {
            // A null ClickThru throws NullReferenceException here, before the provider is touched.
            String ClickThruXML = ClickThru.GetDataXML();
            if (!String.IsNullOrEmpty(ClickThruXML))
            {
                var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
                return (List<cEvent>)cCBO.FillList<cEvent>(provider.PushpageEventsGet(ClickThruXML));
            }
            else
            {
                // Missing click-through data yields null, not an empty list; the other overloads
                // have no such branch.
                return null;
            }
        }
    }
}
