/*
 * Maps admissions prospect-event, admissions-checklist and mail-merge operations onto SQL Server
 * stored procedures through the Enterprise Library Database object held in _db. Each method
 * follows the same shape. It builds a stored-procedure command, binds the shared SchoolId first so
 * the call is scoped to the current school, binds values taken from the passed business object,
 * then executes. Reads hand back an open IDataReader or a filled DataSet. Saves report the new or
 * existing key either as a scalar result or through an @return_id output parameter read after
 * execution. Several checklist writes take an apply-options object that decides whether extra
 * prospect-update parameters are bound at all.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using System.Data.Common;
using System.Collections.Generic;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,
        IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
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
        IDbDataProviderForSecurity, IDbDataProviderForUser,
        IDbDataProviderForVendor,
        
        // DAL Interface
        IDbDataProviderForCM, IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
        IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
        IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups,
        IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment,
        IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage, IDbDataProviderForText,
        IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile,
        IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce,
        IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
        IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, 
        IDbDataProviderForDV,
        IDbDataProviderForAssignmentType, IDbDataProviderForGrading, 
        IDbDataProviderForDataDirect,
        IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication,
        IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
        IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin,
        IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment,
        IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
        IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest,
        IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging,
        IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry,
        IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings,
        IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect,
        IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool
    {
        #region Admissions
        #region Prospect Event
        // Inserts or updates one prospect event and returns the integer the procedure selects as
        // its first column. Optional fields go through cNull helpers while the ids, event type,
        // date and modifying user are bound as they are. events.EventType must be non-null, or
        // reading EventTypeId throws before any database call.
        public int ProspectEventSave(IProspectEvent events)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_event_save"))
            {

                // SchoolId is read from the provider instance, not from the event, so the school
                // scope is fixed by whichever provider this call runs on.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, events.ProspectInstanceId);
                _db.AddInParameter(cmd, "@si_adm_prospect_event_id", DbType.Int32, events.EventId);
                _db.AddInParameter(cmd, "@si_adm_event_type_id", DbType.Int32, events.EventType.EventTypeId);
                _db.AddInParameter(cmd, "@event_date", DbType.DateTime, events.EventDate);
                _db.AddInParameter(cmd, "@event_name", DbType.String, cNull.GetNull(events.EventName));
                _db.AddInParameter(cmd, "@registered", DbType.Boolean, cNull.GetNull_Obsolete<bool>(events.Registered));
                _db.AddInParameter(cmd, "@attended", DbType.Boolean, cNull.GetNull_Obsolete<bool>(events.Attended));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(events.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, events.last_modify_user_id);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(events.ChecklistItemId));
                _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(events.ChecklistItemStatus));
                _db.AddInParameter(cmd, "@checklist_status_date", DbType.DateTime, cNull.GetNull(events.ChecklistItemStatusDate));

                // The cast unboxes the scalar, so the procedure must return a non-null Int32. A
                // null first column throws NullReferenceException here and a different numeric
                // type throws InvalidCastException, instead of returning a code.
                int code = (int)_db.ExecuteScalar(cmd);

                return code;
            }
        }

        // Removes a prospect event identified by both its event id and its prospect instance id,
        // recording masterUserId as the modifying user. Nothing is returned, so a missing row only
        // surfaces if the procedure itself raises an error.
        public void ProspectEventDelete(IProspectEvent prospectEvent, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_event_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@si_adm_prospect_event_id", DbType.Int32, prospectEvent.EventId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectEvent.ProspectInstanceId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Checklist
        // Returns checklist rows for the school with onboard filtering fixed to IncludeAll, and
        // passes a null checklistId or searchText through cNull.GetNull. The command is disposed
        // by the using block while the reader is handed back. The connection stays open until the
        // caller closes or disposes that reader, which is the caller's responsibility.
        public IDataReader AdmChecklistListGet(int? checklistId, string searchText, bool? inactive)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, cNull.GetNull(checklistId));
                _db.AddInParameter(cmd, "@search_text", DbType.String, cNull.GetNull(searchText));
                // @inactive is bound only when a value was given. For null it is left off the call
                // entirely, so the procedure's own handling of an absent argument decides whether
                // inactive checklists appear.
                if (inactive != null)
                    _db.AddInParameter(cmd, "@inactive", DbType.Boolean, inactive.Value);
                return _db.ExecuteReader(cmd);
            }
        }

        // Creates a copy of an existing checklist under the name and sort order on the passed
        // object. It returns the id the procedure writes to @return_id, which callers should use
        // as the key of the copy.
        public int AdmChecklistCopy(IAdmChecklist checklist, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_copy"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklist.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklist.SortOrder));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@onboard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                // Size 4 matches the four bytes of an Int32 output value.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                // Output values are only available after ExecuteNonQuery completes.
                // Convert.ToInt32 throws InvalidCastException if the procedure leaves @return_id
                // as DBNull.
                int returnId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
                return returnId;
            }
        }

        // Inserts or updates a checklist header. A null ChecklistId is sent as 0; for example, a
        // new checklist with ChecklistId null binds @checklist_id = 0, and the stored key comes
        // back through @return_id.
        public int AdmChecklistSave(IAdmChecklist checklist)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklist.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklist.SortOrder));
                // The checklist XML and the year and grade lists are always sent as DBNull, and
                // @update_prospects is always false. Saving the header therefore never pushes
                // changes to existing prospects; that path exists only on the step, item and sort
                // saves below.
                _db.AddInParameter(cmd, "@checklist_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklist.last_modify_user_id);
                _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@years_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@grades_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, checklist.InactiveInd);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                int returnId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
                return returnId;
            }
        }

        // Deletes a whole checklist by id. A null ChecklistId is not replaced by 0 here, as it is
        // in AdmChecklistSave, but bound as it stands.
        public void AdmChecklistDelete(IAdmChecklist checklist, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklist.ChecklistId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.ExecuteNonQuery(cmd);
            }
        }
        // Reads the school's checklist status types. The caller must close the returned reader.
        public IDataReader AdmChecklistStatusListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_status_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Replaces the status type list from one XML document. The other XML arguments in this
        // file are bound as DbType.String, but this one is typed DbType.Xml, so it reaches the
        // procedure as an xml-typed value.
        public void AdmChecklistStatusListUpdate(string typesXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_status_types_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, typesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        // Inserts or updates one checklist step and returns its key through @return_id. A null
        // ChecklistStepId is sent as 0 to mark a new step.
        public int AdmChecklistStepSave(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_step_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStep.ChecklistStepId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistStep.ChecklistId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklistStep.ChecklistStepDesc);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklistStep.SortOrder));
                _db.AddInParameter(cmd, "@status_change", DbType.Int32, cNull.GetNull(checklistStep.StatusChange));
                _db.AddInParameter(cmd, "@new_status_type_id", DbType.Int32, cNull.GetNull(checklistStep.NewStatusTypeId));
                _db.AddInParameter(cmd, "@required", DbType.Boolean, checklistStep.Required);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistStep.last_modify_user_id);
                // When ApplyToCandidates is false, @update_prospects, @years_xml and @grades_xml
                // are omitted rather than sent as false and null. The procedure then uses whatever
                // it does when those arguments are absent. The same pattern repeats in the step
                // delete, item save and item delete.
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                // @status_update is always false here, whatever StatusChange and NewStatusTypeId
                // hold above, and onboard filtering is fixed to IncludeAll.
                _db.AddInParameter(cmd, "@status_update", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                int returnId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
                return returnId;
            }
        }
        // Deletes a single step through the same procedure used for whole-checklist deletes:
        // @checklist_id is sent as DBNull and the step id names the target. ChecklistStepId.Value
        // throws InvalidOperationException when the step has no id, so only saved steps can be
        // passed.
        public void AdmChecklistStepDelete(IAdmChecklistStep checklistStep, IAdmChecklistCandidateApply applyOptions, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStep.ChecklistStepId.Value);
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.ExecuteNonQuery(cmd);
            }
        }
        // Saves a new ordering of steps and items for one checklist from SortXml. Unlike the step
        // and item methods, @update_prospects is always bound, true or false, and only the year
        // and grade lists depend on it. CandidateApplyOptions must be non-null, or reading it
        // throws.
        public void AdmChecklistStepItemSortSave(IAdmChecklistStepSort checklistSort)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_step_item_sort"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistSort.ChecklistId);
                _db.AddInParameter(cmd, "@step_item_xml", DbType.String, checklistSort.SortXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistSort.last_modify_user_id);
                _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, checklistSort.CandidateApplyOptions.ApplyToCandidates);
                if (checklistSort.CandidateApplyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, checklistSort.CandidateApplyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, checklistSort.CandidateApplyOptions.GradesXML);
                }

                _db.ExecuteNonQuery(cmd);
            }
        }
        // Loads checklist details as a DataSet, which is filled and disconnected before returning,
        // so unlike the reader methods nothing is left open for the caller. A null checklistStepId
        // goes through cNull.GetNull, leaving the procedure to decide which steps come back.
        public DataSet AdmChecklistDetailsGet(Int32 checklistId, int? checklistStepId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_details_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, cNull.GetNull(checklistStepId));

                return _db.ExecuteDataSet(cmd);
            }
        }
        // Reads checklist items for a given checklist and step, with checklistItemId optional
        // through cNull.GetNull. The caller must close the returned reader.
        public IDataReader AdmChecklistItemGet(int checklistId, int checklistStepId, int? checklistItemId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistStepId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(checklistItemId));

                return _db.ExecuteReader(cmd);
            }
        }
        // Inserts or updates one checklist item and returns its key through @return_id, sending a
        // null ChecklistItemId as 0. Every item property is bound on each save, so callers must
        // fill the whole object, not only the changed fields.
        public int AdmChecklistItemSave(IAdmChecklistItem checklistItem, IAdmChecklistCandidateApply applyOptions)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, checklistItem.ChecklistStepId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklistItem.ChecklistItemId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@short_description", DbType.String, checklistItem.ChecklistItemDesc);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(checklistItem.SortOrder));
                // The due date is bound as DbType.Date, so only the date part of DateDue is
                // carried by this parameter.
                _db.AddInParameter(cmd, "@date_due", DbType.Date, cNull.GetNull(checklistItem.DateDue));
                _db.AddInParameter(cmd, "@reminder_type_id", DbType.Int32, cNull.GetNull(checklistItem.ReminderTypeId));
                _db.AddInParameter(cmd, "@reminder_days", DbType.Int32, checklistItem.ReminderDays);
                _db.AddInParameter(cmd, "@data_collection_type_id", DbType.Int32, checklistItem.DataCollectionTypeId);
                _db.AddInParameter(cmd, "@delivery_method_type_id", DbType.Int32, checklistItem.DeliveryMethodTypeId);
                _db.AddInParameter(cmd, "@required_ind", DbType.Boolean, checklistItem.Required);
                _db.AddInParameter(cmd, "@deleted", DbType.Boolean, checklistItem.Deleted);
                _db.AddInParameter(cmd, "@user_id_responsible", DbType.Int32, checklistItem.UserIdResponsible);
                _db.AddInParameter(cmd, "@adm_checklist_type_id", DbType.Int32, checklistItem.AdmChecklistTypeId);
                _db.AddInParameter(cmd, "@external_description", DbType.String, cNull.GetNull(checklistItem.ExternalDesc));
                _db.AddInParameter(cmd, "@publish", DbType.Boolean, checklistItem.Publish);
                _db.AddInParameter(cmd, "@publish_description", DbType.String, cNull.GetNull(checklistItem.PublishDesc));
                _db.AddInParameter(cmd, "@publish_link", DbType.String, cNull.GetNull(checklistItem.PublishLink));
                // AttachmentFile is dereferenced, so it must be non-null even when an item has no
                // attachment. Only its Attachment value goes through cNull.GetNull.
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(checklistItem.AttachmentFile.Attachment));
                _db.AddInParameter(cmd, "@allow_upload", DbType.Boolean, checklistItem.AllowUpload);
                _db.AddInParameter(cmd, "@family_notification", DbType.Boolean, checklistItem.FamilyNotification);
                _db.AddInParameter(cmd, "@family_reminder_type_id", DbType.Int32, checklistItem.FamilyReminderTypeId);
                // @family_reminder_days is left off the call when FamilyReminderDays has no value,
                // rather than being sent as null. @family_reminder_type_id above is always sent.
                if (checklistItem.FamilyReminderDays.HasValue)
                {
                    _db.AddInParameter(cmd, "@family_reminder_days", DbType.Int32, checklistItem.FamilyReminderDays.Value);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklistItem.last_modify_user_id);
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                int returnId = Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
                return returnId;
            }
        }
        // Deletes one checklist item. A null ChecklistItemId is sent as 0 rather than throwing,
        // unlike AdmChecklistStepDelete, which reads .Value and throws on a missing id.
        public void AdmChecklistItemDelete(IAdmChecklistItem checklistItem, IAdmChecklistCandidateApply applyOptions, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_checklist_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklistItem.ChecklistItemId.GetValueOrDefault(0));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                if (applyOptions.ApplyToCandidates)
                {
                    _db.AddInParameter(cmd, "@update_prospects", DbType.Boolean, applyOptions.ApplyToCandidates);
                    _db.AddInParameter(cmd, "@years_xml", DbType.String, applyOptions.YearsXML);
                    _db.AddInParameter(cmd, "@grades_xml", DbType.String, applyOptions.GradesXML);
                }
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads the item-to-category index. When checklistId is null, @checklist_id is omitted
        // instead of being sent as null. The caller must close the reader.
        public IDataReader AdmChecklistItemCategoryIndexGet(int? checklistId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_index_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (checklistId.HasValue)
                    _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, checklistId.Value);
                return _db.ExecuteReader(cmd);
            }
        }
        // Saves categories and item assignments in one procedure execution, so both XML documents
        // are applied by the same call. Both are bound as strings.
        public void AdmChecklistItemCategoryIndexUpdate(string categoryXml, string indexXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_xml", DbType.String, categoryXml);
                _db.AddInParameter(cmd, "@items_xml", DbType.String, indexXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        // Lists item categories for the school. The caller must close the returned reader.
        public IDataReader AdmChecklistItemCategoryListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_checklist_item_category_list_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region Mail Merge
        // Searches mail-merge job records for one user and application category. The date range,
        // template description and job id are optional, each passed through cNull.GetNull, and
        // jobId is bound to the @log_id parameter.
        public IDataReader MailMergeJobsGet(int userId, int applicationCategoryId,
            DateTime? fromDate, DateTime? toDate, string template, int? jobId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_job_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(cmd, "@template_description", DbType.String, cNull.GetNull(template));
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, cNull.GetNull(fromDate));
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, cNull.GetNull(toDate));
                _db.AddInParameter(cmd, "@log_id", DbType.Int32, cNull.GetNull(jobId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists mail-merge templates for an application category and user, with @template_style
        // fixed at 0 on every call.
        public IDataReader MailMergeTemplatesGet(int applicationCategoryId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_templates_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(cmd, "@template_style", DbType.Int32, 0);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #endregion
    }
}
