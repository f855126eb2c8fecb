/*
 * Wraps the admissions prospect stored procedures (checklists, uploads, reminders, applications,
 * decisions, status history, connections, communications and events) as methods of the data
 * provider. Each method follows the same path: get a stored-procedure command from _db, add
 * @school_id from the provider's SchoolId and then the call's own parameters, execute, and dispose
 * the command when its using block ends. Results come back in four shapes: a buffered DataSet, an
 * open IDataReader, an id from ExecuteScalar or an @new_id output parameter, or nothing. The
 * methods share only _db and SchoolId, and readers are handed back still open for the caller to
 * close.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,
                                     IDbDataProviderForAthletics,
                                     IDbDataProviderForAuthorization,
                                     IDbDataProviderForCalendar,
                                     IDbDataProviderForAddress,
                                     IDbDataProviderForEducation,
                                     IDbDataProviderForEmergencyContact,
                                     IDbDataProviderForMedia,
                                     IDbDataProviderForOccupation,
                                     IDbDataProviderForPhone,
                                     IDbDataProviderForRelationship,
                                     IDbDataProviderForRole,
                                     IDbDataProviderForSchoolInfo,
                                     IDbDataProviderForSecurity,
                                     IDbDataProviderForUser,
                                     IDbDataProviderForVendor,
                                     IDbDataProviderForCM,
                                     IDbDataProviderForCMPhoto,
                                     IDbDataProviderForAudio,
                                     IDbDataProviderForVideo,
                                     IDbDataProviderForPoll,
                                     IDbDataProviderForTrivia,
                                     IDbDataProviderForListManager,
                                     IDbDataProviderForPushpage,
                                     IDbDataProviderForStyle,
                                     IDbDataProviderForUserFiles,
                                     IDbDataProviderForGroups,
                                     IDbDataProviderForNotification,
                                     IDbDataProviderForSearch,
                                     IDbDataProviderForAssignment,
                                     IDbDataProviderForPortal,
                                     IDbDataProviderForPerformanceHistory,
                                     IDbDataProviderForMessagePodium,
                                     IDbDataProviderForMessage,
                                     IDbDataProviderForText,
                                     IDbDataProviderForNews,
                                     IDbDataProviderForEvents,
                                     IDbDataProviderForMobile,
                                     IDbDataProviderForSchedule,
                                     IDbDataProviderForAnnouncement,
                                     IDbDataProviderForFormsCommerce,
                                     IDbDataProviderForDirectory,
                                     IDbDataProviderForAttendance,
                                     IDbDataProviderForLink,
                                     IDbDataProviderForDownload,
                                     IDbDataProviderForImpersonate,
                                     IDbDataProviderForWhConsole,
                                     IDbDataProviderForP3Engine,
                                     IDbDataProviderForGradeBook,
                                     IDbDataProviderForReport,
                                     IDbDataProviderForDV,
                                     IDbDataProviderForAssignmentType,
                                     IDbDataProviderForGrading,
                                     IDbDataProviderForDataDirect,
                                     IDbDataProviderForSyllabus,
                                     IDbDataProviderForGradingRubric,
                                     IDbDataProviderForExpectations,
                                     IDbDataProviderForNewsComment,
                                     IDbDataProviderForTopic,
                                     IDbDataProviderForBroadcast,
                                     IDbDataProviderForOfficialNote,
                                     IDbDataProviderForWidget,
                                     IDbDataProviderForPageEngine,
                                     IDbDataProviderForDiscussion,
                                     IDbDataProviderForAdmissions,
                                     IDbDataProviderForRssReader,
                                     IDbDataProviderForGuidedTour,
                                     IDbDataProviderForOnlineSignup,
                                     IDbDataProviderForOnlineApplication,
                                     IDbDataProviderForList,
                                     IDbDataProviderForFaq,
                                     IDbDataProviderForOffer,
                                     IDbDataProviderForContent,
                                     IDbDataProviderForFormContentType,
                                     IDbDataProviderForAffinity,
                                     IDbDataProviderForAnnualFund,
                                     IDbDataProviderForBusinessIndex,
                                     IDbDataProviderForSchool,
                                     IDbDataProviderForResourceBoard,
                                     IDbDataProviderForEmergencyBulletin,
                                     IDbDataProviderForPlayingField,
                                     IDbDataProviderForMonitorTeam,
                                     IDbDataProviderForEnrollment,
                                     IDbDataProviderForIntermediateLM,
                                     IDbDataProviderForLearningProfile,
                                     IDbDataProviderForAssessnent,
                                     IDbDataProviderForEnrollmentContract,
                                     IDbDataProviderForAward,
                                     IDbDataProviderForAdmissionsTest,
                                     IDbDataProviderForScheduleMaker,
                                     IDbDataProviderForDuplicateUsers,
                                     IDbDataProviderForLogging,
                                     IDbDataProviderForBulletinBoard,
                                     IDbDataProviderForAppTester,
                                     IDbDataProviderForAdmChecklist,
                                     IDbDataProviderForInquiry,
                                     IDbDataProviderForPeopleFinder,
                                     IDbDataProviderForAssignmentCenter,
                                     IDbDataProviderForGroupPageAccess,
                                     IDbDataProviderForScoreboardSettings,
                                     IDbDataProviderForTestScores,
                                     IDbDataProviderForInterests,
                                     IDbDataProviderForProspectChecklist,
                                     IDbDataProviderPreferenceSetting,
                                     IDbDataProviderForAdmProcessFile,
                                     IDbDataProviderForEEConnect,
                                     IDbDataProviderForAdmNeedsChecklist,
                                     IDbDataProviderForVenue,
                                     IDbDataProviderForSchoolForm,
                                     IDbDataProviderForMedical,
                                     IDbDataProviderForTransferSchool
    {

        // Loads the checklist details for one prospect instance as a DataSet, which is fully read
        // before the method returns, so nothing stays open afterwards, unlike the reader-returning
        // methods below. publishInd is optional and goes through cNull.GetNull, while the prospect
        // instance id is required.
        public DataSet ProspectChecklistGet(int prospectInstanceId, int? publishInd)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_detail_get"))
            {
                // Each method in this class adds @school_id from SchoolId first, so every
                // procedure call carries the provider's school alongside its own keys.
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@publish_ind", DbType.Int32, cNull.GetNull(publishInd));
                return this._db.ExecuteDataSet(command);
            }
        }
        // Updates one checklist item of a prospect from the dates, comment and field-null list on
        // the item object. The checklist id, step id, dates-only flag and on-board value are fixed
        // by this method, so only the item's own fields vary between calls. The number returned is
        // the ChecklistItemId the caller supplied, read back after the procedure has run, not a
        // value produced by the database.
        public int ProspectChecklistItemUpdate(IProspectChecklistItem checklist)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_item_update"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                // Always sent as null, which leaves the prospect instance and checklist item id as
                // the only ids taken from the object.
                _db.AddInParameter(command, "@checklist_id", DbType.Int32, null);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, checklist.ProspectInstanceId);
                _db.AddInParameter(command, "@checklist_item_id", DbType.Int32, checklist.ChecklistItemId);
                _db.AddInParameter(command, "@date_completed", DbType.DateTime, cNull.GetNull(checklist.DateCompleted));
                _db.AddInParameter(command, "@date_waived", DbType.DateTime, cNull.GetNull(checklist.DateWaived));
                _db.AddInParameter(command, "@date_due", DbType.DateTime, cNull.GetNull(checklist.DateDue));
                _db.AddInParameter(command, "@date_requested", DbType.DateTime, cNull.GetNull(checklist.DateRequested));
                _db.AddInParameter(command, "@comment", DbType.String, cNull.GetNull(checklist.Comment));
                // Fixed at false on every call; callers have no way to set this flag through this
                // method.
                _db.AddInParameter(command, "@dates_only", DbType.Boolean, false);
                // Given DBNull.Value directly rather than going through cNull.GetNull, so the step
                // id is empty on every call.
                _db.AddInParameter(command, "@checklist_step_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, checklist.last_modify_user_id);
                // The FieldsToNull collection is first turned into one string by
                // cNull.ConvertToCommaSepString and then passed through cNull.GetNull, so the
                // procedure receives the whole list in a single string parameter.
                _db.AddInParameter(command, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(checklist.FieldsToNull)));
                // The IncludeAll constant is cast to its int value; ProspectDecisionSave and
                // ProspectCommunicationDelete send the same value.
                _db.AddInParameter(command, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                this._db.ExecuteNonQuery(command);
                // The update's own result is never read, so this only echoes the caller's id once
                // ExecuteNonQuery has returned without an exception.
                return checklist.ChecklistItemId.Value;
            }
        }
        // Sends checklistId to the procedure as the prospect instance's new checklist id, with
        // modifyUserId as the last modifying user. officerId is optional and goes through
        // cNull.GetNull, while the other three ids are required ints. Nothing is returned, so a
        // caller learns of a failure only through an exception from ExecuteNonQuery.
        public void ProspectChecklistChange(int prospectInstanceId, int checklistId, int modifyUserId, int? officerId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_change"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@new_checklist_id", DbType.Int32, checklistId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.AddInParameter(command, "@adm_officer_id", DbType.Int32, cNull.GetNull(officerId));
                this._db.ExecuteNonQuery(command);
            }
        }
        // Returns an open reader over the checklist items for one data-collection type of a
        // prospect instance, with dataCollectionPk as an optional extra key passed through
        // cNull.GetNull. The using block disposes the command, but the reader it produced stays
        // open, and the caller must close or dispose it to release the connection.
        public IDataReader ProspectDataCollectionPkItems(int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_data_collection_checklist_items"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@data_collection_type_id", DbType.Int32, dataCollectionTypeId);
                _db.AddInParameter(command, "@data_collection_pk", DbType.Int32, cNull.GetNull(dataCollectionPk));


                return this._db.ExecuteReader(command);
            }
        }
        // Saves an upload for a checklist item and returns an open reader over the procedure's
        // results instead of a single id. A null UploadId goes through cNull.GetNull.
        // AttachmentFile must be a non-null object because its Attachment is read here, and that
        // string is passed on as it is, without cNull.GetNull.
        public IDataReader ProspectUploadSave(IProspectChecklistUpload upload)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@si_adm_prospect_checklist_upload_id", DbType.Int32, cNull.GetNull(upload.UploadId));
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, upload.ProspectInstanceId);
                _db.AddInParameter(command, "@checklist_item_id", DbType.Int32, upload.ChecklistItemId);
                _db.AddInParameter(command, "@attachment", DbType.String, upload.AttachmentFile.Attachment);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, upload.last_modify_user_id);
                return this._db.ExecuteReader(command);
            }
        }
        // Reads the checklist reminders for the school as an open reader for the caller to close.
        // targetDate is sent as DbType.Date, the only parameter in this class typed that way; the
        // other date fields here use DbType.DateTime.
        public IDataReader ProspectChecklistReminderGet(DateTime targetDate)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.adm_prospect_checklist_reminder_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@target_date", DbType.Date, targetDate);
                return this._db.ExecuteReader(command);
            }

        }
        // Dismisses one reminder by sending the prospect instance, checklist, checklist item and
        // admissions officer ids from the reminder object, together with its last modifying user.
        // Any of these that is missing on the object is passed as it stands, because none of them
        // goes through cNull.GetNull.
        public void ProspectChecklistReminderDismiss(IProspectChecklistReminder reminder)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.adm_prospect_checklist_reminder_dismiss"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, reminder.ProspectInstanceId);
                _db.AddInParameter(command, "@checklist_id", DbType.Int32, reminder.ChecklistId);
                _db.AddInParameter(command, "@checklist_item_id", DbType.Int32, reminder.ChecklistItemId);
                _db.AddInParameter(command, "@admissions_officer_id", DbType.Int32, reminder.AdmOfficerId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, reminder.last_modify_user_id);
                this._db.ExecuteNonQuery(command);
            }
        }
        // Reads prospect applications as an open reader. Both ids are optional, and appPk defaults
        // to null. Both nullable values are handed to AddInParameter directly rather than through
        // cNull.GetNull, which the other optional values in this class use.
        public IDataReader ProspectApplicationGet(int? prospectInstanceId, int? appPk = null)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_applications_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@pk", DbType.Int32, appPk);
                return this._db.ExecuteReader(command);
            }
        }
        // Saves an application record and returns the id the procedure selects. Description,
        // upload source and modifying user are passed as they are. Only the attachment goes
        // through cNull.GetNull.
        public int ProspectApplicationSave(IProspectApplication application)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_applications_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_applications_id", DbType.Int32, application.ProspectApplicationId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, application.ProspectInstanceId);
                _db.AddInParameter(command, "@description", DbType.String, application.Description);
                _db.AddInParameter(command, "@upload_source", DbType.Int32, application.UploadSource);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, application.last_modify_user_id);
                // AttachmentFile must be non-null because its Attachment is read; the attachment
                // string itself may be null and goes through cNull.GetNull, whereas
                // ProspectUploadSave passes it directly.
                _db.AddInParameter(command, "@attachment", DbType.String, cNull.GetNull(application.AttachmentFile.Attachment));
                // ExecuteScalar returns the first column of the first row as an object, and the
                // (int) cast unboxes it. The procedure must therefore select an Int32: a null
                // result throws NullReferenceException, and another numeric type such as decimal
                // throws InvalidCastException instead of being converted.
                var id = (int) _db.ExecuteScalar(command);

                return id;
            }
        }
        // Stores the data string for one field block through the oa_application_data_save
        // procedure rather than an si_adm one. The method's prospectApplicationId argument is sent
        // under the procedure's @oa_application_id name, and the data string is passed without
        // cNull.GetNull.
        public void ProspectApplicationDataSave(int prospectApplicationId, int loggedInUserId, int fieldBlockId, string data)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.oa_application_data_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@oa_application_id", DbType.Int32, prospectApplicationId);
                _db.AddInParameter(command, "@oa_field_block_id", DbType.Int32, fieldBlockId);
                _db.AddInParameter(command, "@data", DbType.String, data);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                this._db.ExecuteNonQuery(command);
            }
        }
        // Deletes one prospect application by its id, passing loggedInUserId as the last modifying
        // user; nothing is returned.
        public void ProspectApplicationDelete(int prospectApplicationId, int loggedInUserId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_applications_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_applications_id", DbType.Int32, prospectApplicationId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(command);

            }
        }
        // Reads decisions for one prospect instance as an open reader. decisionId, publishInd and
        // userId are each optional and each goes through cNull.GetNull, so a caller can pass any
        // mix of them as null.
        public IDataReader ProspectDecisionGet(int prospectInstanceId, int? decisionId, int? publishInd, int? userId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_decisions_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@decision_id", DbType.Int32, cNull.GetNull(decisionId));
                _db.AddInParameter(command, "@publish_ind", DbType.Int32, cNull.GetNull(publishInd));
                _db.AddInParameter(command, "@user_id", DbType.Int32, cNull.GetNull(userId));
                return this._db.ExecuteReader(command);
            }
        }
        // Saves a decision and returns the id the procedure writes to its @new_id output
        // parameter. The mapping of names is not one to one: the object's DecisionId goes to
        // @decision_made_id, AdmDecisionId goes to @decision_id and CandDecisionId goes to
        // @decision_acknowledgement_id. Renaming either side means keeping these pairs aligned,
        // and ProspectDecisionDelete also sends its id as @decision_made_id.
        public int ProspectDecisionSave(IProspectDecision decision)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_decision_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, decision.ProspectInstanceId);
                _db.AddInParameter(command, "@decision_made_id", DbType.Int32, decision.DecisionId);
                _db.AddInParameter(command, "@decision_id", DbType.Int32, decision.AdmDecisionId);
                _db.AddInParameter(command, "@decision_date", DbType.DateTime, cNull.GetNull(decision.AdmDecisionDate));
                _db.AddInParameter(command, "@decision_acknowledgement_id", DbType.Int32, decision.CandDecisionId);
                _db.AddInParameter(command, "@candidate_decision_date", DbType.DateTime, cNull.GetNull(decision.CandDecisionDate));
                _db.AddInParameter(command, "@reason_declined_id", DbType.Int32, decision.DeclinedId);
                _db.AddInParameter(command, "@transfer_school_id", DbType.Int32, decision.ChosenSchool);
                _db.AddInParameter(command, "@publish_date", DbType.DateTime, cNull.GetNull(decision.PublishDate));
                _db.AddInParameter(command, "@expire_date", DbType.DateTime, cNull.GetNull(decision.ExpireDate));
                // Fixed at true on every decision save, whereas ProspectCommunicationSave sends
                // false.
                _db.AddInParameter(command, "@attach_edit", DbType.Boolean, true);
                // AttachmentFile must be a non-null object here as well, because its Attachment is
                // read before the call.
                _db.AddInParameter(command, "@attachment", DbType.String, cNull.GetNull(decision.AttachmentFile.Attachment));
                _db.AddInParameter(command, "@comment", DbType.String, cNull.GetNull(decision.DecisionComment));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, decision.last_modify_user_id);
                _db.AddInParameter(command, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // Size 4 is the byte width of an Int32. The output value exists only after
                // ExecuteNonQuery has run, so the read below must stay after the execute.
                _db.AddOutParameter(command, "@new_id", DbType.Int32, 4);
                this._db.ExecuteNonQuery(command);
                // Convert.ToInt32 accepts any numeric type the procedure writes, unlike the
                // unboxing casts used with ExecuteScalar in this class; a DBNull value still
                // throws InvalidCastException.
                return Convert.ToInt32(this._db.GetParameterValue(command, "@new_id"));
            }
        }
        // Deletes a decision by the id that ProspectDecisionSave sends as @decision_made_id, that
        // is, the DecisionId of an IProspectDecision and not its AdmDecisionId.
        public void ProspectDecisionDelete(int decisionId, int masterUserId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_decision_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@decision_made_id", DbType.Int32, decisionId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, masterUserId);
                this._db.ExecuteNonQuery(command);
            }
        }
        // Reads status history as an open reader for a required userId, with prospectInstanceId
        // optional and passed through cNull.GetNull.
        public IDataReader ProspectStatusHistoryGet(int userId, int? prospectInstanceId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_status_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, cNull.GetNull(prospectInstanceId));
                return this._db.ExecuteReader(command);
            }
        }

        // Reads connections for a prospect instance as an open reader; pk is an optional
        // connection id handed to AddInParameter directly, as in ProspectApplicationGet.
        public IDataReader ProspectConnectionsGet(int prospectInstanceId, int? pk)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_connections_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@prospect_connections_id", DbType.Int32, pk);
                return this._db.ExecuteReader(command);
            }
        }
        // Saves one connection and returns the id the procedure selects. ConnectionsType,
        // ConnectionsRelType and SpecialRelType must all be non-null objects, because their ids
        // are read here even when the relationship-type and special-relationship ids are null and
        // go through cNull.GetNull. A missing object throws NullReferenceException before the
        // database is called.
        public int ProspectConnectionsSave(IProspectConnections connections)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_connections_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, connections.ProspectInstanceId);
                _db.AddInParameter(command, "@prospect_connections_id", DbType.Int32, connections.ConnectionsId);
                _db.AddInParameter(command, "@connections_type_id", DbType.Int32, connections.ConnectionsType.ConnectionsTypeId);
                _db.AddInParameter(command, "@connections_rel_type_Id", DbType.Int32, cNull.GetNull(connections.ConnectionsRelType.ConnectionsRelTypeId));
                _db.AddInParameter(command, "@special_relationship_id", DbType.Int32, cNull.GetNull(connections.SpecialRelType.SpecialRelId));
                _db.AddInParameter(command, "@name", DbType.String, cNull.GetNull(connections.Name));
                _db.AddInParameter(command, "@maiden_name", DbType.String, cNull.GetNull(connections.MaidenName));
                _db.AddInParameter(command, "@dates_attended", DbType.String, cNull.GetNull(connections.DatesAttended));
                _db.AddInParameter(command, "@grad_year", DbType.Int32, cNull.GetNull(connections.GradYear));
                _db.AddInParameter(command, "@comment", DbType.String, cNull.GetNull(connections.Comment));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, connections.last_modify_user_id);
                // Uses the same unboxing cast as ProspectApplicationSave, so the selected value
                // must be an Int32 and not null.
                var id = (int)_db.ExecuteScalar(command);

                return id;
            }
        }
        // Deletes one connection by its id, passing loggedInUserId as the last modifying user.
        public void ProspectConnectionsDelete(int connectionsId, int loggedInUserId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_connections_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_connections_id", DbType.Int32, connectionsId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                this._db.ExecuteNonQuery(command);

            }
        }
        // Calls the special-relationship delete procedure rather than the connections one. relId
        // matches what ProspectConnectionsSave sends as @special_relationship_id from
        // SpecialRelType.SpecialRelId, and userId goes to @user_id rather than
        // @last_modify_user_id.
        public void HistoricConnectionsDelete(int relId, int userId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_special_relationship_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(command, "@special_relationship_id", DbType.Int32, relId);
                this._db.ExecuteNonQuery(command);

            }
        }
        // Reads a prospect instance's communications through the plural communications procedure,
        // with @checklist_item_id fixed at 0. The overload that also takes a communicationId calls
        // a different, singular procedure.
        public IDataReader ProspectCommunicationGet(int prospectInstanceId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_communications_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@checklist_item_id", DbType.Int32, 0);
                return this._db.ExecuteReader(command);
            }
        }
        // Deletes one communication. It takes the prospect instance and communication ids from the
        // object, but the modifying user from loggedInUserId rather than
        // communication.last_modify_user_id, and it sends the same IncludeAll on-board value as
        // the other admissions writes here.
        public void ProspectCommunicationDelete(IProspectCommunication communication, int loggedInUserId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_communication_delete"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, communication.ProspectInstanceId);
                _db.AddInParameter(command, "@communication_id", DbType.Int32, communication.CommunicationId);
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(command, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                this._db.ExecuteNonQuery(command);

            }
        }
        // Saves a communication and returns the @new_id output value. CommunicationId goes through
        // cNull.ConvertNullToZero rather than cNull.GetNull, the only field in this class handled
        // that way. DeliveryMethodType and AttachmentFile must be non-null objects because their
        // members are read.
        public int ProspectCommunicationSave(IProspectCommunication communication)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_communication_save"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, communication.ProspectInstanceId);
                _db.AddInParameter(command, "@communication_id", DbType.Int32, cNull.ConvertNullToZero(communication.CommunicationId));
                _db.AddInParameter(command, "@delivery_method_type_id", DbType.Int32, communication.DeliveryMethodType.Id);
                _db.AddInParameter(command, "@checklist_item_id", DbType.Int32, cNull.GetNull(communication.ChectListItemId));
                _db.AddInParameter(command, "@job_id", DbType.Int32, cNull.GetNull(communication.JobId));
                _db.AddInParameter(command, "@contact_date", DbType.DateTime, cNull.GetNull(communication.ContactDate));
                _db.AddInParameter(command, "@contact_by", DbType.Int32, cNull.GetNull(communication.ContactBy));
                _db.AddInParameter(command, "@subject", DbType.String, cNull.GetNull(communication.Subject));
                _db.AddInParameter(command, "@attachment", DbType.String, cNull.GetNull(communication.AttachmentFile.Attachment));
                _db.AddInParameter(command, "@comment", DbType.String, cNull.GetNull(communication.Comment));
                _db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, communication.last_modify_user_id);
                // Sent as false through cNull.GetNull, while ProspectDecisionSave sends true
                // directly.
                _db.AddInParameter(command, "@attach_edit", DbType.Boolean, cNull.GetNull(false));
                _db.AddInParameter(command, "@comm_log_id", DbType.Int32, cNull.GetNull(communication.CommLogId));
                _db.AddOutParameter(command, "@new_id", DbType.Int32, 4);
                this._db.ExecuteNonQuery(command);
                // As in ProspectDecisionSave, the output value is read only after ExecuteNonQuery
                // and converted with Convert.ToInt32.
                return Convert.ToInt32(this._db.GetParameterValue(command, "@new_id"));
            }
        }
        // Reads a single communication through the singular procedure; both the prospect instance
        // id and communicationId are required ints here, with no cNull.GetNull.
        public IDataReader ProspectCommunicationGet(int prospectInstanceId, int communicationId)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_communication_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@communication_id", DbType.Int32, communicationId);
                return this._db.ExecuteReader(command);
            }
        }
        // Reads events for a prospect instance as an open reader; pk goes to
        // @si_adm_prospect_event_id and, like the other pk arguments in this class, is passed to
        // AddInParameter without cNull.GetNull.
        public IDataReader ProspectEventGet(int prospectInstanceId, int? pk)
        {
            using (var command = this._db.GetStoredProcCommand("dbo.si_adm_prospect_event_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(command, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(command, "@si_adm_prospect_event_id", DbType.Int32, pk);
                return this._db.ExecuteReader(command);
            }
        }
    }
}
