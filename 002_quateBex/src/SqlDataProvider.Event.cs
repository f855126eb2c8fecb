/*
 * Wraps the school's event stored procedures so each public method makes exactly one database
 * call. Each method builds a stored-procedure command, adds the shared SchoolId and its own
 * arguments as named parameters, and runs it. Save methods read the new or kept id back from an
 * output parameter after the call. List and get methods hand the open IDataReader to the caller.
 * Recurring events are a separate step: EventRecurrenceSave takes the id that EventSave returned,
 * and EventRecurrenceDelete takes a recurrence id.
 */
using quateBex.nBusObjInterfaces.nContent;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace quateBex
{
    public partial class cSqlDataProvider
    {

        /// <summary>
        /// Create or save a event category
        /// </summary>
        /// <returns>the new category id or the given one</returns>
        public int EventCategorySave(int loggedInUserId, IEventCategory category)
        {
            // Only the parameters added below reach cm_events_group_save. Any parameter the
            // procedure declares but is not sent here takes its declared default, so adding or
            // removing a line changes what the procedure sees.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // An id of 0 or below sends no @group_id at all. For example, group_id = 0 leaves
                // the parameter off, while group_id = 12 sends 12. This is how a fresh category is
                // told apart from an existing one.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, category.group_id);
                }
                _db.AddInParameter(dbCommand, "@description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(dbCommand, "@brief_desc_ind", DbType.Int16, category.BriefDescriptionInd);
                _db.AddInParameter(dbCommand, "@long_desc_ind", DbType.Int16, category.LongDescriptionInd);
                _db.AddInParameter(dbCommand, "@podium_cal_ind", DbType.Int16, category.CommCalInd);
                _db.AddInParameter(dbCommand, "@filterable_ind", DbType.Int16, category.allow_filter);
                _db.AddInParameter(dbCommand, "@filter_sort", DbType.Int32, category.sort_order);
                _db.AddInParameter(dbCommand, "@custom_cal_ind", DbType.Int16, category.CustomCalendarInd);
                // The month range is always sent as DBNull, whatever the category holds.
                _db.AddInParameter(dbCommand, "@begin_month", DbType.Int32, System.DBNull.Value);
                _db.AddInParameter(dbCommand, "@end_month", DbType.Int32, System.DBNull.Value);
                _db.AddInParameter(dbCommand, "@image_icon", DbType.String, category.icon);
                _db.AddInParameter(dbCommand, "@ical_ind", DbType.Int16, category.ICalInd);
                _db.AddInParameter(dbCommand, "@ical_import_url", DbType.String, category.ICalImportURL);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // The constant 5 is also passed as @content_id by EventCategoryDelete, so the save
                // and delete calls stay on the same content id.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 5);
                // The size of 4 is the byte width of an Int32. The value is filled in by the
                // procedure, not by the caller.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                // The command must run before @return_id is read, because output parameters only
                // get values once the procedure has executed.
                _db.ExecuteNonQuery(dbCommand);

                // If the procedure leaves @return_id unset, the value is DBNull and
                // Convert.ToInt32 throws InvalidCastException instead of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Delete an event groupn and all related data
        /// </summary>
        public IDataReader EventCategoryDelete(int loggedInUserId, int categoryId)
        {
            // Returns the procedure's result set rather than a status code, so the caller must
            // read and close it to learn what was removed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // Automatic deletion of related data is always requested with 1; callers cannot
                // turn it off through this method.
                _db.AddInParameter(dbCommand, "@auto_delete", DbType.Int32, 1);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 5);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The reader stays open after the using block. The caller owns it and must close
                // or dispose it to release the underlying connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader EventDetailGet(int loggedInUserId, int eventId)
        {
            // Looks up one event by id within the current SchoolId. The result columns come
            // straight from cm_event_view_detail.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_view_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@event_id", DbType.Int32, eventId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Get all event items without restriction
        /// <remarks>List Anything</remarks>
        /// </summary>
        public IDataReader EventItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate, int? contextLabelId, int? contextValue, DateTime? modDate)
        {
            // Lists events between two dates. An optional context filter and modification-date
            // filter are forwarded without being checked here.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_eventsget"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@podium", DbType.Boolean, true);
                // categoryId is a string passed through unchanged, so the procedure alone decides
                // its format.
                _db.AddInParameter(dbCommand, "@group_id", DbType.String, categoryId);
                // DbType.Date sends only the calendar date, so a start of 14:30 on a day still
                // covers that whole day.
                _db.AddInParameter(dbCommand, "@sdate", DbType.Date, startDate);
                _db.AddInParameter(dbCommand, "@edate", DbType.Date, endDate);
                // The nullable context values and modDate are handed over as they are, without the
                // cNull.GetNull wrapping that other methods use.
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@mod_date", DbType.Date, modDate);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// List event categories
        /// </summary>
        public IDataReader EventCategoryGetAll(int loggedInUserId, string categoryId, int? eventId, cEnum.AssociationEnum? associationId)
        {
            // Lists event categories for the school, optionally narrowed by category string, event
            // id or association.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_eventsgroupget2"))
            {
                // This procedure names its school parameter @schoolid, without the underscore used
                // everywhere else. The name must match exactly or the call fails.
                _db.AddInParameter(dbCommand, "@schoolid", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.String, categoryId);
                _db.AddInParameter(dbCommand, "@event_id", DbType.Int32, eventId);
                // The nullable enum is sent under an Int32 type, so an enum member travels as its
                // underlying integer value.
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// List event item for PC in Facebook
        /// </summary>
        public IDataReader EventItemPageContentListForFacebook(int pUserId, string categoryXml, DateTime sDate, DateTime eDate, int? numberOfRows)
        {
            // Lists event page content for the social-page feed within a date window, optionally
            // capped by row count.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ffp_eventcategorypagecontent_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // categoryXml is sent as DbType.Xml, so the text must be well-formed XML or the
                // database rejects it.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Xml, categoryXml);
                _db.AddInParameter(dbCommand, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _db.AddInParameter(dbCommand, "@eDate", DbType.DateTime, cNull.GetNull(eDate));
                // Only a positive count adds @row_num. For example, numberOfRows = 10 sends 10,
                // while null, 0 or -1 send nothing and leave the procedure's default in force.
                if (numberOfRows.HasValue && numberOfRows.Value > 0)
                {
                    _db.AddInParameter(dbCommand, "@row_num", DbType.Int32, numberOfRows.Value);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// List event category for PC in Facebook
        /// </summary>
        public IDataReader EventCategoryPageContentListForFacebook(int userId)
        {
            // Needs only SchoolId; the userId argument is not forwarded to the procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ffp_eventpagecontentgroup_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// List event category roles for this school
        /// </summary>
        public IDataReader EventCategoryRoleList(int userId)
        {
            // Reads the school's role list through pd_ddlb_school_roles_with_no_manager, filtered
            // by SchoolId only.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_ddlb_school_roles_with_no_manager"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Get the selected events category
        /// </summary>
        public IDataReader EventCategoryGetSelected(string groupIdList)
        {
            // Returns the categories named in groupIdList for this school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_group_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The id list is one string, parsed by the procedure, so its separator format is
                // set there.
                _db.AddInParameter(dbCommand, "@group_list", DbType.String, groupIdList);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save an event to a given category, if no category id is given, a new one will be created
        /// </summary>
        /// <returns>Event Id</returns>
        public int EventSave(int loggedInUser, Nullable<int> eventId, string selectGroupsXml, DateTime startDate, DateTime endDate, string location, Nullable<int> buildingRoomId, string title, string description)
        {
            // Saves an event from plain arguments. Fields this overload has no argument for are
            // sent as fixed nulls or zeros, so saving through it clears those columns for the
            // event.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_new_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // With no eventId, @id is left off the command and the procedure uses its own
                // declared default for it. With an id, that value is sent.
                if (eventId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@id", DbType.Int32, eventId);

                }
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, cNull.GetNull(selectGroupsXml));
                // Registration, contact email, display name, short description and both recurrence
                // texts are always blanked here. Recurrence id and detach are always 0.
                _db.AddInParameter(dbCommand, "@registration_id", DbType.Int32, System.DBNull.Value);
                _db.AddInParameter(dbCommand, "@event_date_start", DbType.DateTime, cNull.GetNull(startDate));
                _db.AddInParameter(dbCommand, "@event_date_finish", DbType.DateTime, cNull.GetNull(endDate));
                _db.AddInParameter(dbCommand, "@location", DbType.String, cNull.GetNull(location));
                _db.AddInParameter(dbCommand, "@building_room_id", DbType.Int32, cNull.GetNull(buildingRoomId));
                _db.AddInParameter(dbCommand, "@contact_email", DbType.String, null);
                _db.AddInParameter(dbCommand, "@email_display_name", DbType.String, null);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, null);
                // The title is sent in @url, and the second overload maps Event.Title the same
                // way.
                _db.AddInParameter(dbCommand, "@url", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(description));
                _db.AddInParameter(dbCommand, "@recurrence", DbType.String, System.DBNull.Value);
                _db.AddInParameter(dbCommand, "@rec_pattern", DbType.String, System.DBNull.Value);
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@detach", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                // @web_api is always true here, whereas the IEvent overload takes it from
                // Event.WebApi.
                _db.AddInParameter(dbCommand, "@web_api", DbType.Boolean, true);
                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }
        /// <summary>
        /// Save an event to a given category, if no category id is given, a new one will be created
        /// </summary>
        /// <returns>Event Id</returns>
        public int EventSave(int loggedInUser, string selectGroupsXml, IEvent Event)
        {
            // Full save from an IEvent. Unlike the first overload, @id is always sent and every
            // optional field comes from the event object.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_new_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // EventId is sent as it stands even for a new event, so what a new-event id looks
                // like is decided by the procedure.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, Event.EventId);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, cNull.GetNull(selectGroupsXml));
                _db.AddInParameter(dbCommand, "@registration_id", DbType.Int32, cNull.GetNull(Event.RegistrationId));
                _db.AddInParameter(dbCommand, "@event_date_start", DbType.DateTime, cNull.GetNull(Event.StartDate));
                _db.AddInParameter(dbCommand, "@event_date_finish", DbType.DateTime, cNull.GetNull(Event.EndDate));
                _db.AddInParameter(dbCommand, "@location", DbType.String, cNull.GetNull(Event.Location));
                _db.AddInParameter(dbCommand, "@building_room_id", DbType.Int32, cNull.GetNull(Event.BuildingRoomId));
                _db.AddInParameter(dbCommand, "@contact_email", DbType.String, cNull.GetNull(Event.SignupEmail));
                _db.AddInParameter(dbCommand, "@email_display_name", DbType.String, cNull.GetNull(Event.EmailDisplayName));
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, cNull.GetNull(Event.BriefDescription));
                _db.AddInParameter(dbCommand, "@url", DbType.String, cNull.GetNull(Event.Title));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(Event.Description));
                _db.AddInParameter(dbCommand, "@recurrence", DbType.String, cNull.GetNull(Event.Recurrence));
                _db.AddInParameter(dbCommand, "@rec_pattern", DbType.String, cNull.GetNull(Event.RecurrencePattern));
                // RecurrenceId and DetachRecurrence go in directly, without cNull.GetNull, unlike
                // the surrounding fields.
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, Event.RecurrenceId);
                _db.AddInParameter(dbCommand, "@detach", DbType.Int32, Event.DetachRecurrence);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.AddInParameter(dbCommand, "@web_api", DbType.Boolean, Event.WebApi);
                // @feature_date is added only when set. A null FeatureDate sends no parameter, so
                // the procedure's default applies instead of an explicit null.
                if (Event.FeatureDate.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@feature_date", DbType.DateTime, Event.FeatureDate);
                }
                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Save an event to a given category, id not given, create one
        /// </summary>
        public void EventBulkSave(int loggedInUser, string eventXml, int vitxId)
        {
            // Saves many events in one call from an XML document. The procedure parses it, so the
            // XML shape is set there.
            string strStoredProcName = "dbo.cm_event_bulk_save";
            using (DbCommand dbCommand = _db.GetStoredProcCommand(strStoredProcName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@event_xml", DbType.Xml, eventXml);
                // vitxId is passed through unchanged as @vitx_id.
                _db.AddInParameter(dbCommand, "@vitx_id", DbType.Int32, vitxId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Save an iCal events to a given category, id not given, create one
        /// </summary>
        public void ICalEventBulkSave(int loggedInUser, int eventsGroupId, string eventsXml, Int32 mode)
        {
            // Writes a batch of calendar-feed events into one event group in a single call.
            string strStoredProcName = "dbo.ical_refresh_events_save";
            using (DbCommand dbCommand = _db.GetStoredProcCommand(strStoredProcName))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@events_group_id", DbType.Int32, eventsGroupId);
                _db.AddInParameter(dbCommand, "@events_xml", DbType.Xml, eventsXml);
                // mode is forwarded untouched; the procedure alone decides what each value does.
                _db.AddInParameter(dbCommand, "@mode", DbType.Int32, mode);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Disable an event item
        /// </summary>
        public void EventDelete(int loggedInUserId, int internalId, int groupId, int optionCode, int contextValue)
        {
            // Removes one event through cm_events_delete. The optionCode and context value pass
            // through for the procedure to act on.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(dbCommand, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, internalId);
                // @need_approval is always false, so callers cannot ask for an approval step
                // through this method.
                _db.AddInParameter(dbCommand, "@need_approval", DbType.Boolean, false);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, optionCode);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(contextValue));

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        public void EventBulkDelete(int loggedInUserId, string eventXml)
        {
            // Deletes the events listed in eventXml in one call. The XML goes in as DbType.Xml and
            // must be well-formed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_bulk_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@event_xml", DbType.Xml, eventXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Get event categories  for edit event
        /// </summary>
        public IDataReader EventCategoriesGet(int loggedInUserId, int eventId)
        {
            // Reads the categories linked to one event for the edit screen. Both the event id and
            // the acting user id are sent.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_index_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@event_id", DbType.Int32, eventId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader EventItemsPageContentViewerList(int loggedInUserId, Nullable<int> pk, cEnum.AssociationEnum association, string includeGroups, Nullable<Boolean> showAllUserGroups, string groupTypes, bool? onlyShowPublic, Nullable<int> year, int dateFilterType, int itemCount)
        {
            // Has the same parameters as EventItemsViewerList but calls dbo.vEventPC, so the two
            // lists can differ only in what each procedure does.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vEventPC"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, association);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(pk));
                _db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
                // The nullable flags showAllUserGroups and onlyShowPublic are sent without
                // cNull.GetNull, unlike pk, includeGroups, groupTypes and year.
                _db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, showAllUserGroups);
                _db.AddInParameter(dbCommand, "@group_types", DbType.String, cNull.GetNull(groupTypes));
                _db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, dateFilterType);
                _db.AddInParameter(dbCommand, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(dbCommand, "@year", DbType.Int32, cNull.GetNull(year));
                _db.AddInParameter(dbCommand, "@num_items", DbType.Int32, itemCount);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        ///  Get event items matching input pk value, event_id (pk=null), or group_id (pk equals a real number)
        /// for one or more categories of events.  The output of the list depends on the
        /// association identifier.  To list all events for a school, pass in AssociationId.School.
        /// To list a user's group, pass in AssociationId.Group to pk.  To list the events of a course,
        /// pass in AssociationId.Course.  To list the events for a school, pass the school's identifier.
        /// </summary>
        public IDataReader EventItemsViewerList(int loggedInUserId, Nullable<int> pk, cEnum.AssociationEnum association, string includeGroups, Nullable<Boolean> showAllUserGroups, string groupTypes, bool? onlyShowPublic, Nullable<int> year, int dateFilterType, int itemCount)
        {
            // association travels as its integer value. pk may be null, and the procedure reads
            // the pair together to choose which events to list.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vEvent"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, association);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, cNull.GetNull(pk));
                _db.AddInParameter(dbCommand, "@include_groups", DbType.String, cNull.GetNull(includeGroups));
                _db.AddInParameter(dbCommand, "@all_users_groups", DbType.Boolean, showAllUserGroups);
                _db.AddInParameter(dbCommand, "@group_types", DbType.String, cNull.GetNull(groupTypes));
                _db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, dateFilterType);
                _db.AddInParameter(dbCommand, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(dbCommand, "@year", DbType.Int32, cNull.GetNull(year));
                _db.AddInParameter(dbCommand, "@num_items", DbType.Int32, itemCount);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #region Recurring Event
        public IDataReader EventRecurrenceView(int recurrenceId)
        {
            // Reads the stored pattern for one recurrence id within the school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_recurrence_pattern_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, recurrenceId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        public void EventRecurrenceSave(IEvent Event)
        {
            // Stores the recurrence rule for an event that already has an id, usually the one
            // returned by EventSave.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_recurrence_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@events_id", DbType.Int32, Event.EventId);
                _db.AddInParameter(dbCommand, "@recurrence", DbType.String, Event.Recurrence);
                _db.AddInParameter(dbCommand, "@rec_pattern", DbType.String, Event.RecurrencePattern);
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, Event.RecurrenceId);
                // Event.last_modify_user_id must be set. Reading .Value on a null Nullable<int>
                // throws InvalidOperationException before the command runs.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, Event.last_modify_user_id.Value);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        public void EventRecurrenceDelete(int loggedInUserId, int recurrenceId, int groupId, int contextValue)
        {
            // Deletes a whole recurrence series by recurrence id, with group and context values
            // passed through cNull.GetNull as in EventDelete.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_event_recurrence_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@recurrence_id", DbType.Int32, recurrenceId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        /// <summary>
        /// Get featured events from all group and for a specific user
        /// </summary>
        public IDataReader EventsFeaturedGet(int schoolid, int userId, int? startAt, int? endAt)
        {
            // Pages featured events for a user, with optional start and end item positions.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.featured_events_get"))
            {
                // Uses the schoolid argument rather than the SchoolId property, so the caller
                // chooses the school for this call.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolid);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // Each bound is added on its own. For example, startAt = 1 with endAt = null sends
                // only @start_at_item, and the procedure's default sets the end.
                if (startAt.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@start_at_item", DbType.Int32, startAt);
                }
                if (endAt.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@end_at_item", DbType.Int32, endAt);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Same binding as CalendarViewsGet, but it runs dbo.app_calendar_preset_menu, so the two
        // can return different menus for the same user.
        public IDataReader CalendarViewsPodiumGet(int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_menu"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists events for management from dbo.cm_events_view. The ids are always sent, groupId,
        // the dates and the four text filters pass through cNull.GetNull, and the sort options are
        // sent only when given.
        public IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll, string sortBy, bool? sortAsc)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_events_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                // fromDate and toDate are bound as DbType.Date, which carries no time of day. A
                // value of 18:30 on some day is therefore sent as just that day.
                _db.AddInParameter(dbCommand, "@fromdate", DbType.Date, cNull.GetNull(fromDate));
                _db.AddInParameter(dbCommand, "@todate", DbType.Date, cNull.GetNull(toDate));
                _db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(dbCommand, "@desc", DbType.String, cNull.GetNull(desc));
                _db.AddInParameter(dbCommand, "@location", DbType.String, cNull.GetNull(location));
                // searchAll is bound to the procedure's @all parameter, alongside the separate
                // title, description and location filters.
                _db.AddInParameter(dbCommand, "@all", DbType.String, cNull.GetNull(searchAll));
                if (!String.IsNullOrEmpty(sortBy)) _db.AddInParameter(dbCommand, "@sort_by", DbType.String, sortBy);
                // The nullable sortAsc boolean is sent under DbType.Int32 only when it has a
                // value. A null sortAsc leaves the sort direction to the procedure, and the same
                // applies to @sort_by when sortBy is null or empty.
                if (sortAsc != null) _db.AddInParameter(dbCommand, "@sort_asc", DbType.Int32, sortAsc.Value);
                return _db.ExecuteReader(dbCommand);
            }
        }
    }
}
