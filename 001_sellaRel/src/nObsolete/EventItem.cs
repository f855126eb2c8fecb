/*
 * Represents a calendar event as a data-contract object and offers static calls that load, save
 * and delete events through the school's database provider. Loading builds a category string,
 * either from the user's first calendar view or from a filter the caller passes. It sends that
 * string to the provider's EventsGet, reads the rows through the nested published-fields enforcer,
 * fills EventItem objects and stamps each with the school id. Create and delete run through the
 * base-class overrides and need school_id set first. Opponents live in one ten-slot array, which
 * both opponentList and the numbered Opponent_name and Opponent_id properties read and write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using clEnum;
using sellaRel;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using sellaRel.nTools;

using static sellaRel.cXBO;



namespace sellaRel.nObsolete
{
	[DataContract]
    public partial class EventItem : BaseObj
	{

		private DateTime _startDate;
		private DateTime _endDate;
		/// <summary>
		/// Null until a time is set; start_time then falls back to start_date, and _endTime works
		/// the same way for end_time.
		/// </summary>
		private DateTime? _startTime = null;
		private DateTime? _endTime = null;
		private string _title = "";
		/// <summary>
		/// Fixed at ten slots, with null marking an empty slot; every opponent accessor works on
		/// this one array, so the list view and the numbered properties always agree.
		/// </summary>
		private OpponentItem[] _opponents = new OpponentItem[10];
		/// <summary>
		/// Left at its enum default until set; the association_id getter fills it from the first
		/// category in that case.
		/// </summary>
		private cEnum.AssociationEnum _associationId;
		private string _homeAway = "";
		private string _location = "";
		private string _groupname;
		private List<EventCategory> _groupList;
		private int _primaryKey;
		private string _assnUserName;
		private string _signupEmail = "";
		private string _emailDisplayName = "";
		private string _briefDescription = "";
		private string _description = "";
		private string _imageIcon = "";
		private bool _publishGroupToUser;
		private bool _allowEdit;
		private bool _cancelled;
		private int _scheduleId;
		private int _buildingRoomId;
		private int _registrationId;
		private bool _scrimmage;


		#region Public Property
		#region Properties - Data Field Names

		/// <summary>
		/// Kept in the base class's internal_id, the same value that create and delete send to the
		/// provider.
		/// </summary>
		[DALColumn("event_id")]
		[DALColumn("id")]
		[DataMember]
		public int event_id
		{
			// A null internal id reads as 0, so an event that has not been saved reports event_id
			// 0.
			get { return internal_id ?? 0; }
			set
			{
				internal_id = value;
			}
		}

		[DALColumn("event_date_start")]
		[DataMember]
		public DateTime start_date
		{
			get { return _startDate; }
			set { _startDate = value; }
		}

		[DataMember]
		[DALColumn("event_date_finish")]
		public DateTime end_date
		{
			get { return _endDate; }
			set { _endDate = value; }
		}


		[DataMember]
		public DateTime start_time
		{
			get
			{
				// Without a separate time the start date is returned as is, e.g. with _startTime
				// null and start_date 9:00, start_time also reads 9:00.
				if (_startTime != null)
				{
					return (DateTime)_startTime;
				}
				return _startDate;
			}
			set
			{
				_startTime = value;
			}
		}

		[DataMember]
		public DateTime end_time
		{
			get
			{
				if (_endTime != null)
				{
					return (DateTime)_endTime;
				}
				return _endDate;
			}
			set
			{
				_endTime = value;
			}
		}

		[DBNotExposed]
		[DataMember]
		public cList<OpponentItem> opponentList {
			// Builds a new list on every get, so adding to the returned list does not change the
			// event; assign a whole list to change the opponents.
			get
			{
				cList<OpponentItem> result = new cList<OpponentItem>();
				// Skips empty slots but keeps their order, e.g. slots 0 and 2 filled give a
				// two-item list.
				foreach (OpponentItem opp in this._opponents)
				{
					if(opp != null)
						result.Add(opp);
				}
				return result;
			}
			set
			{
				// A list of more than ten is rejected before any slot is touched, so a failed set
				// leaves the old opponents in place.
				if (value.Count > this._opponents.Length)
				{
					throw new sellaRel.nBlExceptions.cBLException("Unsupported: too many opponents", ExceptionCode.DataFormatError);
				}
				// Copies the items into the leading slots and clears the rest, e.g. a three-item
				// list fills slots 0 to 2 and nulls slots 3 to 9.
				for (int i = 0; i <= this._opponents.Length - 1; i++)
				{
					if (i < value.Count)
					{
						this._opponents[i] = value[i];
					}
					else
					{
						this._opponents[i] = null;
					}
				}
			}
		}


		/// <summary>
		/// An empty slot reads as an empty string rather than null.
		/// </summary>
		private string GetOppName(int index)
		{
			if (_opponents[index] == null)
			    return "";
			return _opponents[index].Name;
		}

		/// <summary>
		/// A null or empty name clears the whole slot, dropping any id stored there; otherwise the
		/// slot is created on demand and only its name changes.
		/// </summary>
		private void SetOppName(int index, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				_opponents[index] = null;
				return;
			}

			if (_opponents[index] == null)
			    _opponents[index] = new OpponentItem();
			_opponents[index].Name = value;
		}

		/// <summary>
		/// An empty slot reads as null; a filled slot returns its Id, which is 0 when the opponent
		/// has a name but no id.
		/// </summary>
		private int? GetOppId(int index)
		{
			if (_opponents[index] == null)
			    return null;
			return _opponents[index].Id;
		}

		/// <summary>
		/// A null id clears the whole slot, including its name; otherwise the slot is created on
		/// demand and only its Id changes.
		/// </summary>
		private void SetOppId(int index, int? value)
		{
			if (value == null)
			{
				_opponents[index] = null;
				return;
			}

			if (_opponents[index] == null)
			    _opponents[index] = new OpponentItem();
			_opponents[index].Id = (int)value;
		}


		/// <summary>
		/// Opponent_name1 to Opponent_name10 and Opponent_id1 to Opponent_id10 map onto slots 0 to
		/// 9. Because either setter clears the slot on empty input, the order of assignment
		/// matters: setting a name and then a null id leaves the slot empty.
		/// </summary>
		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name1
		{
			get
			{
				return GetOppName(0);
			}
			set
			{
				SetOppName(0, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id1
		{
			get
			{
				return GetOppId(0);
			}
			set
			{
				SetOppId(0, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name2
		{
			get
			{
				return GetOppName(1);
			}
			set
			{
				SetOppName(1, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id2
		{
			get
			{
				return GetOppId(1);
			}
			set
			{
				SetOppId(1, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name3
		{
			get
			{
				return GetOppName(2);
			}
			set
			{
				SetOppName(2, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id3
		{
			get
			{
				return GetOppId(2);
			}
			set
			{
				SetOppId(2, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name4
		{
			get
			{
				return GetOppName(3);
			}
			set
			{
				SetOppName(3, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id4
		{
			get
			{
				return GetOppId(3);
			}
			set
			{
				SetOppId(3, value);
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id5
		{
			get
			{
				return GetOppId(4);
			}
			set
			{
				SetOppId(4, value);
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name5
		{
			get
			{
				return GetOppName(4);
			}
			set
			{
				SetOppName(4, value);
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name6
		{
			get
			{
				return GetOppName(5);
			}
			set
			{
				SetOppName(5, value);
			}
		}
		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id6
		{
			get
			{
				return GetOppId(5);
			}
			set
			{
				SetOppId(5, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name7
		{
			get
			{
				return GetOppName(6);
			}
			set
			{
				SetOppName(6, value);
			}
		}
		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id7
		{
			get
			{
				return GetOppId(6);
			}
			set
			{
				SetOppId(6, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name8
		{
			get
			{
				return GetOppName(7);
			}
			set
			{
				SetOppName(7, value);
			}
		}
		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id8
		{
			get
			{
				return GetOppId(7);
			}
			set
			{
				SetOppId(7, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name9
		{
			get
			{
				return GetOppName(8);
			}
			set
			{
				SetOppName(8, value);
			}
		}
		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id9
		{
			get
			{
				return GetOppId(8);
			}
			set
			{
				SetOppId(8, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public string Opponent_name10
		{
			get
			{
				return GetOppName(9);
			}
			set
			{
				SetOppName(9, value);
			}
		}
		[DataMember]
		[WebApiNotExposed]
		public int? Opponent_id10
		{
			get
			{
				return GetOppId(9);
			}
			set
			{
				SetOppId(9, value);
			}
		}

		[DataMember]
		[WebApiNotExposed]
		public cEnum.AssociationEnum association_id
		{
			get
			{
				// When the association is still UNINITIALIZE it is copied from the first category
				// and kept in the field, so later changes to group_list no longer affect it.
				if(_associationId == cEnum.AssociationEnum.UNINITIALIZE && this.group_list.Count > 0) {
					_associationId = group_list[0].association_id;
				}
				return _associationId;
			}
			set
			{
				_associationId = value;
			}
		}

		[DataMember]
		public string groupname
		{
			get
			{
				// An empty name is filled from the first category once and then cached, just as
				// association_id is.
				if (String.IsNullOrEmpty(_groupname) && this.group_list.Count > 0)
				{
					_groupname = group_list[0].group_name;
				}
				return _groupname;
			}
			set
			{
				_groupname = value;
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public List<EventCategory> group_list
		{
			get { return _groupList; }
			set
			{
				_groupList = value;
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public int primary_key
		{
			get { return _primaryKey; }
			set
			{
				_primaryKey = value;
			}
		}

		[DataMember]
		public string assn_user_name
		{
			get { return _assnUserName; }
			set
			{
				_assnUserName = value;
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public bool publish_group_to_user
		{
			get { return _publishGroupToUser; }
			set
			{
				_publishGroupToUser = value;
			}
		}


		[DataMember]
		[WebApiNotExposed]
		public bool allow_edit
		{
			get { return _allowEdit; }
			set
			{
				_allowEdit = value;
			}
		}


		[DALColumn("cancelled_ind")]
		[DataMember]
		public bool cancelled
		{
			get { return _cancelled; }
			set { _cancelled = value; }
		}

		[DALColumn("title")]
		[DALColumn("event_title")]
		[DataMember]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}

		[DataMember]
		public int schedule_id
		{
			get { return _scheduleId; }
			set { _scheduleId = value; }
		}


		[DataMember]
		public string homeAway
		{
			get { return _homeAway; }
			set { _homeAway = value; }
		}


		[DataMember]
		public string location
		{
			get { return _location; }
			set { _location = value; }
		}
		[DataMember]
		[WebApiNotExposed]
		public int building_room_id
		{
			get { return _buildingRoomId; }
			set { _buildingRoomId = value; }
		}


		[DataMember]
		public string signup_email
		{
			get { return _signupEmail; }
			set { _signupEmail = value; }
		}


		[DataMember]
		public string email_display_name
		{
			get { return _emailDisplayName; }
			set { _emailDisplayName = value; }
		}


		[DataMember]
		public string brief_description
		{
			get { return _briefDescription; }
			set { _briefDescription = value; }
		}


		[DataMember]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}

		[DataMember]
		[WebApiNotExposed]
		public string image_icon
		{
			get { return _imageIcon; }
			set { _imageIcon = value; }
		}

		[DataMember]
		public int registration_id
		{
			get { return _registrationId; }
			set { _registrationId = value; }
		}


		[DataMember]
		public bool scrimmage
		{
			get { return _scrimmage; }
			set { _scrimmage = value; }
		}

		#endregion


		#endregion		 // #Region Public Property

		#region Public Function

		public static List<EventItem> EventsGet(int schoolId, int loggedInUserId, int presetId
			, DateTime sDate, DateTime eDate, List<string> customFilter)
		{
			string customXmlCsv;
			// Null when the caller passes no filter entries; the null then goes straight to the
			// provider.
			customXmlCsv = ConvertCustomFilterToCsv(schoolId, loggedInUserId, customFilter, presetId);

			// Both the provider's reader and its wrapper are disposed when the block ends, which
			// is after the list has been filled.
			using (var IDataReader=DbProviderFactory.GetDbProvider(schoolId).EventsGet
				(loggedInUserId, presetId, sDate, eDate, customXmlCsv, true, false))
			using (var publishedFieldsEnforcer = new EventItemPublishedFieldsEnforcer(IDataReader))
            {
                // Rows are read through the enforcer, not the raw reader, so a positive
                // registration_id is hidden when the current time is outside that event's
                // registration window.
                cList<EventItem> eventItemList = cCBO.FillList<EventItem>(publishedFieldsEnforcer);
                foreach (EventItem eventItem in eventItemList)
                {
                    // The school id is set here because creating and deleting an event read
                    // school_id to choose the provider.
                    eventItem.school_id = schoolId;
                }

                return eventItemList;
            }
		}

		/// <summary>
		/// Ignores any caller filter: the user's first calendar view becomes the preset and every
		/// category of that view is requested.
		/// </summary>
		public static List<EventItem> EventsGetAll(int schoolId, int loggedInUserId, DateTime sDate
			, DateTime eDate)
		{
			List<CalendarView> viewColl = CalendarView.CalendarViewsGet(schoolId, loggedInUserId);
			// A user with no calendar views gets an empty list without a database query.
			if (viewColl.Count == 0)
			{
				return new List<EventItem>();
			}
			int presetId = Convert.ToInt32(viewColl[0].view_id);
			List<EventCategory> catList = EventCategory.EventCategoryGet(schoolId, loggedInUserId, presetId);
			string customXmlCsv = ConvertAllCategoriesToCsv(catList);

			using (var IDataReader = DbProviderFactory.GetDbProvider(schoolId).EventsGet
				(loggedInUserId, presetId, sDate, eDate, customXmlCsv, true, false))
			using (var publishedFieldsEnforcer = new EventItemPublishedFieldsEnforcer(IDataReader))
            {
                cList<EventItem> eventItemList = cCBO.FillList<EventItem>(publishedFieldsEnforcer);
                foreach (EventItem eventItem in eventItemList)
                {
                    eventItem.school_id = schoolId;
                }

                return eventItemList;
            }
		}


        public static List<EventItem> EventsGetPageContentList(
            int schoolId,
            int loggedInUserId,
            List<string> categoryIds,
            DateTime startDate,
            DateTime endDate)
        {

            // Category ids go to this query as XML built by StringUtility rather than the comma
            // string the other loaders use, and the rows are filled straight from this reader with
            // no published-fields wrapper.
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).EventItemPageContentListForFacebook(
                loggedInUserId, 
                StringUtility.ConvertCategoryListToFfpXml(categoryIds),
                startDate,
                endDate,
                0);
            cList<EventItem> eventItemList = cCBO.FillList<EventItem>(dataReader);
            foreach (EventItem eventItem in eventItemList)
            {
                eventItem.school_id = schoolId;
            }

            return eventItemList;
        }


		/// <summary>
		/// Always starts with the fixed -1_-1 entry, so an empty category list still yields that
		/// entry alone; e.g. ids 3_7 and 4_2 give "-1_-1,3_7,4_2".
		/// </summary>
		private static string ConvertAllCategoriesToCsv(List<EventCategory> pCategories)
		{
			StringBuilder xmlBuilder = new StringBuilder();
			xmlBuilder.Append("-1_-1");
			foreach (EventCategory cat in pCategories)
			{
				xmlBuilder.Append(",");
				xmlBuilder.Append(cat.category_id);
			}
			String result = xmlBuilder.ToString();
			return result;
		}

		/// <summary>
		/// Returns null for a null or empty filter; otherwise it checks and appends each requested
		/// id, then adds the preset's categories that may not be filtered out.
		/// </summary>
		private static String ConvertCustomFilterToCsv(int schoolId, int loggedInUserId, List<String> customFilter, int presetId)
		{
			string customCategoryIds = null;
			if (customFilter != null && customFilter.Count > 0) {
				StringBuilder xmlBuilder = new StringBuilder();
				xmlBuilder.Append("-1_-1");
                int pos,k;
                foreach(string id in customFilter){
					pos=id.IndexOf("_");
					// Each id must be two integers joined by an underscore, e.g. "12_5" passes
					// while "12", "a_5" or "12_5_3" throws; the first bad id ends the call with no
					// result.
					if(pos<0||!int.TryParse(id.Substring(0,pos),out k)||pos>id.Length||!int.TryParse(id.Substring(pos+1),out k))
					{
						throw new cBLException("Category ID: "+id,ExceptionCode.DataFormatError);
					}
					xmlBuilder.Append(",");
					xmlBuilder.Append(id);
				}

				List<EventCategory> catList;
				// For a positive preset, every category with allow_filter false is added unless
				// the user already asked for it, so the filter cannot drop these categories and no
				// id appears twice.
				if (presetId > 0){
					catList = EventCategory.EventCategoryGet(schoolId, loggedInUserId, presetId);
					foreach (EventCategory cat in catList){
						string catId=cat.category_id;
						if(!cat.allow_filter&&!customFilter.Contains(catId)){
							xmlBuilder.Append(",");
							xmlBuilder.Append(catId);
						}
					}
				}
				customCategoryIds = xmlBuilder.ToString();

			}
			return customCategoryIds;
		}


		#endregion  // #Region Public Function



		#region Private Function
		/// <summary>
		/// Serialises the categories to XML and saves the event; the id the provider returns
		/// replaces internal_id, and a null return becomes a data-access exception that carries the
		/// title.
		/// </summary>
		private int EventItemCreate(int loggedInUserId)
		{
			string groups = EventCategory.GenerateGroupsXml(this.group_list);

			// Only the dates, location, room, title and description go to EventSave besides the
			// categories. Start and end times, opponents, signup and registration fields are not
			// written by this call.
			internal_id = DbProviderFactory.GetDbProvider(this.school_id.Value).EventSave(loggedInUserId, internal_id, groups,
			this.start_date, this.end_date, this.location, this.building_room_id,
			this.title, description);

			if (internal_id == null)
			{
				throw new sellaRel.nBlExceptions.cBLDataAccessException("Unable to create new Event: " + title);
			}
			return (int)internal_id;

		}

		/// <summary>
		/// The same save as EventItemCreate; the provider updates the event whose id it is given.
		/// </summary>
		private int EventItemUpdate(int loggedInUserId)
		{
			string groups = EventCategory.GenerateGroupsXml(this.group_list);

			internal_id = DbProviderFactory.GetDbProvider(this.school_id.Value).EventSave(loggedInUserId, internal_id, groups,
			this.start_date, this.end_date, this.location, this.building_room_id,
			this.title, description);

			if (internal_id == null)
			{
				throw new sellaRel.nBlExceptions.cBLDataAccessException("Unable to update Event: " + title);
			}
			return (int)internal_id;
		}

		/// <summary>
		/// The XML goes to the provider unchanged; no checking happens here.
		/// </summary>
		public static void EventBulkSave(int schoolId, int loggedInUserId, string eventXml, int vitxId)
		{
			DbProviderFactory.GetDbProvider(schoolId).EventBulkSave(loggedInUserId, eventXml, vitxId);
		}

		private int EventItemDelete(int loggedInUserId)
		{
			// An event that was never saved has no internal id and is rejected before any database
			// call.
			if (this.internal_id == null)
			{
				throw new ArgumentNullException("Event internal id is missing");
			}
			// Needs school_id set to choose the provider; the fixed 0 returned afterwards does not
			// come from the delete.
			EventItemDelete(school_id.Value, loggedInUserId, Convert.ToInt32(this.internal_id.Value));
			return 0;
		}

		/// <summary>
		/// Rejects zero or negative ids, then always deletes only this single occurrence of a
		/// recurring event, passing 0 as the event type.
		/// </summary>
		public static void EventItemDelete(int schoolId, int loggedInUserId, int internalId)
		{
			if (internalId <= 0)
			{
				throw new ArgumentException("Event internal id is invalid: " + internalId);
			}
			int updateAllInd = (int)cEnum.RecurrenceEditEnum.RECUR_THIS_ITEM_ONLY;
			int eventTypeId = 0;
			DbProviderFactory.GetDbProvider(schoolId).EventDelete(loggedInUserId, internalId, eventTypeId,updateAllInd, Int32.MinValue);
		}

		/// <summary>
		/// The XML id list goes to the provider unchanged.
		/// </summary>
		public static void EventBulkDelete(int schoolId, int loggedInUserId, string idListToDeleteInXml)
		{
			DbProviderFactory.GetDbProvider(schoolId).EventBulkDelete(loggedInUserId,idListToDeleteInXml);
		}

		#endregion //  #Region Private Function


		#region  #Region "CSV"
        /// <summary>
        /// Describes how an event maps to an event element with attributes and a nested category
        /// list, for bulk import. Some entries pair two names, linking a field to a property whose
        /// name differs.
        /// </summary>
        public static ElementMap GetCmEventBulkSaveMap()
        {
            ElementMap map = new ElementMap("event");

            map.AttributeColl.Add(new AttributeMap("event_id"));
            map.AttributeColl.Add(new AttributeMap("date_start","start_date"));
            map.AttributeColl.Add(new AttributeMap("date_end","end_date"));
            map.AttributeColl.Add(new AttributeMap("title"));
            map.AttributeColl.Add(new AttributeMap("description"));
            map.AttributeColl.Add(new AttributeMap("brief_description"));
            map.AttributeColl.Add(new AttributeMap("signup_email"));
            map.AttributeColl.Add(new AttributeMap("location"));
            map.AttributeColl.Add(new AttributeMap("email_display_name"));
            map.AttributeColl.Add(new AttributeMap("building_room_id"));
            map.AttributeColl.Add(new AttributeMap("external_id","vendor_external_id"));

            // The nested category elements are tied to group_list, so each category entry
            // corresponds to one EventCategory of the event.
            map.ListColl.Add(new ListMap(null, "group_list", new ElementMap("category")));
            map.ListColl.AttributeColl("category").Add(new AttributeMap("primary_ind", "primary", "0"));
            map.ListColl.AttributeColl("category").Add(new AttributeMap("category_id", "internal_id"));
            map.ListColl.AttributeColl("category").Add(new AttributeMap("context_label_id"));
            map.ListColl.AttributeColl("category").Add(new AttributeMap("context_value"));
            map.ListColl.AttributeColl("category").Add(new AttributeMap("group_name", "group_name"));

            return map;
        }


        #endregion

        #region  #Region "Control Abstract Methods"
        /// <summary>
        /// The base-class hooks send create, update and delete to the event-specific methods;
        /// create and delete need school_id to reach the provider.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return this.EventItemCreate(loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return this.EventItemUpdate(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return this.EventItemDelete(loggedInUserId);
        }

        #endregion #Region "Control Abstract Methods"

        /// <summary>
        /// Wraps a data reader and decides, field by field, whether a value may be read. It hides
        /// private fields and hides registration details outside their publish window.
        /// </summary>
        public class EventItemPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public EventItemPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader)
            {}

            protected override bool IsFieldAllowed(string name)
            {
                // Before the underlying reader is really open there is no row to test, so every
                // field is allowed.
                if (!_drIsReallyOpen) {
                    return true;
                }

                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user")) {
                    return false;
                }

                // registration_id is hidden only when the row has a positive id and the current
                // time lies outside the reg_publish_date to reg_expire_date range; e.g. id 42 with
                // an expired window reads as not allowed, while id 0 is always allowed.
                if (StringUtility.CaseInsensitiveMatch(name,"registration_id")
                    &&!cNull.IsNull(_dr["registration_id"])
                    && !_dr.IsDBNull(fieldIdx("registration_id"))
                    && Convert.ToInt32(_dr["registration_id"]) > 0
                    && !IsDateInDateRange(DateTime.Now,"reg_publish_date" ,"reg_expire_date")
                    ){
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Every row is kept; this wrapper filters fields, never whole records.
            /// </summary>
            protected override bool isRecordAllowed()
            {
                return (true);
            }
        }
	}
}
