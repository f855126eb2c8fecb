/*
 * Holds one calendar event and loads, creates, deletes and bulk-maps events through the per-school
 * database provider. The query methods log the action and build a category filter. Except for the
 * page-content query, they read rows through EventItemPublishedFieldsEnforcer. They then fill
 * EventItem objects with cCBO.FillList and stamp school_id on each one. Opponents live in a fixed
 * ten-slot array that opponentList and the numbered Opponent_name/Opponent_id properties share, so
 * a write through either view changes the same slots. CreateObject, UpdateObject and DeleteObject
 * route BaseObj persistence to the EventItem methods, and creating or deleting reads
 * school_id.Value, so school_id must be set first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using sellaRel.nContent;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nEvents;
using cXBO;
using System.Data.SqlTypes;

namespace sellaRel.nObsolete
{
    public partial class EventItem : BaseObj
    {
        private DateTime _startDate;
        private DateTime _endDate;
        /// <summary>
        /// _startTime and _endTime stay null until their setters run; until then the time getters
        /// fall back to the date fields.
        /// </summary>
        private DateTime? _startTime = null;
        private DateTime? _endTime = null;
        private clEnum.cEnum.AssociationEnum _associationId;
        private string _groupname;
        private List<EventCategory> _groupList;
        private int _primaryKey;
        private string _assnUserName;
        private bool _publishGroupToUser;
        private bool _allowEdit;
        private bool _cancelled;
        string _title = "";
        /// <summary>
        /// A null slot means no opponent in that position, and the array length caps how many
        /// opponents opponentList accepts.
        /// </summary>
        OpponentItem[] _opponents = new OpponentItem[10]; // count should be the same as in sp_event_select
        private int _scheduleId;
        private string _homeAway = "";
        private string _location = "";
        private int _buildingRoomId = 0;
        private string _signupEmail = "";
        private string _emailDisplayName = "";
        private string _briefDescription = "";
        private string _description = "";
        private string _imageIcon = "";

        private int _registrationId;
        private bool _scrimmage;

        [DALColumn("event_id")]
        [DALColumn("id")]
        public int event_id
        {
            // Backed by BaseObj.internal_id, so an event with no stored id reads 0 while
            // internal_id itself stays null.
            get
            {
                return internal_id ?? 0;
            }
            set
            {
                internal_id = value;
            }
        }

        [DALColumn("event_date_start")]
        public DateTime start_date
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        [DALColumn("event_date_finish")]
        public DateTime end_date
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        public DateTime start_time
        {
            get
            {
                // Falls back to the start date when no separate time was set, e.g. start_date at
                // 10:00 with start_time never set reads 10:00; setting start_time leaves
                // start_date unchanged.
                return (_startTime == null ? _startDate : (DateTime)_startTime);
            }
            set
            {
                _startTime = value;
            }
        }

        public DateTime end_time
        {
            get
            {
                // Same fallback as start_time, using the end date.
                return (_endTime == null ? _endDate : (DateTime)_endTime);
            }
            set
            {
                _endTime = value;
            }
        }

        /// <summary>
        /// maximum of opponent list is 10 in stored procedure
        /// </summary>
        [DBNotExposed]
        public cList<OpponentItem> opponentList
        {
            get
            {
                // Builds a new list on each read and skips null slots, so gaps collapse: with
                // slots 0 and 2 filled and slot 1 null, the result has two items at positions 0
                // and 1. Adding to the returned list does not change the event; assign it back
                // through the setter.
                cList<OpponentItem> listToRet = new cList<OpponentItem>();
                foreach (OpponentItem opponentItem in this._opponents)
                {
                    if (opponentItem != null)
                    {
                        listToRet.Add(opponentItem);
                    }
                }

                return listToRet;

            }
            set
            {
                // A list longer than the array, e.g. 11 opponents, throws a BadFormat cBLException
                // before any slot is touched.
                if (value.Count > this._opponents.Length)
                {
                    throw new sellaRel.nBlExceptions.cBLException("Unsupported: too many opponents", nBlExceptions.ExceptionCode.BadFormat);
                }

                // Rewrites every slot: with 3 items, slots 0-2 receive them and slots 3-9 become
                // null, so a shorter list clears opponents stored earlier.
                for (int i = 0; !(i > (this._opponents.Length - 1)); i++)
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
        [WebApiNotExposed]
        public string Opponent_name1
        {
            // Opponent_name1 to Opponent_name10 and Opponent_id1 to Opponent_id10 map to slots 0
            // to 9 of the same array that opponentList uses.
            get { return GetOppName(0); }
            set { SetOppName(0, value); }
        }
        /// <summary>
        /// Returns an empty string rather than null for an empty slot; index must be 0-9 or the
        /// array access throws.
        /// </summary>
        private string GetOppName(int index)
        {
            if (_opponents[index] == null)
            {
                return "";
            }

            return _opponents[index].Name;
        }
        private void SetOppName(int index, string value)
        {
            // An empty or null name clears the whole slot, including any Id stored there; a
            // non-empty name creates the slot on demand and keeps its existing Id. The order of
            // assignments therefore matters: setting Opponent_id1 to 7 and then Opponent_name1 to
            // "" leaves slot 0 empty.
            if (String.IsNullOrEmpty(value))
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].Name = value;
            }
        }

        /// <summary>
        /// Returns null for an empty slot; otherwise it returns the item's Id, which is 0 when that
        /// item has no internal_id.
        /// </summary>
        private int? GetOppId(int index)
        {
            if (_opponents[index] == null)
            {
                return null;
            }

            return _opponents[index].Id;
        }
        private void SetOppId(int index, int? value)
        {
            // A null id clears the slot and its name as well; a value creates the slot if needed
            // and stores the id through OpponentItem.Id.
            if (!value.HasValue)
            {
                _opponents[index] = null;
            }
            else
            {
                if (_opponents[index] == null)
                {
                    _opponents[index] = new OpponentItem();
                }
                _opponents[index].Id = value.Value;
            }
        }

        [WebApiNotExposed]
        public int? Opponent_id1
        {
            get { return GetOppId(0); }
            set { SetOppId(0, value); }
        }





        [WebApiNotExposed]
        public string Opponent_name2
        {
            get { return GetOppName(1); }
            set { SetOppName(1, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id2
        {
            get { return GetOppId(1); }
            set { SetOppId(1, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name3
        {
            get { return GetOppName(2); }
            set { SetOppName(2, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id3
        {
            get { return GetOppId(2); }
            set { SetOppId(2, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name4
        {
            get { return GetOppName(3); }
            set { SetOppName(3, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id4
        {
            get { return GetOppId(3); }
            set { SetOppId(3, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id5
        {
            get { return GetOppId(4); }
            set { SetOppId(4, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name5
        {
            get { return GetOppName(4); }
            set { SetOppName(4, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name6
        {
            get { return GetOppName(5); }
            set { SetOppName(5, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id6
        {
            get { return GetOppId(5); }
            set { SetOppId(5, value); }
        }



        [WebApiNotExposed]
        public string Opponent_name7
        {
            get { return GetOppName(6); }
            set { SetOppName(6, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id7
        {
            get { return GetOppId(6); }
            set { SetOppId(6, value);  }
        }

        [WebApiNotExposed]
        public string Opponent_name8
        {
            get { return GetOppName(7); }
            set { SetOppName(7, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id8
        {
            get { return GetOppId(7); }
            set { SetOppId(7, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name9
        {
            get { return GetOppName(8); }
            set { SetOppName(8, value); }
        }

        [WebApiNotExposed]
        public int? Opponent_id9
        {
            get { return GetOppId(8); }
            set { SetOppId(8, value); }
        }

        [WebApiNotExposed]
        public string Opponent_name10
        {
            get { return GetOppName(9); }
            set { SetOppName(9, value); }

        }
        [WebApiNotExposed]
        public int? Opponent_id10
        {
            get { return GetOppId(9); }
            set { SetOppId(9, value);  }
        }

        /// <summary>
        /// Association the event applies to
        /// </summary>
        [WebApiNotExposed]
        public clEnum.cEnum.AssociationEnum association_id
        {
            get
            {
                // Fills the association lazily from the first category in group_list when none was
                // set, and caches it in the field, so later changes to group_list no longer affect
                // it.
                if (_associationId == clEnum.cEnum.AssociationEnum.NotSet && this.group_list.Count > 0)
                {
                    _associationId = this.group_list[0].association_id;
                }
                return _associationId;
            }
            set { _associationId = value; }
        }

        /// <summary>
        /// Category name used for filtering
        /// </summary>
        public string groupname
        {
            get
            {
                // A null or empty name is filled lazily from the first category and cached, in the
                // same way as association_id.
                if (String.IsNullOrEmpty(_groupname) && this.group_list.Count > 0)
                {
                    _groupname = this.group_list[0].group_name;
                }
                return _groupname;
            }
            set { _groupname = value; }
        }

        /// <summary>
        /// Stays null until assigned; association_id, groupname and EventItemCreate all read it.
        /// </summary>
        [WebApiNotExposed]
        public List<EventCategory> group_list
        {
            get { return _groupList; }
            set { _groupList = value; }
        }

        /// <summary>
        /// internal id
        /// </summary>
        [WebApiNotExposed]
        public int primary_key
        {
            get { return _primaryKey; }
            set { _primaryKey = value; }
        }

        public string assn_user_name
        {
            get { return _assnUserName; }
            set { _assnUserName = value; }
        }

        /// <summary>
        /// This flag and primary_key are the two fields that EventItemPublishedFieldsEnforcer
        /// checks as private.
        /// </summary>
        [WebApiNotExposed]
        public bool publish_group_to_user
        {
            get { return _publishGroupToUser; }
            set { _publishGroupToUser = value; }
        }

        [WebApiNotExposed]
        public bool allow_edit
        {
            get { return _allowEdit; }
            set { _allowEdit = value; }
        }

        [DALColumn("cancelled_ind")]
        public bool cancelled
        {
            get { return _cancelled; }
            set { _cancelled = value; }
        }


        /// <summary>
        /// The title also appears in the exception message when EventItemCreate gets no id back.
        /// </summary>
        [DALColumn("event_title")]
        [DALColumn("title")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public int schedule_id
        {
            get { return _scheduleId; }
            set { _scheduleId = value; }
        }

        public string homeAway
        {
            get { return _homeAway; }
            set { _homeAway = value; }
        }

        public string location
        {
            get { return _location; }
            set { _location = value; }
        }

        [WebApiNotExposed]
        public int building_room_id
        {
            get { return _buildingRoomId; }
            set { _buildingRoomId = value; }
        }

        public string signup_email
        {
            get { return _signupEmail; }
            set { _signupEmail = value; }
        }


        public string email_display_name
        {
            get { return _emailDisplayName; }
            set { _emailDisplayName = value; }
        }

        public string brief_description
        {
            get { return _briefDescription; }
            set { _briefDescription = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [WebApiNotExposed]
        public string image_icon
        {
            get { return _imageIcon; }
            set { _imageIcon = value; }
        }


        public int registration_id
        {
            get { return _registrationId; }
            set { _registrationId = value; }
        }

        public bool scrimmage
        {
            get { return _scrimmage; }
            set { _scrimmage = value; }
        }

        #region methods and static methods
        /// <summary>
        /// Retrieves events from database that are associated with a category
        /// specified in the user's calendar view.
        /// </summary>
        /// <param name="loggedInUserId">user id of the calendar owner.</param>
        /// <param name="presetId">id of calendar view to use</param>
        /// <param name="sDate">The start date.</param>
        /// <param name="eDate">The end date.</param>
        /// <returns></returns>
        public static List<EventItem> EventsGet(int schoolId, int loggedInUserId, int presetId,
            DateTime sDate, DateTime eDate, List<string> customFilter)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsGet", clEnum.cEnum.ActionType.ViewAction);

            // customCsv is null when customFilter is null or empty, and it is passed to the
            // provider as is.
            string customCsv = ConvertCustomFilterToCsv(schoolId, loggedInUserId, customFilter, presetId);
            // The two boolean arguments are fixed as true and false here, as they are in
            // EventsGetAll.
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).EventsGet(loggedInUserId, presetId, sDate, eDate, customCsv, true, false);
            // Wrapping the reader means FillList sees only the fields that
            // EventItemPublishedFieldsEnforcer allows for each row.
            IDataReader recordsetControl = new EventItemPublishedFieldsEnforcer(dataReader);
            cList<EventItem> eventList = cCBO.FillList<EventItem>(recordsetControl);
            // school_id is stamped after filling; EventItemCreate and EventItemDelete read
            // school_id.Value, so items loaded here can be saved or deleted afterwards.
            foreach (var eventItem in eventList)
            {
                eventItem.school_id = schoolId;
            }
            return eventList;
        }



        /// <summary>
        /// Public access to Events as list, similar to Student
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="sDate"></param>
        /// <param name="eDate"></param>
        /// <returns></returns>
        public static List<EventItem> EventsGetAll(int schoolId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsGet", clEnum.cEnum.ActionType.ViewAction);
            int presetId;

            // Only the first calendar view is used. A user with no views gets an empty list, and
            // neither the category query nor the event query runs.
            List<CalendarView> viewList = CalendarView.CalendarViewsGet(schoolId, loggedInUserId);
            if (viewList.Count == 0)
            {
                return new List<EventItem>();
            }
            else
            {
                presetId = Convert.ToInt32(viewList[0].view_id);
            }

            List<EventCategory> categoryList = EventCategory.EventCategoryGet
                (schoolId, loggedInUserId, presetId);

            // Every category of that first view is sent, e.g. category ids 5 and 9 give
            // "-1_-1,5,9".
            string categoryCsv = ConvertAllCategoriesToCsv(categoryList);

            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).EventsGet(loggedInUserId, presetId, sDate, eDate, categoryCsv, true, false);
            IDataReader recordsetControl = new EventItemPublishedFieldsEnforcer(dataReader);
            cList<EventItem> eventList = cCBO.FillList<EventItem>(recordsetControl);
            foreach (var eventItem in eventList)
            {
                eventItem.school_id = schoolId;
            }
            return eventList;

        }

        /// <summary>
        /// This is for page content plugin facebook feed
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="categoryIds"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<EventItem> EventsGetPageContentList(int schoolId, int loggedInUserId, List<string> categoryIds, DateTime startDate, DateTime endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventsGet", clEnum.cEnum.ActionType.ViewAction);
            // Categories are sent as XML built by ConvertCategoryListToFfpXml rather than as a
            // CSV, and the last argument is fixed at 0.
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).EventItemPageContentListForFacebook(loggedInUserId, nTools.StringUtility.ConvertCategoryListToFfpXml(categoryIds), startDate, endDate, 0);

            // The reader goes straight to FillList, without the EventItemPublishedFieldsEnforcer
            // wrapper used by the other two queries.
            cList<EventItem> eventList = cCBO.FillList<EventItem>(dataReader);
            foreach (var eventItem in eventList)
            {
                eventItem.school_id = schoolId;
            }
            return eventList;

        }
        private static string ConvertAllCategoriesToCsv(List<EventCategory> pCategories)
        {
            // The result starts with the fixed "-1_-1" entry; an empty category list yields just
            // that entry.
            StringBuilder builder = new StringBuilder();

            // include all categories
            builder.Append("-1_-1");
            foreach (var category in pCategories)
            {
                builder.Append(",");
                builder.Append(category.category_id);
            }
            var csvFilter = builder.ToString();
            return csvFilter;
        }
        private static string ConvertCustomFilterToCsv(int schoolId, int loggedInUserId, List<string> customFilter, int presetId)
        {
            // Returns null, not the fixed entry, when no custom filter is given.
            string customCsv = null;
            if (customFilter != null && customFilter.Count > 0)
            {
                // student categories (-1,-1) is always included!
                StringBuilder builder = new StringBuilder();

                builder.Append("-1_-1");

                int index;
                int labelId;
                int valueId;

                foreach (var category in customFilter)
                {
                    // Each entry must be two integers joined by an underscore. "12_4" parses as 12
                    // and 4 and is appended unchanged, while "abc", "x_4" or "12_" throw a
                    // BadFormat cBLException naming the entry. The parsed numbers serve only this
                    // check.
                    index = category.IndexOf("_");

                    // input validation
                    if (index < 0 ||
                        !int.TryParse(category.Substring(0, index), out labelId) ||
                        (index > category.Length) ||
                        !int.TryParse(category.Substring(index + 1), out valueId))
                    {
                        throw new sellaRel.nBlExceptions.cBLException(
                            "Category ID: " + category, nBlExceptions.ExceptionCode.BadFormat);
                    }

                    // Entries keep their input order, and a duplicate in customFilter is appended
                    // again.
                    builder.Append(",");
                    builder.Append(category);
                }

                // plus all categories specified as not filtered by the user 

                if (presetId > 0)
                {
                    // With a view id above 0, categories of that view that have allow_filter false
                    // are also appended unless customFilter already holds them. For example,
                    // filter ["12_4"] with a non-filterable category "30_1" gives
                    // "-1_-1,12_4,30_1".
                    List<EventCategory> categoryList = EventCategory.EventCategoryGet(schoolId, loggedInUserId, presetId);

                    foreach (var category in categoryList)
                    {
                        var categoryId = category.category_id;
                        if (!category.allow_filter && !customFilter.Contains(categoryId))
                        {
                            builder.Append(",");
                            builder.Append(categoryId);
                        }
                    }
                }

                customCsv = builder.ToString();
            }
            return customCsv;
        }

        #region event_manager crud

        private int EventItemCreate(int loggedInUserId)
        {
            // The group XML is built from group_list, so the categories must be assigned before
            // creating.
            string groupXML = EventCategory.GenerateGroupsXml(group_list);

            // The current internal_id is passed to EventSave and overwritten with its result. A
            // null result throws cBLDataAccessException; otherwise the new id is returned to
            // CreateObject.
            internal_id = DbProviderFactory.GetDbProvider(school_id.Value).EventSave(
                loggedInUserId, internal_id, groupXML, start_date, end_date, location, building_room_id, title, description);


            if (!internal_id.HasValue)
            {
                throw new sellaRel.nBlExceptions.cBLDataAccessException("Unable to create new Event: " + title);
            }
            else
            {
                return internal_id.Value;
            }

        }

        public static void EventBulkSave(int schoolId, int loggedInUserId, string eventXml, int vitxId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "EventBulkSave", clEnum.cEnum.ActionType.UpdateAction);

            // eventXml and vitxId go straight to the provider, with no parsing or validation in
            // this method.
            DbProviderFactory.GetDbProvider(schoolId).EventBulkSave(loggedInUserId, eventXml, vitxId);
        }




        private int EventItemDelete(int loggedInUserId)
        {
            // Without internal_id this throws ArgumentNullException before any database call; with
            // it, the call delegates to the static overload and then returns 0.
            if (internal_id.HasValue)
            {
                EventItemDelete(school_id.Value, loggedInUserId, Convert.ToInt32(internal_id.Value));
            }
            else
            {
                throw new ArgumentNullException("Event internal id is missing");
            }
            return 0;
        }

        public static void EventItemDelete(int schoolId, int loggedInUserId, int internalId)
        {
            // The action is logged before the id check, so rejected ids still appear in the log.
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "EventItemDelete", clEnum.cEnum.ActionType.UpdateAction);

            // Ids of 0 or less throw ArgumentException before the provider is reached.
            if (internalId <= 0)
            {
                throw new ArgumentException("Event internal id is invalid: " + internalId);
            }

            // The flags go to EventDelete as integers: deleteLogically is 1 and isFamilyUser is 0.
            // The last argument is fixed at Int32.MinValue.
            int deleteLogically = 1;
            int isFamilyUser = 0;
            DbProviderFactory.GetDbProvider(schoolId).EventDelete(loggedInUserId, internalId, isFamilyUser, deleteLogically, Int32.MinValue);
        }

        public static void EventBulkDelete(int schoolId, int loggedInUserId, string idListToDeleteInXml)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "EventBulkDelete", clEnum.cEnum.ActionType.UpdateAction);

            // The XML id list is passed unchanged; unlike the single delete, no id check is done
            // here.
            DbProviderFactory.GetDbProvider(schoolId).EventBulkDelete(loggedInUserId, idListToDeleteInXml);
        }

        #endregion

        #region event_bulkupdate
        public static ElementMap GetCmEventBulkSaveMap()
        {
            // Describes an event element with its attributes, followed by a group_list of category
            // elements. Entries given two names pair them, as date_start with start_date or
            // category_id with internal_id, and primary_ind also gets a third argument, "0".
            ElementMap rootObjectMap = new ElementMap("event");

            // bulk-update attributes
            rootObjectMap.AttributeColl.Add(new AttributeMap("event_id"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("date_start", "start_date"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("date_end", "end_date"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("title"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("description"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("brief_description"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("signup_email"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("location"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("email_display_name"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("building_room_id"));
            rootObjectMap.AttributeColl.Add(new AttributeMap("external_id", "vendor_external_id"));

            // groups
            rootObjectMap.ListColl.Add(new ListMap(null, "group_list", new ElementMap("category")));
            rootObjectMap.ListColl.AttributeColl("category").Add(new AttributeMap("primary_ind", "primary", "0"));
            rootObjectMap.ListColl.AttributeColl("category").Add(new AttributeMap("category_id", "internal_id"));
            rootObjectMap.ListColl.AttributeColl("category").Add(new AttributeMap("context_label_id"));
            rootObjectMap.ListColl.AttributeColl("category").Add(new AttributeMap("context_value"));
            rootObjectMap.ListColl.AttributeColl("category").Add(new AttributeMap("group_name", "group_name"));

            return rootObjectMap;
        }
        #endregion

        #endregion

        #region persistence overrides
        /// <summary>
        /// Each override hands the BaseObj persistence call to the matching EventItem method,
        /// passing the same user id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return EventItemCreate(loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return EventItemUpdate(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return EventItemDelete(loggedInUserId);
        }

        #endregion

        #region EventItemPublishedFieldsEnforcer
        /// <summary>
        /// Wraps an IDataReader so that single columns can be hidden per row, while every record
        /// passes because isRecordAllowed returns true.
        /// </summary>
        public class EventItemPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public EventItemPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader)
            {
            }

            protected override bool IsFieldAllowed(string name)
            {
                // While the underlying reader is not open, every field name is allowed.
                if (!_drIsReallyOpen)
                {
                    return true;
                }

                // A true result from CheckFieldIsPrivate for primary_key or publish_group_to_user
                // hides that field.
                if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
                {
                    return false;
                }

                if (name.CaseInsensitiveMatch("registration_id"))
                {
                    // registration_id is hidden only when the row holds a value above 0 and
                    // IsDateInDateRange finds the current time outside reg_publish_date to
                    // reg_expire_date. For example, registration_id 42 outside that window is
                    // withheld, while a null or 0 value stays visible.
                    if (!cNull.IsNull(_dr["registration_id"])  && !_dr.IsDBNull(fieldIdx("registration_id")) && Convert.ToInt32(_dr["registration_id"]) > 0)
                    {
                        //registration id present
                        if (!IsDateInDateRange(DateTime.Now, "reg_publish_date", "reg_expire_date"))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }



            protected override bool isRecordAllowed()
            {
                return true;
            }

        }
        #endregion
    }

    /// <summary>
    /// Holds one opponent of an event: its name, its win/loss text and its scores, all as strings.
    /// Id maps to BaseObj.internal_id and reads 0, equal to NO_OPPONENT_ID, when no id is stored.
    /// </summary>
    public class OpponentItem : BaseObj
    {
        public const Int32 NO_OPPONENT_ID = 0;

        #region methods and static methods
        #endregion
        #region persistence overrides
        #endregion

        string _name;
        string _winloss;
        string _score;
        string _scoreVersus;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Id
        {
            get
            {
                return internal_id ?? 0;
            }
            set
            {
                internal_id = value;
            }
        }

        public string WinLoss
        {
            get
            {
                return _winloss;
            }
            set
            {
                _winloss = value;
            }
        }

        public string Score
        {
            get
            {
                return _score;
            }
            set
            {
                _score = value;
            }
        }

        public string ScoreVersus
        {
            get { return _scoreVersus; }
            set { _scoreVersus = value; }
        }
    }

}
