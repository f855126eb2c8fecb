/*
 * Builds a user's calendar views, with their filters and items, from several data-provider
 * queries, and saves calendar and filter selections back as XML. CalendarViewListGet is the main
 * path. It loads the calendar presets and the saved filter settings, then works through one
 * calendar owner at a time. For each calendar it runs the branch for its preset type, using
 * createFilter and createItem or inline item builders. Each owner's group filters, school items,
 * schedule items and athletics rows are fetched once and shared by that owner's calendars.
 * UpdateObject and BulkSaveCalendarSettings go the other way, turning Filters or Calendars into
 * XML for the settings save calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Crocodoc;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nPagination;
using quateBex.nBusObjInterfaces.nProfile;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using clEnum.nAttendance;
using clEnum.nCommon;
using clEnum.nCommunication;
using clEnum;
using sellaRel.nSchoolServices;
using sellaRel.nAcademics;
using sellaRel.nForms;
using sellaRel.nHealth;
using sellaRel.nConduct;
using sellaRel.nPagination;
using sellaRel.nScoringService;
using sellaRel.nAbsenceTardy;
using sellaRel.nCrm;
using sellaRel.nAthletics;
using sellaRel.nDataExchange;
using sellaRel.nDataExchange.nExternal;
using clEnum.nAcademics;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using sellaRel.nAdvisory;
using sellaRel.nNutrition;
using sellaRel.nProfile;


namespace sellaRel.nCalendar {
 /// <summary>
 /// A calendar preset row as the data layer fills it. Filters and Calendars are built in memory,
 /// and the KnownType attributes let the data-contract serializer handle the listed athletics and
 /// assignment types in its graph.
 /// </summary>
 [KnownType(typeof(sellaRel.nAthletics.AthleticSchedule))]
 [KnownType(typeof(sellaRel.nAcademics.AssignmentCenter))]
 public class CalendarView: BaseObj, quateBex.nBusObjInterfaces.nCalendar.ICalendarView {

  #region Private Class Variables

  private int _presetId;
  private string _zoneDesc;
  private string _zoneId;
  private int _categoryId;
  private string _categoryDesc;
  private int _presetTypeId;
  private string _presetTypeDesc;
  private int _itemTypeId;
  private int _userId;
  private string _calendar;
  private string _backgroundColor;
  private string _textColor;
  private int _sortOrder;
  private bool _selectedInd;
  private bool _incPractice;
  /// <summary>
  /// Marks that the calendar's items were loaded in this call, so a preset branch does not fetch
  /// them twice; CalendarViewListGet ends by setting it to match _selectedInd.
  /// </summary>
  private bool _fetchedInd;
  private string _calId;
  private string _childName;
  private string _userPhoto;
  private int? _personaId;
  private int? _viewMode;
  /// <summary>
  /// Chosen by the caller; when true, UpdateObject serializes _filters into _filtersXml, otherwise
  /// it sends a null XML.
  /// </summary>
  private bool? _saveFilterSettings;
  /// <summary>
  /// Passed unchanged to the bulk settings save alongside the calendars XML.
  /// </summary>
  private int _settingsType;
  /// <summary>
  /// Filled only by UpdateObject from the current filters; it has no DALColumn, so the data layer
  /// does not fill it from a reader.
  /// </summary>
  private string _filtersXml;
  /// <summary>
  /// Built by CalendarViewListGet and replaced on every call; filter ids are CalId followed by the
  /// row's own filter id, so they are unique per calendar.
  /// </summary>
  private List<CalendarViewFilter> _filters;
  /// <summary>
  /// Input for BulkSaveCalendarSettings: each entry contributes one cal element with its active,
  /// exposed filters.
  /// </summary>
  private List<CalendarView> _calendars;

  #endregion

  #region Public Properties

  ///<summary>
  ///Database column: tinyint
  ///</summary>

  [DALColumn("preset_id")]
  [DataMember]
  public int PresetId {
   get {return _presetId;}
   set {_presetId = value;}
  }

  ///<summary>
  ///Database column: varchar(30)
  ///</summary>

  [DALColumn("zone_desc")]
  [DataMember]
  public string ZoneDesc {
   get {return _zoneDesc;}
   set {_zoneDesc = value;}
  }

  ///<summary>
  ///Database column: varchar(100)
  ///</summary>

  [DataMember]
  [DALColumn("zone_id")]  public string ZoneId {
   get {return _zoneId;}
   set {_zoneId = value;}
  }

  ///<summary>
  ///Database column: tinyint
  ///</summary>

  [DataMember]
  [DALColumn("category_id")]  public int CategoryId {
   get {return _categoryId;}
   set {_categoryId = value;}
  }

  ///<summary>
  ///Database column: varchar(30)
  ///</summary>

  [DALColumn("category_desc")]
  [DataMember]
  public string CategoryDesc {
   get {return _categoryDesc;}
   set {_categoryDesc = value;}
  }

  ///<summary>
  ///Database column: tinyint
  ///</summary>

  [DataMember]
  [DALColumn("preset_type_id")]  public int PresetTypeId {
   get {return _presetTypeId;}
   set {_presetTypeId = value;}
  }

  ///<summary>
  ///Database column: varchar(30)
  ///</summary>

  [DALColumn("preset_type_desc")]
  [DataMember]
  public string PresetTypeDesc {
   get {return _presetTypeDesc;}
   set {_presetTypeDesc = value;}
  }

  ///<summary>
  ///Database column: tinyint
  ///</summary>

  [DataMember]
  [DALColumn("item_type_id")]  public int ItemTypeId {
   get {return _itemTypeId;}
   set {_itemTypeId = value;}
  }

  ///<summary>
  ///Database column: int
  ///</summary>

  [DALColumn("user_id")]
  [DataMember]
  public int UserId {
   get {return _userId;}
   set {_userId = value;}
  }

  ///<summary>
  ///Database column: varchar(500)
  ///</summary>

  [DataMember]
  [DALColumn("calendar")]  public string Calendar {
   get {return _calendar;}
   set {_calendar = value;}
  }

  ///<summary>
  ///Database column: varchar(10)
  ///</summary>

  [DataMember]
  [DALColumn("background_color")]  public string BackgroundColor {
   get {return _backgroundColor;}
   set {_backgroundColor = value;}
  }

  ///<summary>
  ///Database column: varchar(10)
  ///</summary>

  [DataMember]
  [DALColumn("text_color")]  public string TextColor {
   get {return _textColor;}
   set {_textColor = value;}
  }

  ///<summary>
  ///Database column: smallint
  ///</summary>

  [DataMember]
  [DALColumn("sort_order")]  public int SortOrder {
   get {return _sortOrder;}
   set {_sortOrder = value;}
  }

  ///<summary>
  ///Database column: bit
  ///</summary>

  [DALColumn("selected_ind")]
  [DataMember]
  public bool SelectedInd {
   get {return _selectedInd;}
   set {_selectedInd = value;}
  }

  ///<summary>
  ///Database column: bit
  ///</summary>

  [DataMember]
  [DALColumn("inc_practice")]  public bool IncPractice {
   get {return _incPractice;}
   set {_incPractice = value;}
  }

  ///<summary>
  ///Database column: bit
  ///</summary>

  [DataMember]
  [DALColumn("fetched_ind")]  public bool FetchedInd {
   // Read and written by CalendarViewListGet to gate item loading; the value read from the
   // database is overwritten at the end of that method.
   get {return _fetchedInd;}
   set {_fetchedInd = value;}
  }

  ///<summary>
  ///Database column: varchar(35)
  ///</summary>

  [DALColumn("cal_id")]
  [DataMember]
  public string CalId {
   get {return _calId;}
   set {_calId = value;}
  }

  [DALColumn("child_name")]
  [DataMember]
  public string ChildName {
   get {return _childName;}
   set {_childName = value;}
  }

  [DALColumn("user_photo")]
  [DataMember]
  public string UserPhoto {
   get {return _userPhoto;}
   set {_userPhoto = value;}
  }

  [DALColumn("persona_id")]
  [DataMember]
  public int? PersonaId {
   get {return _personaId;}
   set {_personaId = value;}
  }

  ///<summary>
  ///Database column: int
  ///</summary>

  [DataMember]
  [DALColumn("view_mode")]  public int? ViewMode {
   get {return _viewMode;}
   set {_viewMode = value;}
  }

  ///<summary>
  ///Database column: bit
  ///</summary>

  [DataMember]
  public bool? SaveFilterSettings {
    // Nullable, and only an explicit true makes UpdateObject save the filters; null and false both
    // clear FiltersXml.
    get {return _saveFilterSettings;}
    set {_saveFilterSettings = value;}
  }

  [DataMember]
  public int SettingsType {
    get {return _settingsType;}
    set {_settingsType = value;}
  }

  [DataMember]
  public string FiltersXml {
    get {return _filtersXml;}
    set {_filtersXml = value;}
  }

  [DataMember]
  public List<CalendarViewFilter> Filters {
    get {return _filters;}
    set {_filters = value;}
  }

  [DataMember]
  public List<CalendarView> Calendars {
    get {return _calendars;}
    set {_calendars = value;}
  }

  #endregion

  /// <summary>
  /// Returns the viewer's calendars with filters and items for the date range. For each distinct
  /// calendar owner, the per-source caches and loaded flags are reset, then every calendar of that
  /// owner runs the branches matching its PresetTypeId: 7/8 group, 1 school, 4 assignments, 5
  /// schedule, 6 and 9 athletics. Items are loaded only for calendars whose SelectedInd is set and
  /// FetchedInd is clear, except group and school items, which are attached whenever filters exist.
  /// When forICal is true, deselected filters are dropped.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "presetTypeIdsUsingAthleticsItems")]
  public static List<CalendarView> CalendarViewListGet(int schoolId, int loggedInUserId, DateTime startDate, DateTime endDate, bool iCalInd, int? zoneNumber, int? calendarUserId, int? presetId, bool forICal)
  {
   IDataReader reader;
   cList<CalendarViewData> groupItemList = null;
   cList<CalendarViewData> groupFilterList = null;
   cList<CalendarViewData> schoolItemList = null;
   cList<CalendarViewData> scheduleItemList = null;
   cList<AthleticSchedule> athleticList = null;
   cList<CalendarViewData> athleticsFilterList = null;
   bool groupItemsLoaded = false;
   bool athleticsFiltersLoaded = false;
   bool groupFiltersLoaded = false;
   bool schoolItemsLoaded = false;
   bool scheduleItemsLoaded = false;
   bool athleticsLoaded = false;
   bool selectedOnly = forICal;
   // Preset type and association id tables that decide which data rows belong to which calendar; a
   // row joins a calendar only if its AssociationId is in the list for that calendar's preset
   // type.
   var groupPresetTypeIds = new List<int> {7, 8};
   var schoolPresetTypeIds = new List<int> {1};
   var presetTypeIdsUsingAthleticsItems = new List<int> {6, 9};
   var presetType8AssociationIds = new List<int> {3, 4, 7, 8, 10};
   var presetType7AssociationIds = new List<int> {1, 9};
   var schoolItemAssociationIds = new List<int> {0, 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 12};
   var assignmentAssociationIds = new List<int> {1};
   var scheduleAssociationIds = new List<int> {-1, 0, 1, 3, 4, 7, 8, 9, 10, 12};
   var athleticGroupAssociationIds = new List<int> {2};
   var athleticTeamAssociationIds = new List<int> {2};

   // Each call obtains its provider from the factory, and each reader is consumed by FillList
   // before the next query reuses the variable.
   reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewListGet(loggedInUserId, startDate, endDate, zoneNumber, calendarUserId, presetId);
   var calendarList = cCBO.FillList<CalendarView>(reader);

   // The saved settings are matched in createFilter; any match turns that filter's SelectedInd
   // off.
   reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewSettingsGet(loggedInUserId);
   var savedSettings = cCBO.FillList<CalendarViewFilter>(reader);


   // Collects the distinct owners so each owner's shared data is queried once, not once per
   // calendar.
   var calendarUserIds = new List<int>();
   foreach (CalendarView calendar in calendarList)
   {
    // List.Find returns 0 when nothing matches, so an owner id is added only when it is not
    // already in the list.
    if (calendarUserIds.Find(x => x == calendar.UserId) == 0)
    {
     calendarUserIds.Add(calendar.UserId);
    }
   }


   foreach(int calendarUserIdLoop in calendarUserIds)
   { 
    // Resets the per-owner caches, since the group, school, schedule and athletics queries are all
    // keyed by the owner's user id.
    groupItemsLoaded = false;
    groupFiltersLoaded = false;
    schoolItemsLoaded = false;
    scheduleItemsLoaded = false;
    athleticsLoaded = false;
    athleticsFiltersLoaded = false;
    groupItemList = null;
    schoolItemList = null;
    scheduleItemList = null;
    athleticList = null;


    foreach (CalendarView calendar in calendarList)
    {
     if (calendar.UserId == calendarUserIdLoop)
     {
      // Filters are rebuilt from scratch on every call, so nothing survives from the database row.
      calendar.Filters = new List<CalendarViewFilter>();

      if (groupPresetTypeIds.Contains(calendar.PresetTypeId))
      {
       // The group filter list is shared by preset types 4, 6, 7 and 8 for this owner and is
       // loaded by whichever branch reaches it first.
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        // && binds tighter than ||: the row qualifies either for a type-7 calendar with
        // association 1 or 9, or for a type-8 calendar with association 3, 4, 7, 8 or 10.
        if (presetType7AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 7 || presetType8AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 8)
        {
         // Called for its side effect: createFilter adds the new filter to calendar.Filters unless
         // iCal mode drops it.
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }
     
       // Item rows are fetched only when at least one filter survived, which avoids an empty
       // query.
       if(calendar.Filters.Count>0)
       {
        if (groupItemsLoaded == false)
        {
         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupItemListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
         groupItemList = cCBO.FillList<CalendarViewData>(reader);
         groupItemsLoaded = true;
        }
        foreach (CalendarViewData row in groupItemList)
        {
         if (presetType7AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 7 || presetType8AssociationIds.Contains(row.AssociationId) && calendar.PresetTypeId == 8)
         {
          // createFilter returns the filter already created above, matched by id, or null when
          // iCal mode excludes it, so items go only to filters that are kept.
          var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
          if(theFilter != null)
          {
           // Rows with no ItemId describe a filter with no event in the range, so they add no
           // item.
           if(row.ItemId!=null)
           {
            var theItem = createItem(row, calendar);
            theFilter.Items.Add(theItem);
           }
          }
         }
        }
       }

      }

      if (schoolPresetTypeIds.Contains(calendar.PresetTypeId))
      {
       if (schoolItemsLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataSchoolItemListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        schoolItemList = cCBO.FillList<CalendarViewData>(reader);
        schoolItemsLoaded = true;
       }
       foreach(CalendarViewData row in schoolItemList)
       { 
        // School rows are also matched on PresetId, so several school calendars of one owner each
        // get only their own rows.
        if (schoolItemAssociationIds.Contains(row.AssociationId) && calendar.PresetId == row.PresetId)
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
          if(theFilter != null)
          {
           if(row.ItemId!=null)
           {
            var theItem = createItem(row, calendar);
            theFilter.Items.Add(theItem);
           }
          }
        }
       }
      }

      // Assignment calendars: filters come from group rows with association 1 (section).
      // Assignments are fetched only once per selected, unfetched calendar.
      if (calendar.PresetTypeId == 4)
      {
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        if (assignmentAssociationIds.Contains(row.AssociationId))
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }


       if (calendar.SelectedInd && !calendar.FetchedInd)
       {
        if(calendar.Filters.Count>0)
        {
         // Casting PersonaId requires it to have a value; the final argument 1 is passed unchanged
         // to the assignment query.
         reader = ((IDbDataProviderForAssignmentCenter)DbProviderFactory.GetDbProvider(schoolId)).AssignmentCenterGet(loggedInUserId,calendar.UserId,(int)calendar.PersonaId,startDate,endDate,1);
         var assignmentList = cCBO.FillList<AssignmentCenter>(reader);
         foreach(CalendarViewFilter filter in calendar.Filters)
         {

          foreach (AssignmentCenter currentAssignment in assignmentList)
          {
           // Rebuilds the id createFilter gave the section's filter. For example, CalId "c5",
           // UserId 42 and SectionId 77 give "c5[42|1|77]", which matches only if the row's
           // FilterId was "[42|1|77]".
           var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + "1" + "|" + currentAssignment.SectionId + ']';
           if (filter.FilterId == filterIdPieces)
           {
            var assignmentItem = new CalendarViewItem();
            assignmentItem.ItemTitle = currentAssignment.ShortDescription;
            assignmentItem.ItemDateAssigned = currentAssignment.DateAssigned;
            assignmentItem.ItemDateDue = Convert.ToDateTime(currentAssignment.DateDue);
            assignmentItem.HasGrade = Convert.ToBoolean(currentAssignment.HasGrade);
            assignmentItem.AssignmentIndexId = currentAssignment.AssignmentIndexId;
            assignmentItem.AssessmentLockedInd = (int?)currentAssignment.AssessmentLocked;

            // Due puts the item on its due date only; Assigned spans it from the assigned date to
            // the due date, e.g. assigned 3rd, due 7th gives 3rd to 7th; any other mode, including
            // null, places it on the assigned date.
            switch (calendar.ViewMode)
             {
              case (int)cCenterEnum.AssessmentCenterViewMode.Due:
               assignmentItem.ItemDateStart = currentAssignment.DateDue.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateDue.Date;
               break;
              case (int)cCenterEnum.AssessmentCenterViewMode.Assigned:
               assignmentItem.ItemDateStart = currentAssignment.DateAssigned.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateDue.Date;
               break;
              default:
               assignmentItem.ItemDateStart = currentAssignment.DateAssigned.Date;
               assignmentItem.ItemDateEnd = currentAssignment.DateAssigned.Date;
               break;
             }

            assignmentItem.AllDay = true;
            assignmentItem.ItemType = currentAssignment.AssignmentType;
            assignmentItem.ItemSection = currentAssignment.GroupName;
            assignmentItem.ItemDesc = currentAssignment.LongDescription;
            // Only faculty see a graded count for gradebook assignments, shown for example as "5
            // of 20".
            if (currentAssignment.IncGradeBook == 1 && calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty)
            {
             assignmentItem.ItemCounter = currentAssignment.GradedCount + " of " + currentAssignment.EnrollCount;
            }
            assignmentItem.ItemStatus = (int?)currentAssignment.AssignmentStatus;
            assignmentItem.AssociationId = (int)cCenterEnum.AssociationType.Section;
            assignmentItem.FilterId = filter.FilterId;
            assignmentItem.ItemId = currentAssignment.AssignmentId;
            assignmentItem.AssessmentInd = (currentAssignment.AssessmentInd == 1) ? true : false;
            assignmentItem.DiscussionInd = (currentAssignment.DiscussionInd == 1) ? true : false;
            assignmentItem.DropBoxInd = (currentAssignment.DropBoxInd == 1) ? true : false;
           
            // Assessment links: the owning faculty member gets the section detail view; others get
            // the detail view only when the grade is published or outside the gradebook, there is
            // a grade or report, the status is 1, 3 or 4, and the assessment is not locked.
            if ((bool)assignmentItem.AssessmentInd && assignmentItem.AssessmentInd != null)
            {
             if (currentAssignment.AssessmentId > 0 && currentAssignment.AssessmentId != null)
             {
              if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
              {
               assignmentItem.DetailLink = "#assessmentsectiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
              }
              else
              {
               if ((currentAssignment.PublishGrade == 1 || currentAssignment.IncGradeBook != 1) && (currentAssignment.HasGrade == 1 || currentAssignment.ShowReport == 1) && (currentAssignment.AssignmentStatus == 1 || currentAssignment.AssignmentStatus == 3 || currentAssignment.AssignmentStatus == 4) && (currentAssignment.AssessmentLocked != 1))
               {
                assignmentItem.DetailLink = "#assessmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0/" + calendar.UserId + "/0";
               }
              }

             }
            }
            else if ((bool)assignmentItem.DiscussionInd && assignmentItem.DiscussionInd != null)
            {
             if (assignmentItem.ItemId > 0 && assignmentItem.ItemId != null && currentAssignment.AssignmentIndexId > 0)
             {
              // Discussion links differ by persona: owning faculty get the section view, educators
              // the discussion view, students the assignment view; other personas get no link.
              if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
              {
               assignmentItem.DetailLink = "#discussionsectiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
              }
              else
              {
               if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Educator)
               {
                assignmentItem.DetailLink = "#discussiondetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId;
               }
               else
               {
                if (calendar.PersonaId == (int)cCenterEnum.PersonaType.Student)
                {
                 assignmentItem.DetailLink = "#assignmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
                }
               }
              }
             }
            }
            else
            {
             // By De Morgan, a plain assignment gets a link when it has a description, a link, a
             // download or a drop box, or is a gradebook item that the owning faculty member views
             // or that is published to non-owners.
             if (!(  !(currentAssignment.LongDescription != "" && currentAssignment.LongDescription != null)
               &&  (currentAssignment.HasLink != 1 && currentAssignment.HasDownload != 1 && currentAssignment.DropBoxInd != 1)
               && !(currentAssignment.IncGradeBook == 1 && calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd)
               &&  (currentAssignment.IncGradeBook != 1 || currentAssignment.PublishGrade != 1 || (calendar.PersonaId == (int)cCenterEnum.PersonaType.Faculty && (bool)filter.IsOwnerInd))
               ))
                assignmentItem.DetailLink = "#assignmentdetail/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/0";
            }


            assignmentItem.CanEditInd = filter.CanEditInd;

            // Edit links come only from the filter's CanEditInd; an assignment that is neither an
            // assessment nor a discussion gets no edit link.
            if (assignmentItem.CanEditInd == true)
             {
              // Edit link
              if (currentAssignment.AssessmentInd == 1)
               {
                assignmentItem.EditLink = "#assessmentedit/" + currentAssignment.AssignmentId + "/" + currentAssignment.AssignmentIndexId + "/" + currentAssignment.AssessmentLocked;
               }
              else if (currentAssignment.DiscussionInd == 1)
               {
                assignmentItem.EditLink = "#discussionedit/" + assignmentItem.ItemId + "/" + currentAssignment.AssignmentIndexId + "/" + currentAssignment.AssessmentLocked;
               }
             }

            filter.Items.Add(assignmentItem);
           }
          }
         }
        }
        // Set even when no filters existed, so a later calendar of the same preset in this pass
        // will not refetch.
        calendar.FetchedInd = true;
       }
      }

      // Schedule calendars get one synthetic filter whose id is the CalId itself and whose
      // association values are -1, so there are no saved-setting matches and no per-section
      // grouping.
      if (calendar.PresetTypeId == 5)
      {
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {
        var theFilter = new CalendarViewFilter();
        theFilter.Items = new List<CalendarViewItem>();
        theFilter.PresetId = calendar.PresetId;
        theFilter.AssociationPk = -1;
        theFilter.AssociationId = -1;
        theFilter.CalenderUserId = calendar.UserId;
        theFilter.ViewerUserId = loggedInUserId;
        theFilter.CalId = calendar.CalId;
        theFilter.FilterId = calendar.CalId;
        theFilter.FilterDesc = "x";
        theFilter.FilterDateStart = startDate;
        theFilter.FilterDateEnd = endDate;
        theFilter.ExposedInd = false;
        theFilter.SelectedInd = true;
        theFilter.ActiveInd = true;
        theFilter.IsOwnerInd = false;
        theFilter.CanEditInd = false;

        // The query takes the viewer's persona and the owner's persona: on one's own calendar both
        // come from PersonaId, otherwise the viewer counts as Educator and the owner as Student.
        if (scheduleItemsLoaded==false)
        {
         int myPersonaId;
         if(calendar.UserId ==loggedInUserId)
         {
          myPersonaId = (int)calendar.PersonaId;
         } 
         else
         {
          myPersonaId = (int)cCenterEnum.PersonaType.Educator;
         }

         int theirPersonaId;
         if(calendar.UserId ==loggedInUserId)
         {
          theirPersonaId = (int)calendar.PersonaId;
         } 
         else {
          theirPersonaId = (int)cCenterEnum.PersonaType.Student;
         };

         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataScheduleItemListGet(loggedInUserId, calendar.UserId, startDate, endDate,myPersonaId,theirPersonaId);
         scheduleItemList = cCBO.FillList<CalendarViewData>(reader);
         scheduleItemsLoaded = true;
        }
        // Synthetic item ids: ordinary rows count up from 1 and attendance-category rows count
        // down from -1, so the two kinds never share an id within this filter.
        int tieBreakerIteration = 0;
        int associationIdIncrement = 0;
        foreach(CalendarViewData schedule in scheduleItemList)
        {
         if (scheduleAssociationIds.Contains(schedule.AssociationId))
         {
          var scheduleItem = new CalendarViewItem();
          if (schedule.AssociationId != (int)cCenterEnum.AssociationType.AttendanceCategoryItem)
          {
            tieBreakerIteration++;
            scheduleItem.ItemId = tieBreakerIteration;
            // Sections with a drop box and advisories link to their bulletin board pages, keyed by
            // the row's lead key.
            if (schedule.DropBoxInd == true && schedule.AssociationId == (int)cCenterEnum.AssociationType.Section)
            {
             scheduleItem.DetailLink = "#academicclass/" + schedule.FilterLeadPk + "/0/bulletinboard";
            }
            if (schedule.AssociationId == (int)cCenterEnum.AssociationType.Advisory)
            {
             scheduleItem.DetailLink = "#advisorypage/" + schedule.FilterLeadPk + "/bulletinboard";
            }
          }
          else
          {
            associationIdIncrement--;
            scheduleItem.ItemId = associationIdIncrement;
          }
          scheduleItem.ItemTitle = schedule.ItemTitle;
          scheduleItem.ItemDateStart = schedule.ItemDateStart;
          scheduleItem.ItemDateEnd = schedule.ItemDateEnd;
          // A start of exactly 00:00:00 makes the item all-day whatever the row says; otherwise
          // the row's AllDay is used, defaulting to false.
          if (scheduleItem.ItemDateStart.Hour == 0 && scheduleItem.ItemDateStart.Minute  == 0 && scheduleItem.ItemDateStart.Second  == 0)
          {
           scheduleItem.AllDay = true;
          }
          else {
           scheduleItem.AllDay = schedule.AllDay.HasValue ? schedule.AllDay : false;
          };

          scheduleItem.AssociationId = schedule.AssociationId;
          scheduleItem.AttendanceDesc = schedule.AttendanceDesc;
          scheduleItem.AttendanceInd = schedule.AttendanceInd;
          scheduleItem.TieBreaker = schedule.TieBreaker;
          scheduleItem.SectionId = schedule.FilterLeadPk;

          scheduleItem.FilterId = calendar.CalId;
          // Skips a row whose title and start match an item already added, so duplicate schedule
          // rows appear once.
          if(!theFilter.Items.Any(i => i.ItemTitle == schedule.ItemTitle && i.ItemDateStart == schedule.ItemDateStart))
          {
            theFilter.Items.Add(scheduleItem);
          }
          
         }
        }
         
        // Added directly, not through createFilter, so saved settings and iCal filtering do not
        // apply to this filter.
        calendar.Filters.Add(theFilter);
        calendar.FetchedInd = true;
       }
      }

     
      // Team calendars: filters come from group rows with association 2, and the athletics
      // schedule is loaded once per owner and shared with preset type 9.
      if (calendar.PresetTypeId == 6)
      {
       if (groupFiltersLoaded == false)
       {
        reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataGroupFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
        groupFilterList = cCBO.FillList<CalendarViewData>(reader);
        groupFiltersLoaded = true;
       }
       foreach (CalendarViewData row in groupFilterList)
       {
        if (athleticGroupAssociationIds.Contains(row.AssociationId))
        {
         var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
        }
       }
     
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {

        if(calendar.Filters.Count>0)
        {
         if(athleticsLoaded == false)
         {
          reader = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticCalendarGet(startDate,0,calendar.UserId,null,endDate);
          athleticList = cCBO.FillList<AthleticSchedule>(reader);
          athleticsLoaded = true;
         }
         foreach(CalendarViewFilter filter in calendar.Filters)
         {
          foreach (AthleticSchedule currentAthletic in athleticList)
          {
           
           // Same id scheme as the assignment branch, but with the SectionPlan association value
           // in the middle segment.
           var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + (int)cCenterEnum.AssociationType.SectionPlan + "|" + currentAthletic.SectionId + ']';
           if (filter.FilterId == filterIdPieces)
           {
            var athleticItem = new CalendarViewItem();

            // Only iCal output marks rescheduled or canceled events in the title. For example,
            // team "Varsity", type "Game", HomeAway "Home" and opponent "Tigers" give "Varsity -
            // Game (Home) VS Tigers"; the iCal version of a canceled event starts with "CANCELED:
            // ".
            if(iCalInd) 
             {
              if(currentAthletic.RescheduledInd)
               {
                athleticItem.ItemTitle = "RESCHEDULED: " + currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
              else if(currentAthletic.CancelledInd)
               {
                athleticItem.ItemTitle = "CANCELED: " + currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
              else 
               {
                athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
               }
             }
            else
             {
              athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText + (string.IsNullOrEmpty(currentAthletic.HomeAway) ? "" : " (" + currentAthletic.HomeAway + ") ") + (string.IsNullOrEmpty(currentAthletic.OpponentNames) ? "" : "VS " + currentAthletic.OpponentNames);
             }
            athleticItem.AllDay = false;
            athleticItem.ItemType = currentAthletic.ScheduleTypeText;
            // Only practices get an end time; games keep just a start, built as Gamedate plus the
            // time-of-day span.
            if (currentAthletic.ScheduleTypeText == "Practice")
            {
             athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
             athleticItem.ItemDateEnd = currentAthletic.Gamedate.Add(currentAthletic.EndTimeSpan);
            }
            else
            {
             athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
            }
            
            if (currentAthletic.ShowDetails && !currentAthletic.RescheduledInd && !currentAthletic.CancelledInd)
            {
             athleticItem.DetailLink = "#";
            }

            athleticItem.ItemType2 = currentAthletic.HomeAway;
            athleticItem.ItemSection = currentAthletic.GroupName;
            // Joins location, building and room, each followed by a space and skipped when empty;
            // these calls need all three to be non-null strings.
            athleticItem.ItemLocation = (currentAthletic.location.Length == 0 ? "" : currentAthletic.location + " ") + (currentAthletic.BuildingName.Length == 0 ? "" : currentAthletic.BuildingName + " ") +
              (currentAthletic.RoomName.Length == 0 ? "" : currentAthletic.RoomName + " ");
            athleticItem.Opponent = currentAthletic.OpponentNames;
            athleticItem.RescheduledInd = currentAthletic.RescheduledInd;
            athleticItem.RescheduledNote = currentAthletic.RescheduledNote;
            athleticItem.CanceledInd = currentAthletic.CancelledInd;
            // Rescheduled events keep the item's default CanEditInd instead of the row's CanEdit.
            if(!currentAthletic.RescheduledInd)
            {
             athleticItem.CanEditInd = currentAthletic.CanEdit;
            }
            
            athleticItem.AssociationId = filter.AssociationId;
            athleticItem.FilterId = filter.FilterId;
            athleticItem.ItemId = currentAthletic.ScheduleId;
            athleticItem.SectionId = currentAthletic.SectionId;
            filter.Items.Add(athleticItem);
            
           }
          }
         }
        }
        calendar.FetchedInd = true;
       }
      }

     
      // Athletics-team calendars use their own filter query, loaded once per owner and independent
      // of the group filter cache.
      if (calendar.PresetTypeId == 9)
      {
       if (athleticsFiltersLoaded == false)
        {
         reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarViewDataAthleticsFilterListGet(loggedInUserId, calendarUserIdLoop, startDate, endDate);
         athleticsFilterList = cCBO.FillList<CalendarViewData>(reader);
         athleticsFiltersLoaded = true;
        }
        foreach (CalendarViewData row in athleticsFilterList)
        {
         if (athleticTeamAssociationIds.Contains(row.AssociationId))
         {
          var theFilter = createFilter(row, calendar, savedSettings, loggedInUserId, selectedOnly);
         }
        }
     
       if (calendar.SelectedInd && !calendar.FetchedInd)
       {

        if(calendar.Filters.Count>0)
        {
         if(athleticsLoaded == false)
         {
          reader = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticCalendarGet(startDate,0,calendar.UserId,null,endDate);
          athleticList = cCBO.FillList<AthleticSchedule>(reader);
          athleticsLoaded = true;
         }
         foreach(CalendarViewFilter filter in calendar.Filters)
         {
          foreach (AthleticSchedule currentAthletic in athleticList)
          {
           // Parses as Game || (Practice && IncPractice): games are always included, and practices
           // only when the calendar opts in.
           if (currentAthletic.ScheduleTypeText == "Game" || currentAthletic.ScheduleTypeText == "Practice" && calendar.IncPractice)
           {
            var filterIdPieces = calendar.CalId + '[' + calendar.UserId + "|" + (int)cCenterEnum.AssociationType.SectionPlan + "|" + currentAthletic.SectionId + ']';
            if (filter.FilterId == filterIdPieces)
            {
             var athleticItem = new CalendarViewItem();
             // This branch uses a shorter title than preset 6 and does not add a home/away or
             // opponent suffix, reschedule or cancel prefixes, CanceledInd or SectionId.
             athleticItem.ItemTitle = currentAthletic.TeamName + " - " + currentAthletic.ScheduleTypeText;
             athleticItem.AllDay = false;
             athleticItem.ItemType = currentAthletic.ScheduleTypeText;
             if (currentAthletic.ScheduleTypeText == "Practice")
              {
               athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
               athleticItem.ItemDateEnd = currentAthletic.Gamedate.Add(currentAthletic.EndTimeSpan);
              }
             else
              {
               athleticItem.ItemDateStart = currentAthletic.Gamedate.Add(currentAthletic.StartTime);
              }
            
             if (currentAthletic.ShowDetails && !currentAthletic.RescheduledInd && !currentAthletic.CancelledInd)
              {
               athleticItem.DetailLink = "#";
              }

             athleticItem.ItemType2 = currentAthletic.HomeAway;
             athleticItem.ItemSection = currentAthletic.GroupName;
             athleticItem.ItemLocation = (currentAthletic.location.Length == 0 ? "" :  currentAthletic.location + " ") + (currentAthletic.BuildingName.Length == 0 ? "" : currentAthletic.BuildingName + " ") +
              (currentAthletic.RoomName.Length == 0 ? "" : currentAthletic.RoomName + " "); 

             athleticItem.Opponent = currentAthletic.OpponentNames;
             athleticItem.RescheduledInd = currentAthletic.RescheduledInd;
             athleticItem.RescheduledNote = currentAthletic.RescheduledNote;

             if(!currentAthletic.RescheduledInd)
             {
              athleticItem.CanEditInd = currentAthletic.CanEdit;
             }
            
             athleticItem.AssociationId = filter.AssociationId;
             athleticItem.FilterId = filter.FilterId;
             athleticItem.ItemId = currentAthletic.ScheduleId;
             filter.Items.Add(athleticItem);
            }
           }
          }
         }
        }

        calendar.FetchedInd = true;
       }
      }

      if (calendar.Filters.Count() > 0)
      {
       // Filters are ordered by description, then by id, which fixes the numbering used by the
       // tie-breaker pass below.
       calendar.Filters = calendar.Filters.OrderBy(x=>x.FilterDesc).ThenBy(x=>x.FilterId).ToList();
      }
     }
    }
   }

   // Numbers every filter across all calendars in order, starting at 1, and suffixes item
   // tie-breakers with that number padded to six digits. For example, filter 12 turns "A" into
   // "A000012", and an item with none becomes "Y000012"; assignment items with no tie-breaker all
   // get "Z".
   var tieBreakerIterator = 0;
   foreach (CalendarView calendar in calendarList)
   {
    foreach(CalendarViewFilter filter in calendar.Filters)
    {
     tieBreakerIterator++;
     foreach(CalendarViewItem item in filter.Items)
     {
      if(item.TieBreaker != null)
      {
       item.TieBreaker = item.TieBreaker + tieBreakerIterator.ToString("D6");
      }
      else if(calendar.PresetTypeId == 4)
      {
       item.TieBreaker = "Z";
      }
      else
      {
       item.TieBreaker = "Y" + tieBreakerIterator.ToString("D6");
      }
     }
    }
    // Leaves FetchedInd equal to SelectedInd on every returned calendar, including those whose
    // branch never loaded items.
    calendar.FetchedInd = calendar.SelectedInd;
   }
   return calendarList;
  }

  /// <summary>
  /// Persists this calendar's settings. FiltersXml is rebuilt from Filters only when
  /// SaveFilterSettings is true and otherwise cleared, and must be set before the save call reads
  /// this object through ICalendarView. school_id must have a value, and the result is always 0.
  /// </summary>
  protected override int UpdateObject (int loggedInUserId)
  {
   if(SaveFilterSettings == true)
   {
    FiltersXml = GenerateFiltersXml(Filters);
   }
   else
   {
    FiltersXml = null;
   }
   ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(school_id.Value)).CalendarViewSettingsSave(loggedInUserId, (ICalendarView)this);
   return 0;
  }

  /// <summary>
  /// Finds or creates the filter for a data row on a calendar, keyed by CalId plus the row's
  /// FilterId, so repeated rows for one filter share an instance. A new filter starts exposed,
  /// selected and inactive; any saved setting with the same preset, owner, association id and key
  /// marks it deselected. When selectedOnly is true, a deselected filter is neither added nor
  /// returned, and the result is null.
  /// </summary>
  private static CalendarViewFilter createFilter(CalendarViewData currentData, CalendarView currentCal, cList<CalendarViewFilter> settings, int loggedInUserId, bool selectedOnly)
  {
   CalendarViewFilter theFilter;
   var theFilterId = currentCal.CalId + currentData.FilterId;
   // A filter already present is returned without touching saved settings again, so its
   // SelectedInd stays as first computed.
   theFilter = currentCal.Filters.Find(x => x.FilterId == theFilterId);
   if (theFilter == null)
   {
    theFilter = new CalendarViewFilter();
    theFilter.Items = new List<CalendarViewItem>();
    theFilter.PresetId = currentCal.PresetId;
    theFilter.AssociationPk = currentData.FilterLeadPk;
    theFilter.AssociationId = currentData.AssociationId;
    theFilter.CalenderUserId = currentCal.UserId;
    theFilter.ViewerUserId = loggedInUserId;
    theFilter.CalId = currentCal.CalId;
    theFilter.FilterId = theFilterId;
    theFilter.FilterDesc = currentData.FilterDesc;
    theFilter.FilterDateStart = currentData.FilterDateStart;
    theFilter.FilterDateEnd = currentData.FilterDateEnd;
    theFilter.ExposedInd = true;
    theFilter.SelectedInd = true;
    theFilter.ActiveInd = false;
    theFilter.IsOwnerInd = currentData.IsOwnerInd;
    theFilter.CanEditInd = currentData.CanEditInd;
    theFilter.FeedRefreshStatus = currentData.FeedRefreshStatus;
    
    // PersonaId is copied only when both the row's owner flag and the calendar's persona have
    // values, leaving the filter's default otherwise.
    if (currentData.IsOwnerInd != null && currentCal.PersonaId !=null)
    {
     theFilter.PersonaId = (int)currentCal.PersonaId;
    }

    foreach (var currentSetting in settings)
    {
     // Uses the non-short-circuit &, so all four comparisons run; it stops at the first match,
     // since one is enough to deselect.
     if (currentSetting.PresetId == currentCal.PresetId & currentSetting.CalenderUserId == currentCal.UserId & currentSetting.AssociationId == theFilter.AssociationId & currentSetting.AssociationPk == theFilter.AssociationPk)
     {
      theFilter.SelectedInd = false;
      break;
     }
    }
    if (selectedOnly ? theFilter.SelectedInd : true)
    {
     currentCal.Filters.Add(theFilter);
    }
   }

   if (selectedOnly ? theFilter.SelectedInd : true)
   {
    return theFilter;
   }
   else
   {
    return null;
   }
  }

  /// <summary>
  /// Copies a data row's display fields into a new item and sets its FilterId the same way
  /// createFilter builds filter ids, so the item refers back to its filter. An item starting at
  /// exactly midnight is all-day.
  /// </summary>
  private static CalendarViewItem createItem(CalendarViewData currentData, CalendarView currentCal) 
  {
   var theItem = new CalendarViewItem();
   theItem.ItemTitle = currentData.ItemTitle;
   theItem.ItemDateStart = currentData.ItemDateStart;
   theItem.ItemDateEnd = currentData.ItemDateEnd;
   if (theItem.ItemDateStart.Hour == 0 && theItem.ItemDateStart.Minute  == 0 && theItem.ItemDateStart.Second  == 0)
    {
     theItem.AllDay = true;
    }
   else {
    theItem.AllDay = currentData.AllDay.HasValue ? currentData.AllDay : false;
   };

   theItem.ItemType = currentData.ItemType;
   theItem.ItemSection = currentData.ItemSection;
   theItem.ItemLocation = currentData.ItemLocation;
   theItem.ItemDesc = currentData.ItemDesc;
   theItem.ContactName = currentData.ContactName;
   theItem.ContactEmail = currentData.ContactEmail;
   theItem.Opponent = currentData.Opponent;
   theItem.RegistrationId = currentData.RegistrationId;
   theItem.ItemCounter = currentData.ItemCounter;
   theItem.ItemStatus = currentData.ItemStatus;
   theItem.ItemId = currentData.ItemId;
   theItem.RecurrenceId = currentData.RecurrenceId;
   theItem.AssociationId = currentData.AssociationId;
   theItem.AssessmentInd = currentData.AssessmentInd;
   theItem.DiscussionInd = currentData.DiscussionInd;
   theItem.DropBoxInd = currentData.DropBoxInd;
   theItem.HasGrade = currentData.HasGrade;
   theItem.DetailLink = currentData.DetailLink;
   theItem.CanEditInd = currentData.CanEditInd;
   theItem.ContextLabelId = currentData.ContextLabelId;
   theItem.ContextValue = currentData.ContextValue;
      
   theItem.FilterId = currentCal.CalId + currentData.FilterId;
   return theItem;
  }

  /// <summary>
  /// Saves selections for every calendar in Calendars in one call and returns the provider's
  /// result. It throws a business exception when school_id has no value, and it logs the action
  /// before any XML is built.
  /// </summary>
  public int BulkSaveCalendarSettings (int loggedInUserId)
  {
   if (!school_id.HasValue)
   {
    throw new cBLException("School Id is required.", ExceptionCode.NEEDED_SCHOOLID);
   }

   cLogger.LogBLAction(school_id.Value, loggedInUserId, "Calendar.BulkSaveCalendarSettings", cEnum.ActionType.Update);

   var calendarsXml = GenerateCalendarsXml(Calendars);

   return ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(school_id.Value)).CalendarViewSettingsBulkSave(loggedInUserId, SettingsType, calendarsXml);
  }

  /// <summary>
  /// Writes the XML &lt;cals&gt;&lt;cal id usr si&gt;&lt;filter id pk
  /// si/&gt;&lt;/cal&gt;&lt;/cals&gt;, with booleans written as 0 or 1 and numbers in invariant
  /// culture. Only filters with both ActiveInd and ExposedInd are written; filters from
  /// createFilter start inactive, so they appear only once ActiveInd is set true. A null Filters
  /// list gives an empty cal element.
  /// </summary>
  private static string GenerateCalendarsXml (List<CalendarView> calendarList)
  {
   var writer = new StringBuilder();
   var settings = new XmlWriterSettings();
   settings.CheckCharacters = true;
   settings.CloseOutput = true;
   // With the declaration omitted, WriteStartDocument adds no XML header, so the string starts at
   // the root element.
   settings.OmitXmlDeclaration = true;

   XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
   xmlWriter.WriteStartDocument();

   xmlWriter.WriteStartElement("cals");

   foreach (var calendar in calendarList)
   {
    xmlWriter.WriteStartElement("cal");
    xmlWriter.WriteAttributeString("id", calendar.PresetId.ToString(CultureInfo.InvariantCulture));
    xmlWriter.WriteAttributeString("usr", calendar.UserId.ToString(CultureInfo.InvariantCulture));
    xmlWriter.WriteAttributeString("si", Convert.ToInt32(calendar.SelectedInd).ToString(CultureInfo.InvariantCulture));

    if (calendar.Filters != null)
    {
     foreach (var filter in calendar.Filters)
     {
      if (filter.ActiveInd && filter.ExposedInd)
      {
       xmlWriter.WriteStartElement("filter");
       xmlWriter.WriteAttributeString("id", filter.AssociationId.ToString(CultureInfo.InvariantCulture));
       xmlWriter.WriteAttributeString("pk", filter.AssociationPk.ToString(CultureInfo.InvariantCulture));
       xmlWriter.WriteAttributeString("si", Convert.ToInt32(filter.SelectedInd).ToString(CultureInfo.InvariantCulture));
       xmlWriter.WriteEndElement();
      }
     }
    }

    xmlWriter.WriteEndElement();
   }
   xmlWriter.WriteEndElement();

   xmlWriter.WriteEndDocument();
   // Closing flushes the writer into the StringBuilder; reading it before Close could return
   // incomplete XML.
   xmlWriter.Close();

   return writer.ToString();
  }

  /// <summary>
  /// Same filter rules as GenerateCalendarsXml, but under a root named i; a null or empty list
  /// gives an empty root element.
  /// </summary>
  private static string GenerateFiltersXml(List<CalendarViewFilter> filterList)
  {
   var writer = new StringBuilder();
   var settings = new XmlWriterSettings();
   settings.CheckCharacters = true;
   settings.CloseOutput = true;
   settings.OmitXmlDeclaration = true;

   XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
   xmlWriter.WriteStartDocument();

   xmlWriter.WriteStartElement("i");

   if (filterList != null)
   {
    foreach (var filter in filterList)
    {
     if (filter.ActiveInd && filter.ExposedInd)
     {
      xmlWriter.WriteStartElement("filter");
      xmlWriter.WriteAttributeString("id", filter.AssociationId.ToString(CultureInfo.InvariantCulture));
      xmlWriter.WriteAttributeString("pk", filter.AssociationPk.ToString(CultureInfo.InvariantCulture));
      xmlWriter.WriteAttributeString("si", Convert.ToInt32(filter.SelectedInd).ToString(CultureInfo.InvariantCulture));
      xmlWriter.WriteEndElement();
     }
    }
   }
   xmlWriter.WriteEndElement();
   xmlWriter.WriteEndDocument();
   xmlWriter.Close();

   return writer.ToString();
  }

 }
}
