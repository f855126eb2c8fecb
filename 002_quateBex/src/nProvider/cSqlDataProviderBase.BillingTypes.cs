/*
 * Each call here turns into one stored procedure command on the shared _db object, and every
 * command is scoped by this.SchoolId. Save methods send the object's fields as input parameters
 * and read the key back from an input-output parameter after execution. Delete methods send the
 * key and the modifying user, then return a constant 0. List and prep methods return an open data
 * reader. The distribution setting and post GL run lookups work differently: they fill the
 * caller's object from output parameters. Each method creates and disposes its own command, so
 * calls share only _db and SchoolId and can run in any order.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase : 
        IDbDataProviderForAdvisory,
        IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmChecklist,
        IDbDataProviderForEnrollment,
        IDbDataProviderForEnrollmentContract,
        IDbDataProviderForIntermediateLM,
        IDbDataProviderForLti,
        IDbDataProviderForConnectRE,
        IDbDataProviderForMedical,
        IDbDataProviderForProspectChecklist,
        IDbDataProviderForSchedule,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForPaymentServices,
        IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb,
        IDbDataProviderForVenue,
        IDbDataProviderForFinancials
    {
        /// <summary>
        /// Save a new or updated building.
        /// </summary>
        /// <param name="loggedInUser">Used to record how this data was changed.</param>
        /// <param name="building">The Building object.</param>
        /// <param name="dormOffering">The Dormitory Offering object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int BuildingSave(int loggedInUser, IBuilding building, IOffering dormOffering)
        {
            // The building key is sent only as an input, so unlike RoomSave this method cannot
            // report a newly created key. The command is disposed when the block ends, after the
            // procedure has already run.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_building_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@building_id", DbType.Int32, building.BuildingId);
                _db.AddInParameter(dbCommand, "@building_name", DbType.String, building.BuildingName);
                // The whole collection of building types passes through BuildTypeList and reaches
                // the procedure as a single string parameter.
                _db.AddInParameter(dbCommand, "@building_type_list", DbType.String, BuildTypeList(building.BuildingTypes));
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, building.OfferingType);
                // The room list travels as one XML string, so the rooms for this building reach
                // the procedure in the same call as the building fields.
                _db.AddInParameter(dbCommand, "@rooms_xml", DbType.String, building.RoomListXml);
                // Any throws ArgumentNullException when BuildingTypes is null, so it must be set
                // even for buildings that are not dormitories. The eight dorm parameters are
                // added, and dormOffering is read, only when at least one type is Dormitory. For
                // example, a list holding Dormitory plus another type adds all eight. A list
                // without Dormitory adds none, never touches dormOffering (which may then be
                // null), and the procedure receives no dorm parameters at all.
                if(building.BuildingTypes.Any(buildingType => buildingType == cEnum.BuildingType.Dormitory))
                {
                    // Dorm Attributes for Dormitory buildings
                    _db.AddInParameter(dbCommand, "@dorm_offering_id", DbType.Int32, dormOffering.OfferingId);
                    _db.AddInParameter(dbCommand, "@course_length", DbType.Decimal, dormOffering.CourseLength);
                    _db.AddInParameter(dbCommand, "@dorm_level_num", DbType.Int32, dormOffering.LevelNum);
                    _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, dormOffering.Inactive);
                    _db.AddInParameter(dbCommand, "@attendance_required", DbType.Boolean, dormOffering.AttendanceRequired);
                    // The two grade plan group IDs and the course description pass through
                    // cNull.GetNull before binding, while the other dorm values are bound as they
                    // are. The offering's course description is sent under the building
                    // description parameter name.
                    _db.AddInParameter(dbCommand, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(dormOffering.StandardGradePlanGroupId));
                    _db.AddInParameter(dbCommand, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(dormOffering.AssessmentGradePlanGroupId));
                    _db.AddInParameter(dbCommand, "@building_description", DbType.String, cNull.GetNull(dormOffering.CourseDescription));
                }
                // The row count returned by ExecuteNonQuery is discarded. The 0 that follows means
                // only that no exception was thrown.
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Delete a building.
        /// </summary>
        /// <param name="loggedInUser">Used to record how this data was changed.</param>
        /// <param name="building">The building.</param>
        /// <returns>Returns 0 for success</returns>
        public int BuildingDelete(int loggedInUser, IBuilding building)
        {
            // Only BuildingId is read from building, so a building object holding just its key is
            // enough, though it must not be null. No room data is sent with the delete.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.building_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@building_id", DbType.Int32, building.BuildingId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // As with the save, the affected row count is ignored. A failed delete surfaces as
                // an exception, never as a nonzero return.
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve the given room.
        /// </summary>
        /// <param name="roomId">The room ID of the desired room.</param>
        /// <returns>A data reader with the room data.</returns>
        public IDataReader RoomGet(int roomId)
        {
            // This takes a bare room ID rather than an IRoom. The using block disposes only the
            // command, and the reader returned by ExecuteReader stays open after the method
            // returns. The caller owns that reader and must close it when done.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_room_prep"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@room_id", DbType.Int32, roomId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated room.
        /// </summary>
        /// <param name="loggedInUser">Used to record how this data was changed.</param>
        /// <param name="room">The Room object.</param>
        /// <returns>Returns the RoomId.</returns>
        public int RoomSave(int loggedInUser, IRoom room)
        {
            // This is the only venue save that returns a key, and it reads that key back with a
            // direct conversion rather than the GetParameterValueOrDefault call used by the
            // billing saves.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_room_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@building_id", DbType.Int32, room.BuildingId);
                // @room_id is input-output: the current RoomId is sent, and whatever value the
                // procedure leaves in the parameter is read back after execution.
                _db.AddInOutParameter(dbCommand, "@room_id", DbType.Int32, room.RoomId);
                _db.AddInParameter(dbCommand, "@room_number", DbType.String, room.Number);
                _db.AddInParameter(dbCommand, "@room_name", DbType.String, room.Name);
                _db.AddInParameter(dbCommand, "@room_capacity", DbType.String, room.Capacity);
                _db.AddInParameter(dbCommand, "@directions", DbType.String, room.Directions);
                _db.AddInParameter(dbCommand, "@long_description", DbType.String, room.LongDescription);
                _db.AddInParameter(dbCommand, "@room_code", DbType.String, room.Code);
                _db.AddInParameter(dbCommand, "@room_type_id", DbType.Int32, room.RoomTypeId);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, room.OfferingType);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, room.OfferingId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, room.Level);
                // The modifying user goes in last, beside the room's own fields. The building key
                // travels in @building_id, so a room is always sent together with its building.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(dbCommand);
                // Output values are filled only once ExecuteNonQuery has finished, so this read
                // has to come after it. Convert.ToInt32 throws on DBNull, so the procedure must
                // leave a value in @room_id. For example, if RoomId is sent as 0 and the procedure
                // writes 57, the method returns 57. If the procedure leaves the parameter
                // unchanged, the value that was sent comes back.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@room_id"));
            }
        }

        /// <summary>
        /// Delete a room.
        /// </summary>
        /// <param name="loggedInUser">Used to record how this data was changed.</param>
        /// <param name="room">The Room object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int RoomDelete(int loggedInUser, IRoom room)
        {
            // Only RoomId is read from room. The building key is not sent, so just the school,
            // room and user reach the procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_room_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@room_id", DbType.Int32, room.RoomId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // The 0 returned here says nothing about how many rows the procedure removed. It
                // reflects only that execution completed.
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for all BillingActionTypes.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingActionTypes.</returns>
        public IDataReader BillingActionTypeList()
        {
            // Each billing type has a plain list and a detail list that differ only in the
            // procedure called. Both take just the school ID and return an open reader, which the
            // caller must close.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_action_type_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Retrieve detailed data for all BillingActionTypes.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingActionTypes.</returns>
        public IDataReader BillingActionTypeDetailList()
        {
            // This takes the same single school parameter as BillingActionTypeList. Any difference
            // in the rows returned comes from the procedure, not from this method.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_action_type_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated BillingActionType.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="actionType">The object.</param>
        /// <returns>Returns the BillingActionTypeId.</returns>
        public int BillingActionTypeSave(int loggedInUserId, IBillingActionType actionType)
        {
            // Billing action, note and item headers and payment plan headers all share this save
            // shape: active flag, in-out id, modifying user, description and sort order.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_action_type_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, actionType.Active);
                // The existing Id goes in, and the procedure's value comes back out through the
                // same parameter. That is how a newly created action type learns its key.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, actionType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, actionType.Description);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, actionType.SortOrder);
                _db.ExecuteNonQuery(dbCommand);
				// The key is read after execution and returned, but it is not written back onto
				// actionType. A caller that keeps the object must assign the returned Id itself.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        /// <summary>
        /// Delete a BillingActionType.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="actionType">The object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int BillingActionTypeDelete(int loggedInUserId, IBillingActionType actionType)
        {
            // Only Id is read from actionType. Description, sort order and the active flag play no
            // part in the delete.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_action_type_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, actionType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for all BillingNoteTypes.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingNoteTypes.</returns>
        public IDataReader BillingNoteTypeList()
        {
            // This mirrors BillingActionTypeList against the note type procedure, with the school
            // ID as its only input. The reader is returned open and belongs to the caller.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_note_type_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Retrieve detailed data for all BillingNoteTypes.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingNoteTypes.</returns>
        public IDataReader BillingNoteTypeDetailList()
        {
            // This is the detail counterpart of BillingNoteTypeList. The inputs are identical, and
            // only the procedure name changes.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_note_type_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated BillingNoteType.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="noteType">The object.</param>
        /// <returns>Returns the BillingNoteTypeId.</returns>
        public int BillingNoteTypeSave(int loggedInUserId, IBillingNoteType noteType)
        {
            // This follows the same parameter set and return path as BillingActionTypeSave, bound
            // to the note type procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_note_type_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, noteType.Active);
                // This is an in-out key: the current Id is sent, and the procedure's value is what
                // the method returns.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, noteType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, noteType.Description);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, noteType.SortOrder);
                _db.ExecuteNonQuery(dbCommand);
				// The value is read only after ExecuteNonQuery has completed. noteType itself is
				// left unchanged.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        /// <summary>
        /// Delete a BillingNoteType.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="noteType">The object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int BillingNoteTypeDelete(int loggedInUserId, IBillingNoteType noteType)
        {
            // Only the note type's Id and the modifying user reach the procedure. The constant 0
            // means no exception was raised.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_note_type_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, noteType.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for all BillingItemHeaders.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingItemHeaders.</returns>
        public IDataReader BillingItemHeaderList()
        {
            // This lists item headers for the current school only, since SchoolId is the sole
            // input. The caller must close the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_item_header_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Retrieve detailed data for all BillingItemHeaders.
        /// </summary>
        /// <returns>Returns a data reader with the data for all BillingItemHeaders.</returns>
        public IDataReader BillingItemHeaderDetailList()
        {
            // This is the detail counterpart of BillingItemHeaderList, with the same school-only
            // input.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_item_header_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated BillingItemHeader.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="header">The object.</param>
        /// <returns>Returns the BillingItemHeaderId.</returns>
        public int BillingItemHeaderSave(int loggedInUserId, IBillingItemHeader header)
        {
            // This uses the same five-field save shape as the action and note types, here against
            // the item header procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_item_header_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, header.Active);
                // The header's Id is sent in and overwritten by whatever the procedure returns
                // through this parameter.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, header.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, header.Description);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, header.SortOrder);
                _db.ExecuteNonQuery(dbCommand);
				// The returned key is the only result. The header object is not updated by this
				// method.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

        /// <summary>
        /// Delete a BillingItemHeader.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="header">The object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int BillingItemHeaderDelete(int loggedInUserId, IBillingItemHeader header)
        {
            // The delete reads only header.Id, so a header carrying just its key can be deleted.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_item_header_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, header.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for all PaymentPlanHeaders.
        /// </summary>
        /// <returns>Returns a data reader with the data for all PaymentPlanHeaders.</returns>
        public IDataReader PaymentPlanHeaderList()
        {
            // This lists payment plan headers scoped by school. The reader stays open for the
            // caller after the command is disposed.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.payment_plan_header_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Retrieve detailed data for all PaymentPlanHeaders.
        /// </summary>
        /// <returns>Returns a data reader with the data for all PaymentPlanHeaders.</returns>
        public IDataReader PaymentPlanHeaderDetailList()
        {
            // This is the detail variant of PaymentPlanHeaderList, with the same single input.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.payment_plan_header_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated PaymentPlanHeader.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="header">The object.</param>
        /// <returns>Returns the PaymentPlanHeaderId.</returns>
        public int PaymentPlanHeaderSave(int loggedInUserId, IPaymentPlanHeader header)
        {
            // This saves one header using the shared five-field shape. PaymentPlanHeaderListSave
            // below handles many headers in one call.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.payment_plan_header_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, header.Active);
                // The existing Id goes in, and the procedure's value is read back after execution
                // as the method's result.
                _db.AddInOutParameter(dbCommand, "@id", DbType.Int32, header.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, header.Description);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, header.SortOrder);
                _db.ExecuteNonQuery(dbCommand);
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
        }

		/// <summary>
		/// Save a new or updated set of PaymentPlanHeaders objects.
		/// </summary>
		/// <param name="loggedInUserId">User that completed the action.</param>
		/// <param name="planHeadersXml">The headers as xml.</param>
		public void PaymentPlanHeaderListSave(int loggedInUserId, string planHeadersXml)
		{
			// This saves any number of headers in one round trip, with the caller supplying them
			// already serialized as XML. Nothing is returned, so keys created by the procedure are
			// not reported back to the caller.
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.payment_plan_header_list_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				// This is bound as DbType.Xml, unlike the other XML inputs in this class, which go
				// as String. The value must therefore be well-formed XML for the server to accept
				// the parameter.
				_db.AddInParameter(dbCommand, "@xml_headers", DbType.Xml, planHeadersXml);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
			}
		}

        /// <summary>
        /// Delete a PaymentPlanHeader.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="header">The object.</param>
        /// <returns>Returns 0 for success.</returns>
        public int PaymentPlanHeaderDelete(int loggedInUserId, IPaymentPlanHeader header)
        {
            // Only header.Id is read. The result is 0 whenever ExecuteNonQuery returns without
            // throwing.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.payment_plan_header_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, header.Id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for all FinancialAidType options.
        /// </summary>
        /// <returns>Returns a data reader with the data for all FinancialAidType records.</returns>
        public IDataReader FinancialAidTypeList()
        {
            // This lists financial aid types for the current school. The reader is open on return
            // and must be closed by the caller.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_financial_aid_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Retrieve detailed data for all FinancialAidType options.
        /// </summary>
        /// <returns>Returns a data reader with the data for all FinancialAidType records.</returns>
        public IDataReader FinancialAidTypeDetailList()
        {
            // This is the detail counterpart of FinancialAidTypeList, with only the school ID as
            // input.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_financial_aid_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Save a new or updated FinancialAidType.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="financialAidType">The financial aid type.</param>
        /// <returns>Returns the FinancialAidType Id.</returns>
        public int FinancialAidTypeSave(int loggedInUserId, IFinancialAidType financialAidType)
        {
            // The parameter names here are @financial_aid_id and @short_description rather than
            // the @id and @description used by the billing saves, but the in-out key pattern is
            // the same.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_financial_aid_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, financialAidType.Active);
                // The type's Id is sent, and after execution this same parameter carries the key
                // the procedure produced.
                _db.AddInOutParameter(dbCommand, "@financial_aid_id", DbType.Int32, financialAidType.Id);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, financialAidType.Description);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.String, financialAidType.SortOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
				// The value is read by the aid-specific parameter name. Reading "@id" here would
				// not find it.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@financial_aid_id");
            }
        }

        /// <summary>
        /// Delete a FinancialAidType
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="financialAidType">The financial aid type.</param>
        /// <returns>Returns 0 for success.</returns>
        public int FinancialAidTypeDelete(int loggedInUserId, IFinancialAidType financialAidType)
        {
            // Only the school and financialAidType.Id reach this procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_financial_aid_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@financial_aid_id", DbType.Int32, financialAidType.Id);
                _db.ExecuteNonQuery(dbCommand);
                return 0;
            }
        }

        /// <summary>
        /// Retrieve data for billing distribution setting.
        /// </summary>
        /// <param name="loggedInUserId">User that is requesting the data.</param>
        /// <param name="item">The object.</param>
        /// <returns>Returns the school ID parameter value.</returns>
		public int BillingDistributionSettingGet(int loggedInUserId, IBillingDistributionSetting item)
        {
			// This starts at 0 and is assigned only inside the using block after execution. An
			// exception therefore leaves nothing returned at all.
			int returnValue = 0;
            // The school's account settings are read entirely through output parameters rather
            // than a reader. Six string outputs are declared, the procedure fills them, and each
            // is copied onto item, so the caller's object is changed in place.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_distribution_setting_get"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				// Every output is declared with size 50, so a value longer than 50 characters
				// comes back cut to that length.
				_db.AddOutParameter(dbCommand, "@ar_summary_account_number", DbType.String, 50);
				_db.AddOutParameter(dbCommand, "@ar_summary_account_name", DbType.String, 50);
				_db.AddOutParameter(dbCommand, "@deferred_revenue_account_number", DbType.String, 50);
				_db.AddOutParameter(dbCommand, "@deferred_revenue_account_name", DbType.String, 50);
				_db.AddOutParameter(dbCommand, "@cash_account_number", DbType.String, 50);
				_db.AddOutParameter(dbCommand, "@cash_account_name", DbType.String, 50);
				// None of the output parameters hold results until this call has returned.
				_db.ExecuteNonQuery(dbCommand);
				// @school_id is declared only as an input, so the value read back here is the one
				// sent in, this.SchoolId.
				returnValue = _db.GetParameterValueOrDefault<int>(dbCommand, "@school_id");
				// The six settings are copied onto item one by one, pairing each account number
				// with its name.
				item.ARSummaryAccountNumber = _db.GetParameterValueOrDefault<string>(dbCommand, "@ar_summary_account_number");
				item.ARSummaryAccountName = _db.GetParameterValueOrDefault<string>(dbCommand, "@ar_summary_account_name");
				item.DeferredRevenueAccountNumber = _db.GetParameterValueOrDefault<string>(dbCommand, "@deferred_revenue_account_number");
				item.DeferredRevenueAccountName = _db.GetParameterValueOrDefault<string>(dbCommand, "@deferred_revenue_account_name");
				item.CashAccountNumber = _db.GetParameterValueOrDefault<string>(dbCommand, "@cash_account_number");
				item.CashAccountName = _db.GetParameterValueOrDefault<string>(dbCommand, "@cash_account_name");
            }
			return returnValue;
        }
				
        /// <summary>
        /// Save the setting for billing distribution setting.
        /// </summary>
        /// <param name="loggedInUserId">User that completed the action.</param>
        /// <param name="item">The object.</param>
        public void BillingDistributionSettingSave(int loggedInUserId, IBillingDistributionSetting item)
        {
            // This mirrors BillingDistributionSettingGet: the same six account fields go in as
            // inputs, together with the modifying user. Nothing is read back.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.billing_distribution_setting_save"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				// The AR summary, deferred revenue and cash accounts are each sent as a number and
				// name pair, matching the six outputs of the get procedure.
				_db.AddInParameter(dbCommand, "@ar_summary_account_number", DbType.String, item.ARSummaryAccountNumber);
				_db.AddInParameter(dbCommand, "@ar_summary_account_name", DbType.String, item.ARSummaryAccountName);
				_db.AddInParameter(dbCommand, "@deferred_revenue_account_number", DbType.String, item.DeferredRevenueAccountNumber);
				_db.AddInParameter(dbCommand, "@deferred_revenue_account_name", DbType.String, item.DeferredRevenueAccountName);
				_db.AddInParameter(dbCommand, "@cash_account_number", DbType.String, item.CashAccountNumber);
				_db.AddInParameter(dbCommand, "@cash_account_name", DbType.String, item.CashAccountName);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
		}

		/// <summary>
		/// Retrieve the distribution data for a transaction.
		/// </summary>
		/// <param name="loggedInUserId">User that is requesting the data.</param>
		/// <param name="schoolYearId">The school year.</param>
		/// <param name="billingItemId">The billing item.</param>
		/// <param name="transactionOwnerId">The transaction owner.</param>
		/// <param name="transactionType">The transaction type.</param>
		/// <param name="transactionId">The transaction ID.</param>
		/// <returns>A datareader with the distribution data.</returns>
        public IDataReader TransactionDistributionPrep(
			int loggedInUserId,
			int schoolYearId,
			int billingItemId,
			int transactionOwnerId,
			cEnum.TransactionType transactionType,
			int transactionId)
        {
            // This returns an open reader built from the school, year, billing item, owner, type
            // and transaction identifiers. The caller must close the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.transaction_distribution_prep"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_id", DbType.Int32, schoolYearId);
                _db.AddInParameter(dbCommand, "@billing_item_id", DbType.Int32, billingItemId);
                _db.AddInParameter(dbCommand, "@trans_owner_id", DbType.Int32, transactionOwnerId);
                // The enum is bound as DbType.Byte, so TransactionType values must lie within 0 to
                // 255 to reach the procedure.
                _db.AddInParameter(dbCommand, "@trans_type", DbType.Byte, transactionType);
                _db.AddInParameter(dbCommand, "@trans_id", DbType.Int32, transactionId);
                return _db.ExecuteReader(dbCommand);
            }
        }

		/// <summary>
		/// Save the DB distribution for a transaction.
		/// </summary>
		/// <param name="loggedInUserId">User that completed the action.</param>
		/// <param name="transactionId">The transaction ID.</param>
		/// <param name="distributionXml">The xml with the distribution.</param>
		public void TransactionDistributionSave(int loggedInUserId, int transactionId, string distributionXml)
        {
            // The whole distribution for one transaction arrives as a single XML string. It is
            // sent as a String parameter, not an Xml-typed one.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.transaction_distribution_update_from_xml"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@trans_id", DbType.Int32, transactionId);
                // Because this is bound as a string, the server does not validate the XML at the
                // parameter level.
                _db.AddInParameter(dbCommand, "@distribution_xml", DbType.String, distributionXml);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				// @currentdate is bound with no value from this method.
				_db.AddInParameter(dbCommand, "@currentdate", DbType.DateTime, null);
                _db.ExecuteNonQuery(dbCommand);
            }
		}

		/// <summary>
		/// Retrieve the distribution for a single transaction.
		/// </summary>
		/// <param name="loggedInUserId">User that is requesting the data.</param>
		/// <param name="transactionId">The transaction ID.</param>
		/// <returns>A data reader with the distribution information.</returns>
		public IDataReader TransactionDistributionList(int loggedInUserId, int transactionId)
		{
            // This returns the distribution rows for one transaction, selected by school and
            // transaction ID. The reader stays open for the caller.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.transaction_distribution_list"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@trans_id", DbType.Int32, transactionId);
                return _db.ExecuteReader(dbCommand);
			}
		}
				
		/// <summary>
		/// Retrieve the distribution history for a single transaction.
		/// </summary>
		/// <param name="loggedInUserId">User that is requesting the data.</param>
		/// <param name="transactionId">The transaction ID.</param>
		/// <returns>A data reader with the distribution information.</returns>
		public IDataReader TransactionDistributionHistoryList(int loggedInUserId, int transactionId)
		{
            // This takes the same two inputs as TransactionDistributionList but calls the history
            // procedure instead. The caller must close the returned reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.transaction_distribution_history_list"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@trans_id", DbType.Int32, transactionId);
                return _db.ExecuteReader(dbCommand);
			}
		}

		/// <summary>
		/// Retrieve data for a post GL run.
		/// </summary>
		/// <param name="loggedInUserId">User that is requesting the data.</param>
		/// <param name="item">The object.</param>
		public void PostGLRunGet(int loggedInUserId, IPostGLRun item)
		{
            // This looks up one run by item.Id and fills item from seven output parameters, so
            // item must already carry the run's ID. Nothing is returned.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_get"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@post_gl_run_id", DbType.Int32, item.Id);
				// The debit and credit totals come back through decimal output parameters added
				// with AddDecimalOutParameter. The other outputs use AddOutParameter.
				_db.AddDecimalOutParameter(dbCommand, "@debit_total", 5, 9, 2);
				_db.AddDecimalOutParameter(dbCommand, "@credit_total", 5, 9, 2);
				_db.AddOutParameter(dbCommand, "@number_transactions", DbType.Int32, 4);
				_db.AddOutParameter(dbCommand, "@run_date", DbType.DateTime, 4);
				_db.AddOutParameter(dbCommand, "@run_user_id", DbType.Int32, 4);
				// The user name output allows up to 150 characters, and longer names come back cut
				// to that size.
				_db.AddOutParameter(dbCommand, "@run_user_name", DbType.String, 150);
				_db.AddOutParameter(dbCommand, "@temporary", DbType.Boolean, 1);
                // Output values are read only after execution completes. All seven assignments
                // below depend on this order.
                _db.ExecuteNonQuery(dbCommand);
				item.DebitTotal = _db.GetParameterValueOrDefault<decimal>(dbCommand, "@debit_total");
				item.CreditTotal = _db.GetParameterValueOrDefault<decimal>(dbCommand, "@credit_total");
				item.NumberTransactions = _db.GetParameterValueOrDefault<int>(dbCommand, "@number_transactions");
				// RunDate is the only field read as a nullable type. The totals, count, user ID
				// and temporary flag are read as non-nullable types.
				item.RunDate = _db.GetParameterValueOrDefault<DateTime?>(dbCommand, "@run_date");
				item.RunUserId = _db.GetParameterValueOrDefault<int>(dbCommand, "@run_user_id");
				item.RunUserName = _db.GetParameterValueOrDefault<string>(dbCommand, "@run_user_name");
				item.Temporary = _db.GetParameterValueOrDefault<bool>(dbCommand, "@temporary");
            }
		}

		/// <summary>
		/// Retrieve data for a list of post GL runs.
		/// </summary>
		/// <param name="loggedInUserId">User that is requesting the data.</param>
		/// <param name="start">Filter for the start date.</param>
		/// <param name="end">Filter for the end date.</param>
		/// <returns>A data reader with the post GL runs.</returns>
		public IDataReader PostGLRunList(int loggedInUserId, DateTime? start, DateTime? end)
		{
            // Both start and end are nullable and bound as given. DbType.Date carries only the
            // date part, so any time of day on either bound is dropped before it reaches the
            // procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_list"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@start", DbType.Date, start);
				_db.AddInParameter(dbCommand, "@end", DbType.Date, end);
				// The reader is returned open and the command is disposed. Closing the reader is
				// up to the caller.
				return _db.ExecuteReader(dbCommand);
            }
		}

		/// <summary>
		/// Marks a GL run as posted.
		/// </summary>
		/// <param name="loggedInUserId">User that completes the action.</param>
		/// <param name="postGLRunId">The post GL run.</param>
		public void PostGLRunMarkPosted(int loggedInUserId, int postGLRunId)
		{
            // This flags a single run by its ID. It returns nothing, so success is signalled only
            // by the absence of an exception.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_mark_posted"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@post_gl_run_id", DbType.Int32, postGLRunId);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
				_db.ExecuteNonQuery(dbCommand);
            }
		}

		/// <summary>
		/// Save a post GL run object.
		/// </summary>
		/// <param name="loggedInUserId">User that completes the action.</param>
		/// <param name="item">The object.</param>
		/// <returns>Returns the post GL run ID.</returns>
		public int PostGLRunSave(int loggedInUserId, IPostGLRun item)
		{
            // This creates or updates a run from item.FindTransactionParameters. That member must
            // be non-null, because four of its values are read.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_save"))
            {
				// @id goes in as item.Id and is read back after execution. The returned value is
				// not written onto item, so callers must assign it themselves.
				_db.AddInOutParameter(dbCommand, "@id", DbType.Int32, item.Id);
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				// Both dates are bound as DbType.Date, so only the date part of StartDate and
				// EndDate reaches the procedure.
				_db.AddInParameter(dbCommand, "@start_date", DbType.Date, item.FindTransactionParameters.StartDate);
				_db.AddInParameter(dbCommand, "@end_date", DbType.Date, item.FindTransactionParameters.EndDate);
				// The transaction type filter is always sent, even when TransactionTypesXml is
				// null or empty.
				_db.AddInParameter(dbCommand, "@transaction_types_xml", DbType.String, item.FindTransactionParameters.TransactionTypesXml);
				// The billing items XML is optional. When it is null or empty, the parameter is
				// left off the command entirely rather than sent as an empty value, so the
				// procedure sees no billing item parameter in either case.
				if(!string.IsNullOrEmpty(item.FindTransactionParameters.BillingItemsXml))
				{
					_db.AddInParameter(dbCommand, "@billing_items_xml", DbType.String, item.FindTransactionParameters.BillingItemsXml);
				}
				// The run is attributed to the logged-in user through @run_user_id, not
				// @last_modify_user_id as in the other saves.
				_db.AddInParameter(dbCommand, "@run_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
				// The procedure's key is read only after ExecuteNonQuery and is the method's sole
				// result.
				return _db.GetParameterValueOrDefault<int>(dbCommand, "@id");
            }
		}

		/// <summary>
		/// Retrieve status data for new post GL runs.
		/// </summary>
		/// <param name="loggedInUserId">User that completes the action.</param>
		/// <param name="item">The object.</param>
		public void PostGLRunStatusGet(int loggedInUserId, IPostGLRun item)
		{
            // This fills only NumberTransactions and RunDate on item, reusing the run object as a
            // status holder. item.Id is not sent, so the status is school-wide rather than tied to
            // one run.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_status_get"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddOutParameter(dbCommand, "@transactions_to_post", DbType.Int32, 4);
				// The last run date is read below as a nullable DateTime, while the transaction
				// count is read as a plain int.
				_db.AddOutParameter(dbCommand, "@last_run_date", DbType.DateTime, 4);
				_db.ExecuteNonQuery(dbCommand);
				item.NumberTransactions = _db.GetParameterValueOrDefault<int>(dbCommand, "@transactions_to_post");
				// Any other fields already on item keep their values, because this method sets
				// only these two.
				item.RunDate = _db.GetParameterValueOrDefault<DateTime?>(dbCommand, "@last_run_date");
            }
		}

		/// <summary>
		/// Retrive the list of transactions for a post GL run.
		/// </summary>
		/// <param name="loggedInUserId">User that completes the action.</param>
		/// <param name="postGLRunId">The post GL run.</param>
		/// <returns>The list of transactions.</returns>
		public IDataReader PostGLRunTransactionList(int loggedInUserId, int postGLRunId)
		{
            // This returns an open reader over the transactions of one run, selected by school and
            // run ID. The caller must close the reader when done.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.post_gl_run_transaction_list"))
            {
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
				_db.AddInParameter(dbCommand, "@post_gl_run_id", DbType.Int32, postGLRunId);
				return _db.ExecuteReader(dbCommand);
            }
		}
    }
}
