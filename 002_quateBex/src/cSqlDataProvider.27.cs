/*
 * Wraps a set of stored procedures as thin methods of the partial cSqlDataProvider class. Each
 * method builds a command, binds the instance's SchoolId plus its own arguments, and runs it. The
 * calendar view reads go mostly through _dbReadOnly, while the iCal refresh and store methods use
 * _db. Read methods return an open IDataReader that the caller now owns and must close. Write
 * methods run ExecuteNonQuery and return nothing, except iCalRefreshStatusSave, which hands back
 * an output code. No method takes a school as an argument, so SchoolId must be set on the instance
 * before any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        /// <summary>
        /// Agenda List:
        /// </summary>
        public IDataReader CalendarViewDataGroupItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {            
            // Disposing the command when the using block exits does not close the reader returned
            // from inside it. The reader stays open and belongs to the caller, who must close or
            // dispose it to release the underlying connection.
            using (DbCommand a_oSqlCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_group_items_get"))
            {              
                // The school comes from the instance rather than from an argument, so every
                // calendar read is scoped to the school this provider is bound to.
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                // The calendar owner and the viewer are bound separately, so the procedure can
                // tell them apart. When a user opens their own calendar, the same id goes into
                // both parameters.
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                // The start and end dates are bound as DbType.DateTime without any adjustment.
                // Whether the end bound is inclusive is decided inside the procedure.
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, startDate);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate); 

                // Returning from inside the using block still disposes the command before control
                // reaches the caller.
                return _dbReadOnly.ExecuteReader(a_oSqlCmd);
            }
        }
        /// <summary>
        /// School Items List:
        /// </summary>
        public IDataReader CalendarViewDataSchoolItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {
            // Takes the same five parameters as the group items read, in the same order, but
            // targets a separate procedure, so the two lists are fetched independently.
            using (DbCommand a_oSqlCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_school_items_get"))
            {              
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, startDate);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate);

                return _dbReadOnly.ExecuteReader(a_oSqlCmd);
            }
        }
        /// <summary>
        /// Schedule List:
        /// </summary>
        public IDataReader CalendarViewDataScheduleItemListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate, int calendarUserPersonaId, int viewerUserPersonaId)
        {
            // Binds two persona ids on top of the five parameters shared by the other calendar
            // reads, one for each side of the owner/viewer pair.
            using (DbCommand a_oSqlCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_schedule_items_get"))
            {
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, startDate);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate);
                // A persona id is sent for the calendar owner and another for the viewer, so one
                // user can supply a different persona depending on which side of the pair they are
                // on.
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@calendar_user_persona_id", DbType.Int32, calendarUserPersonaId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@viewer_user_persona_id", DbType.Int32, viewerUserPersonaId);

                return _dbReadOnly.ExecuteReader(a_oSqlCmd);
            }
        }
        /// <summary>
        /// Athletics/Activities Calendar Filter Criteria:
        /// </summary>
        public IDataReader CalendarViewDataAthleticsFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {           
            // Returns filter criteria for the same owner, viewer and date window that the item
            // reads use, so the filters match the items shown.
            using (DbCommand a_oSqlCmd = _dbReadOnly.GetStoredProcCommand("dbo.app_calendar_view_athletics_filters_get"))
            {
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, startDate);
                _dbReadOnly.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate);

                return _dbReadOnly.ExecuteReader(a_oSqlCmd);
            }
        }
        /// <summary>
        /// Team Calendar Filter Criteria:
        /// </summary>
        public IDataReader CalendarViewDataGroupFilterListGet(int loggedInUserId, int calendarUserId, DateTime startDate, DateTime endDate)
        {            
            // Unlike the other four calendar reads, this one builds and runs its command on _db
            // rather than _dbReadOnly. Any change to how connections are chosen must treat it
            // separately.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.app_calendar_view_group_filters_get"))
            {              
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@calendar_user_id", DbType.Int32, calendarUserId);
                _db.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, startDate);
                _db.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate);

                return _db.ExecuteReader(a_oSqlCmd);
            }
        }


        /// <summary>
        /// Save an iCal refresh audit log entry
        /// </summary>
        public void ICalRefreshAuditLogEntry(int loggedInUserId, string direction, int? eventsGroupId, DateTime feedStart, DateTime feedEnd, string notes, bool success)
        {
            // Writes one audit row per call and returns nothing. Any database error surfaces as an
            // exception from ExecuteNonQuery.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.ical_auditlog_save"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                // The direction text is passed exactly as given, with no check or mapping in this
                // method.
                _db.AddInParameter(a_oSqlCmd, "@direction", DbType.String, direction);
                _db.AddInParameter(a_oSqlCmd, "@request_start", DbType.DateTime, feedStart);
                _db.AddInParameter(a_oSqlCmd, "@request_end", DbType.DateTime, feedEnd);
                // eventsGroupId is nullable and passes through cNull.GetNull before binding. The
                // optional notes string gets the same treatment.
                _db.AddInParameter(a_oSqlCmd, "@group_id", DbType.Int32, cNull.GetNull(eventsGroupId));
                _db.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(a_oSqlCmd, "@notes", DbType.String, cNull.GetNull(notes));
                // Because the outcome is a parameter, this single method records both successful
                // and failed refreshes.
                _db.AddInParameter(a_oSqlCmd, "@success_ind", DbType.Boolean, success);

                _db.ExecuteNonQuery(a_oSqlCmd);
            }
        }

        /// <summary>
        /// Get list of event categories
        /// </summary>
        public IDataReader iCalRefreshEventCategoryList(int loggedInUserId, int? eventsGroupId)
        {
            // The reader is declared outside the using block so it can be returned after the
            // command is disposed. The reader stays open and the caller must close it.
            IDataReader v_oReader;
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.ical_refresh_events_group_list"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                // The group id is optional here, unlike in iCalRefreshEventList, where a plain int
                // is required.
                _db.AddInParameter(a_oSqlCmd, "@events_group_id", DbType.Int32, cNull.GetNull(eventsGroupId));
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }
            return v_oReader;
        }

        /// <summary>
        /// Get list of calendar items based on the ICAL category (events_group_id) and School id and date range
        /// </summary>
        public IDataReader iCalRefreshEventList(int loggedInUserId, int eventsGroupId, DateTime stDate, DateTime endDate)
        {
            IDataReader v_oReader;
            // Returns calendar items for one events group within a date window. The same
            // reader-ownership rule as the other reads applies.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.ical_refresh_events_list"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                // eventsGroupId is a non-nullable int, so a group must always be chosen for this
                // read.
                _db.AddInParameter(a_oSqlCmd, "@events_group_id", DbType.Int32, eventsGroupId);
                // stDate and endDate bound the feed window and are passed through unchanged.
                _db.AddInParameter(a_oSqlCmd, "@start_date", DbType.DateTime, stDate);
                _db.AddInParameter(a_oSqlCmd, "@end_date", DbType.DateTime, endDate);

                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }
            return v_oReader;
        }
        /// <summary>
        /// Get the school timezone
        /// </summary>
        public IDataReader iCalGetSchoolTimeZone(int loggedInUserId)
        {
            IDataReader v_oReader;
            // Only SchoolId is bound, so the timezone returned belongs to the school, whichever
            // user makes the call.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.ical_get_school_timezone"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }
            return v_oReader;
        }
        /// <summary>
        /// Save the ical refresh status by group
        /// </summary>
        public int iCalRefreshStatusSave(int loggedInUserId, int eventsGroupId, bool completed, string refreshStatus)
        {
                // Holds the procedure's output code so it can be returned after the command is
                // disposed.
                int result_code;

                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.ical_refresh_status_save"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(a_oSqlCmd, "@viewer_user_id", DbType.Int32, loggedInUserId);
                    _db.AddInParameter(a_oSqlCmd, "@group_id", DbType.Int32, eventsGroupId);
                    _db.AddInParameter(a_oSqlCmd, "@completed_ind", DbType.Boolean, completed);
                    // refreshStatus passes through cNull.GetNull, while the group id and
                    // completion flag are bound as given.
                    _db.AddInParameter(a_oSqlCmd, "@refresh_status", DbType.String, cNull.GetNull(refreshStatus));

                    // The output parameter is declared with size 4, the byte width of an Int32. It
                    // must be added before execution so the procedure has a slot to write into.
                    _db.AddOutParameter(a_oSqlCmd, "@result_code", DbType.Int32, 4);
                    _db.ExecuteNonQuery(a_oSqlCmd);

                    // Output values are available only after the command has finished, so the
                    // value is read after ExecuteNonQuery. The procedure must assign @result_code,
                    // because Convert.ToInt32 throws InvalidCastException on a DBNull value.
                    result_code = Convert.ToInt32(_db.GetParameterValue(a_oSqlCmd, "@result_code"));              
                }
                return result_code;
            
        }


        #region STORE

        /// <summary>
        /// Store Charge and Credits
        /// </summary>
        public IDataReader StoreProductChargesCreditView(int userId, int categoryId, string schoolYearLabel)
        {
            IDataReader v_oReader;

            // Returns one user's charges and credits, which can be narrowed by category and school
            // year.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_order_charge_credit_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId); 
                _db.AddInParameter(a_oSqlCmd, "@user_id", DbType.Int32, userId);
                // categoryId and schoolYearLabel pass through cNull.GetNull, while userId is bound
                // as given.
                _db.AddInParameter(a_oSqlCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(a_oSqlCmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }
            
            return v_oReader;
        }
       
        /// <summary>
        /// Order materials for a user
        /// </summary>
        public IDataReader StoreProductMaterialsView(int userId, int reservationId)
        {
            IDataReader v_oReader;

            // Returns one user's ordered materials for a single reservation period.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_order_materials_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId); 
                _db.AddInParameter(a_oSqlCmd, "@user_id", DbType.Int32, userId);
                // reservationId is bound directly without cNull.GetNull, so a reservation must
                // always be supplied.
                _db.AddInParameter(a_oSqlCmd, "@reservation_id", DbType.Int32, reservationId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }
            
            return v_oReader;
        }
        /// <summary>
        /// Loads store categories
        /// </summary>
        public IDataReader StoreCategoryList(bool showPublic)
        {
            IDataReader v_oReader;

            // The showPublic flag is sent as @public. Which categories it includes or excludes is
            // decided by the procedure.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_category_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@public", DbType.Boolean, showPublic);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Loads store categories for managing
        /// </summary>
        public IDataReader StoreCategoryList()
        {
            IDataReader v_oReader;

            // This parameterless overload calls a separate manager procedure. C# picks between the
            // two StoreCategoryList overloads by argument count, so omitting the flag changes
            // which procedure runs.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_category_view_manager"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Saves any number of categories in one round trip by sending them as a single XML
        /// document. The procedure defines the XML's shape.
        /// </summary>
        public void StoreCategoriesSave(string xml, Int32 last_modify_user_id)
        {       
                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_category_save"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    // Bound as DbType.Xml, so the provider sends it as an XML value rather than
                    // plain text.
                    _db.AddInParameter(a_oSqlCmd, "@category_xml", DbType.Xml, xml);
                    _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                    _db.ExecuteNonQuery(a_oSqlCmd);
                }            
        }

        /// <summary>
        /// Deletes one category by id and records which user made the change. Nothing is returned,
        /// and errors surface as exceptions.
        /// </summary>
        public void StoreCategoryDelete(Int32 category_id, Int32 last_modify_user_id)
        {
                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_category_item_delete"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(a_oSqlCmd, "@category_id", DbType.Int32, category_id);
                    _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                    _db.ExecuteNonQuery(a_oSqlCmd);
                }
        }


        /// <summary>
        /// Load logo categories
        /// </summary>
        public IDataReader StoreLogoCategoriesGet(int categoryId)
        {
            IDataReader v_oReader;

            // Loads the logo category rows for one logo category id within the school.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_logo_category_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@logo_category_id", DbType.Int32, categoryId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }
        /// <summary>
        /// Loads logo data for a product
        /// </summary>
        public IDataReader StoreLogoProductGet(int productId)
        {
            IDataReader v_oReader;

            // Loads the logo data for one product through the catalog item procedure, returning
            // its first result set as a live reader.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_logo_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@product_id", DbType.Int32, productId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Loads logo view for a product (second result table)
        /// </summary>
        public IDataReader StoreLogoProductView(int productId)
        {

            // Unlike the other reads, this buffers every result set into memory with
            // ExecuteDataSet and then returns only one of them.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_logo_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@product_id", DbType.Int32, productId);
                DataSet ds = _db.ExecuteDataSet(a_oSqlCmd);

                // Tables[1] is the procedure's second result set, so the procedure must return at
                // least two, or indexing throws IndexOutOfRangeException. CreateDataReader reads
                // from the in-memory table, so this reader holds no database connection.
                return ds.Tables[1].CreateDataReader();
            }
        }

        /// <summary>
        /// Save logo category
        /// </summary>
        public IDataReader StoreLogoCategoryItemSave(int logo_catId, int logo_catSort, string catDesc, int last_modify_user_id, bool active, string logoXml)
        {
            IDataReader v_oReader;

            // The save runs through ExecuteReader, so any rows the procedure selects after writing
            // reach the caller as a reader.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_logo_category_item_save"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@logo_category_id", DbType.Int32, logo_catId);
                _db.AddInParameter(a_oSqlCmd, "@sort_order", DbType.Int32, logo_catSort);
                _db.AddInParameter(a_oSqlCmd, "@short_description", DbType.String, catDesc);
                _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(a_oSqlCmd, "@active", DbType.Boolean, active);
                _db.AddInParameter(a_oSqlCmd, "@logo_xml", DbType.Xml, logoXml);
                // With a data reader, procedure statements that come after the first result set
                // complete only as the reader is read through or closed, so the caller should
                // consume or close it.
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Delete logo category
        /// </summary>
        public IDataReader StoreLogoCategoryItemDelete(int categoryId, int last_modify_user_id)
        {
            IDataReader v_oReader;

            // Deletes a logo category and, as with the save, returns whatever rows the procedure
            // selects. The caller must close the reader.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_logo_category_item_delete"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@logo_category_id", DbType.Int32, categoryId);
                _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }


        /// <summary>
        /// Delete logo
        /// </summary>
        public IDataReader StoreLogoItemDelete(int logoId, int last_modify_user_id)
        {
            IDataReader v_oReader;

            // Deletes one logo by id, records the modifying user, and returns the procedure's
            // result rows as an open reader.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_logo_item_delete"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@logo_id", DbType.Int32, logoId);
                _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Load Transfer roles for store
        /// </summary>
        public IDataReader StoreTransferRoleGet()
        {
            IDataReader v_oReader; 

            // Loads the transfer roles for the school. Only SchoolId is bound.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_transfer_role_get"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }
        
        /// <summary>
        /// Load Store Transfer Balance view
        /// </summary>
        public IDataReader StoreTransferBalanceView(int roleId, int categoryId, string firstname, string lastname)
        {
            IDataReader v_oReader;

            // Returns transfer balances filtered by role, category and name. Each of the four
            // filters is optional at the procedure level.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_transfer_balance_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                // All four filters, including the integer ids, pass through cNull.GetNull before
                // binding.
                _db.AddInParameter(a_oSqlCmd, "@role_id", DbType.Int32, cNull.GetNull(roleId));
                _db.AddInParameter(a_oSqlCmd, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(a_oSqlCmd, "@firstname", DbType.String, cNull.GetNull(firstname));
                _db.AddInParameter(a_oSqlCmd, "@lastname", DbType.String, cNull.GetNull(lastname));
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }
        
        public void StoreTransferBalanceSave(string xmlUsers, Int32 last_modify_user_id, Int32 categoryId)
        {
                // Saves the balance transfers for many users in one call. The users travel as an
                // XML string, and the whole batch applies to a single category.
                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_transfer_balance_save"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(a_oSqlCmd, "@user_xml", DbType.String, xmlUsers);
                    _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                    // categoryId is bound as given and is not passed through cNull.GetNull as it
                    // is in StoreTransferBalanceView.
                    _db.AddInParameter(a_oSqlCmd, "@category_id", DbType.Int32, categoryId);
                    _db.ExecuteNonQuery(a_oSqlCmd);
                }
           
        }
        
        /// <summary>
        /// Load Store users
        /// </summary>
        public IDataReader StoreUserView(int viewerId)
        {
            IDataReader v_oReader;

            // Returns store users for the school, with the viewer's id passed so the procedure can
            // tailor the rows to that viewer.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.vStore"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@viewer_id", DbType.Int32, viewerId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Store Status
        /// </summary>
        public IDataReader StoreStatusGet()
        {
            IDataReader v_oReader;

            // Loads the store order statuses for the school.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_status_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }
        
        public void StoreStatusSave(string status_xml, Int32 last_modify_user_id)
        {
                // Saves statuses as one XML batch, the same pattern used by StoreCategoriesSave.
                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_status_item_save"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(a_oSqlCmd, "@status_xml", DbType.Xml, status_xml);
                    _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                    _db.ExecuteNonQuery(a_oSqlCmd);
                }
            
        }

        public void StoreStatusDelete(Int32 status_id, Int32 last_modify_user_id)
        {
                // Deletes one status by id and records the modifying user. Errors surface as
                // exceptions from ExecuteNonQuery.
                using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_store_status_item_delete"))
                {
                    _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(a_oSqlCmd, "@status_id", DbType.Int32, status_id);
                    _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                    _db.ExecuteNonQuery(a_oSqlCmd);
                }
        }

        /// <summary>
        /// Store reservation periods
        /// </summary>
        public IDataReader StoreReservationPeriodsView(string schoolYearLabel)
        {
            IDataReader v_oReader;

            // Lists reservation periods. The school year label passes through cNull.GetNull, so it
            // is optional.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_reservation_period_view"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Store reservation period
        /// </summary>
        public IDataReader StoreReservationPeriodGet(int reservation_id)
        {
            IDataReader v_oReader;

            // Loads one reservation period by id within the school.
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_reservation_period_get"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@reservation_id", DbType.Int32, reservation_id);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }

        /// <summary>
        /// Loads the durations of one reservation period for a school year, both of which must be
        /// supplied.
        /// </summary>
        public IDataReader StoreReservationPeriodDurationsGet(int reservation_id, string school_year_label)
        {
            IDataReader v_oReader;

            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_reservation_period_duration"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@reservation_id", DbType.Int32, reservation_id);
                // The label is bound as given here, unlike in StoreReservationPeriodsView, where
                // it passes through cNull.GetNull.
                _db.AddInParameter(a_oSqlCmd, "@school_year_label", DbType.String, school_year_label);
                v_oReader = _db.ExecuteReader(a_oSqlCmd);
            }

            return v_oReader;
        }
       

        /// <summary>
        /// Saves a reservation period's dates, fee and durations in one call, so its header fields
        /// and duration rows reach the procedure together.
        /// </summary>
        public void StoreReservationPeriodSave(Int32 reservation_id, string short_description, DateTime begin, DateTime end, Int16 fee_type, decimal fee, string school_year_label, string duration_xml, Int32 last_modify_user_id)
        {
            using (DbCommand a_oSqlCmd = _db.GetStoredProcCommand("dbo.fc_reservation_period_save"))
            {
                _db.AddInParameter(a_oSqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(a_oSqlCmd, "@reservation_id", DbType.Int32, reservation_id);
                _db.AddInParameter(a_oSqlCmd, "@short_description", DbType.String, short_description);
                _db.AddInParameter(a_oSqlCmd, "@reservation_begin_date", DbType.DateTime, begin);
                _db.AddInParameter(a_oSqlCmd, "@reservation_end_date", DbType.DateTime, end);
                // fee_type is an Int16 and is bound as DbType.Int16 to match.
                _db.AddInParameter(a_oSqlCmd, "@fee_type", DbType.Int16, fee_type);
                // The fee passes through cNull.GetNull and is bound as DbType.Currency, which maps
                // to SQL Server's money type.
                _db.AddInParameter(a_oSqlCmd, "@fee", DbType.Currency, cNull.GetNull(fee));
                _db.AddInParameter(a_oSqlCmd, "@school_year_label", DbType.String, school_year_label);
                // The durations travel as one XML document, bound as DbType.Xml, beside the scalar
                // fields.
                _db.AddInParameter(a_oSqlCmd, "@duration_xml", DbType.Xml, duration_xml);
                _db.AddInParameter(a_oSqlCmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(a_oSqlCmd);
            }

        }

        #endregion

    }
}
