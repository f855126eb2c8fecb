/*
 * Wraps the admissions stored procedures for one candidate record behind the provider's data
 * interfaces. Each method builds one command on the shared _db database object, fills its
 * parameters and runs it once inside a using block. Every command carries the provider's SchoolId
 * as @school_id, so callers never pass the school themselves. Reads hand back an open IDataReader,
 * saves return the record id either as the scalar result or through an @new_id output parameter,
 * and deletes return nothing. Beyond _db and SchoolId the methods share no state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces.nAdmissions;


namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase
                                     , IDbDataProvider
                                     , IDbDataProviderForAthletics
                                     , IDbDataProviderForAuthorization
                                     , IDbDataProviderForCalendar
                                     , IDbDataProviderForAddress
                                     , IDbDataProviderForEducation
                                     , IDbDataProviderForEmergencyContact
                                     , IDbDataProviderForMedia
                                     , IDbDataProviderForOccupation
                                     , IDbDataProviderForPhone
                                     , IDbDataProviderForRelationship
                                     , IDbDataProviderForRole
                                     , IDbDataProviderForSchoolInfo
                                     , IDbDataProviderForSecurity
                                     , IDbDataProviderForUser
                                     , IDbDataProviderForVendor
                                     , IDbDataProviderForCM
                                     , IDbDataProviderForCMPhoto
                                     , IDbDataProviderForAudio
                                     , IDbDataProviderForVideo
                                     , IDbDataProviderForPoll
                                     , IDbDataProviderForTrivia
                                     , IDbDataProviderForListManager
                                     , IDbDataProviderForPushpage
                                     , IDbDataProviderForStyle
                                     , IDbDataProviderForUserFiles
                                     , IDbDataProviderForGroups
                                     , IDbDataProviderForNotification
                                     , IDbDataProviderForSearch
                                     , IDbDataProviderForAssignment
                                     , IDbDataProviderForPortal
                                     , IDbDataProviderForPerformanceHistory
                                     , IDbDataProviderForMessagePodium
                                     , IDbDataProviderForMessage
                                     , IDbDataProviderForText
                                     , IDbDataProviderForNews
                                     , IDbDataProviderForEvents
                                     , IDbDataProviderForMobile
                                     , IDbDataProviderForSchedule
                                     , IDbDataProviderForAnnouncement
                                     , IDbDataProviderForFormsCommerce
                                     , IDbDataProviderForDirectory
                                     , IDbDataProviderForAttendance
                                     , IDbDataProviderForLink
                                     , IDbDataProviderForDownload
                                     , IDbDataProviderForImpersonate
                                     , IDbDataProviderForWhConsole
                                     , IDbDataProviderForP3Engine
                                     , IDbDataProviderForGradeBook
                                     , IDbDataProviderForReport
                                     , IDbDataProviderForDV
                                     , IDbDataProviderForAssignmentType
                                     , IDbDataProviderForGrading
                                     , IDbDataProviderForDataDirect
                                     , IDbDataProviderForSyllabus
                                     , IDbDataProviderForGradingRubric
                                     , IDbDataProviderForExpectations
                                     , IDbDataProviderForNewsComment
                                     , IDbDataProviderForTopic
                                     , IDbDataProviderForBroadcast
                                     , IDbDataProviderForOfficialNote
                                     , IDbDataProviderForWidget
                                     , IDbDataProviderForPageEngine
                                     , IDbDataProviderForDiscussion
                                     , IDbDataProviderForAdmissions
                                     , IDbDataProviderForRssReader
                                     , IDbDataProviderForGuidedTour
                                     , IDbDataProviderForOnlineSignup
                                     , IDbDataProviderForOnlineApplication
                                     , IDbDataProviderForList
                                     , IDbDataProviderForFaq
                                     , IDbDataProviderForOffer
                                     , IDbDataProviderForContent
                                     , IDbDataProviderForFormContentType
                                     , IDbDataProviderForAffinity
                                     , IDbDataProviderForAnnualFund
                                     , IDbDataProviderForBusinessIndex
                                     , IDbDataProviderForSchool
                                     , IDbDataProviderForResourceBoard
                                     , IDbDataProviderForEmergencyBulletin
                                     , IDbDataProviderForPlayingField
                                     , IDbDataProviderForMonitorTeam
                                     , IDbDataProviderForEnrollment
                                     , IDbDataProviderForIntermediateLM
                                     , IDbDataProviderForLearningProfile
                                     , IDbDataProviderForAssessment
                                     , IDbDataProviderForEnrollmentContract
                                     , IDbDataProviderForAward
                                     , IDbDataProviderForAdmissionsTest
                                     , IDbDataProviderForScheduleMaker
                                     , IDbDataProviderForDuplicateUsers
                                     , IDbDataProviderForLogging
                                     , IDbDataProviderForBulletinBoard
                                     , IDbDataProviderForAppTester
                                     , IDbDataProviderForAdmChecklist
                                     , IDbDataProviderForInquiry
                                     , IDbDataProviderForPeopleFinder
                                     , IDbDataProviderForAssignmentCenter
                                     , IDbDataProviderForGroupPageAccess
                                     , IDbDataProviderForScoreboardSettings
                                     , IDbDataProviderForTestScores
                                     , IDbDataProviderForInterests
                                     , IDbDataProviderForProspectChecklist
                                     , IDbDataProviderPreferenceSetting
                                     , IDbDataProviderForAdmProcessFile
                                     , IDbDataProviderForEEConnect
                                     , IDbDataProviderForAdmNeedsChecklist
                                     , IDbDataProviderForVenue
                                     , IDbDataProviderForSchoolForm
                                     , IDbDataProviderForMedical
                                     , IDbDataProviderForTransferSchool
                                     , IDbDataProviderForGoogleApi
                                     , IDbDataProviderForPersonnelTypes
                                     , IDbDataProviderForRegister
                                     , IDbDataProviderForDorm
                                     , IDbDataProviderForFinancials
                                     , IDbDataProviderForPaymentServices
                                     , IDbDataProviderForCustomFields
                                     , IDbDataProviderForLti
                                     , IDbDataProviderForConduct
                                     , IDbDataProviderForFilterableViews
                                     , IDbDataProviderForAdvisory
                                     , IDbDataProviderForConnectRE
                                     , IDbDataProviderForBackgroundJobs
                                     , IDbDataProviderForAdmProfileSettings
                                     , IDbDataProviderForSmartTuition
                                     , IDbDataProviderForSsatb
    {

        // Both filters are sent as given; unlike the decision and status reads, neither nullable
        // value is wrapped in cNull.GetNull before it is added.
        public IDataReader ProspectApplicationGet(int? prospectInstanceId, int? appPk = null)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_applications_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, appPk);

                // The reader outlives this using block, because disposing the command does not
                // close a reader already returned. The caller owns it and must dispose it to
                // release the connection it holds.
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes one application row and returns its id, taken from the first column of the first
        // row the procedure sends back.
        public int ProspectApplicationSave(IProspectApplication application)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_applications_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_applications_id", DbType.Int32, application.ProspectApplicationId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, application.ProspectInstanceId);
                _db.AddInParameter(cmd, "@description", DbType.String, application.Description);
                _db.AddInParameter(cmd, "@upload_source", DbType.Int32, application.UploadSource);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, application.last_modify_user_id);
                // AttachmentFile is dereferenced while the parameters are built, so an application
                // whose AttachmentFile is null throws NullReferenceException before any database
                // call is made.
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(application.AttachmentFile.Attachment));

                // The direct cast unboxes the scalar. If the procedure returns no rows,
                // ExecuteScalar gives null and the cast throws NullReferenceException. A DBNull or
                // non-int value throws InvalidCastException instead.
                var newApplicationId = (int)_db.ExecuteScalar(cmd);

                return newApplicationId;
            }
        }

        // Writes the data string of a single field block under the given application id, which is
        // sent as @oa_application_id to an oa_ procedure rather than an si_adm_ one. Each call
        // covers one block, so saving several blocks takes one call per block.
        public void ProspectApplicationDataSave(int prospectApplicationId, int loggedInUserId, int fieldBlockId, string data)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_application_data_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, prospectApplicationId);
                _db.AddInParameter(cmd, "@oa_field_block_id", DbType.Int32, fieldBlockId);
                _db.AddInParameter(cmd, "@data", DbType.String, data);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Deletes by application id within the school and records loggedInUserId as the last
        // modifier. The affected-row count from ExecuteNonQuery is discarded, so the caller is not
        // told whether a row existed.
        public void ProspectApplicationDelete(int prospectApplicationId, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_applications_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_applications_id", DbType.Int32, prospectApplicationId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // prospectInstanceId is required, while decisionId, publishInd and userId are optional
        // filters wrapped in cNull.GetNull. decisionId binds to @decision_id, which
        // ProspectDecisionSave fills from AdmDecisionId, not from DecisionId.
        public IDataReader ProspectDecisionGet(int prospectInstanceId, int? decisionId, int? publishInd, int? userId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_decisions_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@decision_id", DbType.Int32, cNull.GetNull(decisionId));
                _db.AddInParameter(cmd, "@publish_ind", DbType.Int32, cNull.GetNull(publishInd));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns the saved decision's id from the @new_id output parameter rather than a scalar
        // result. Property and parameter names differ: DecisionId goes to @decision_made_id,
        // CandDecisionId to @decision_acknowledgement_id, DeclinedId to @reason_declined_id and
        // ChosenSchool to @transfer_school_id.
        public int ProspectDecisionSave(IProspectDecision decision)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_decision_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, decision.ProspectInstanceId);
                // This is the same key that ProspectDecisionDelete takes as decisionId; both bind
                // it to @decision_made_id.
                _db.AddInParameter(cmd, "@decision_made_id", DbType.Int32, decision.DecisionId);
                _db.AddInParameter(cmd, "@decision_id", DbType.Int32, decision.AdmDecisionId);
                _db.AddInParameter(cmd, "@decision_date", DbType.DateTime, cNull.GetNull(decision.AdmDecisionDate));
                _db.AddInParameter(cmd, "@decision_acknowledgement_id", DbType.Int32, decision.CandDecisionId);
                _db.AddInParameter(cmd, "@candidate_decision_date", DbType.DateTime, cNull.GetNull(decision.CandDecisionDate));
                _db.AddInParameter(cmd, "@reason_declined_id", DbType.Int32, decision.DeclinedId);
                _db.AddInParameter(cmd, "@transfer_school_id", DbType.Int32, decision.ChosenSchool);
                _db.AddInParameter(cmd, "@publish_date", DbType.DateTime, cNull.GetNull(decision.PublishDate));
                _db.AddInParameter(cmd, "@expire_date", DbType.DateTime, cNull.GetNull(decision.ExpireDate));
                // @attach_edit is always true on this path, whereas ProspectCommunicationSave
                // always sends false; neither can be changed by the caller.
                _db.AddInParameter(cmd, "@attach_edit", DbType.Boolean, true);
                // AttachmentFile must be non-null here too, since its Attachment is read while the
                // parameters are built.
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(decision.AttachmentFile.Attachment));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(decision.DecisionComment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, decision.last_modify_user_id);
                // @onBoard_ind is fixed at 1, the same value ProspectCommunicationDelete sends.
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);
                // The checklist item id, its status and its status date travel in the same command
                // as the decision, so one procedure execution receives both.
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(decision.ChecklistItemId));
                _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(decision.ChecklistItemStatus));
                _db.AddInParameter(cmd, "@checklist_item_status_date", DbType.DateTime, cNull.GetNull(decision.ChecklistItemStatusDate));
                // The size of 4 bytes matches an Int32. The value can only be read after the
                // command has run.
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                // This is read only after ExecuteNonQuery. If a procedure path leaves @new_id as
                // DBNull, Convert.ToInt32 throws InvalidCastException instead of returning an id.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id"));
            }
        }

        // decisionId is bound to @decision_made_id, the key ProspectDecisionSave takes from
        // DecisionId. masterUserId is recorded as the last modifier.
        public void ProspectDecisionDelete(int decisionId, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_decision_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@decision_made_id", DbType.Int32, decisionId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Data reader for Prospect status
        /// </summary>
        public IDataReader ProspectStatusHistoryGet(int userId, int? prospectInstanceId)
        {
            // userId is always sent, while prospectInstanceId is optional and goes through
            // cNull.GetNull. Callers can therefore ask for one candidate instance's history or
            // leave that filter unset.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_status_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, cNull.GetNull(prospectInstanceId));

                return _db.ExecuteReader(cmd);
            }
        }



        /// <summary>
        /// CONNECTIONS TAB DATA
        /// </summary>
        public IDataReader ProspectConnectionsGet(int prospectInstanceId, int? pk)
        {
            // pk is sent unwrapped as @prospect_connections_id, unlike the GetNull-wrapped filters
            // in the decision and status reads.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_connections_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@prospect_connections_id", DbType.Int32, pk);

                return _db.ExecuteReader(cmd);
            }
        }

        // Returns the connection's id as the scalar result, so the same cast rules as in
        // ProspectApplicationSave apply. ConnectionsType, ConnectionsRelType and SpecialRelType
        // are all dereferenced, so each must be non-null even when its id is optional.
        public int ProspectConnectionsSave(IProspectConnections connections)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_connections_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, connections.ProspectInstanceId);
                _db.AddInParameter(cmd, "@prospect_connections_id", DbType.Int32, connections.ConnectionsId);
                // The connection type id is sent as is, while the relationship type and special
                // relationship ids are wrapped in cNull.GetNull.
                _db.AddInParameter(cmd, "@connections_type_id", DbType.Int32, connections.ConnectionsType.ConnectionsTypeId);
                _db.AddInParameter(cmd, "@connections_rel_type_Id", DbType.Int32, cNull.GetNull(connections.ConnectionsRelType.ConnectionsRelTypeId));
                // This @special_relationship_id is the same parameter that
                // HistoricConnectionsDelete uses to delete a special relationship.
                _db.AddInParameter(cmd, "@special_relationship_id", DbType.Int32, cNull.GetNull(connections.SpecialRelType.SpecialRelId));
                _db.AddInParameter(cmd, "@name", DbType.String, cNull.GetNull(connections.Name));
                _db.AddInParameter(cmd, "@maiden_name", DbType.String, cNull.GetNull(connections.MaidenName));
                _db.AddInParameter(cmd, "@dates_attended", DbType.String, cNull.GetNull(connections.DatesAttended));
                _db.AddInParameter(cmd, "@grad_year", DbType.Int32, cNull.GetNull(connections.GradYear));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(connections.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, connections.last_modify_user_id);

                var newConnectionsId = (int)_db.ExecuteScalar(cmd);

                return newConnectionsId;
            }
        }

        // Deletes by @prospect_connections_id, the parameter ProspectConnectionsSave also uses for
        // the connection id. Special relationships are removed through HistoricConnectionsDelete
        // instead.
        public void ProspectConnectionsDelete(int connectionsId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_connections_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_connections_id", DbType.Int32, connectionsId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// This deletes special relationships that were added through the Communication and Events tab of the admissions module on the candidate dashboard.
        /// </summary>
        public void HistoricConnectionsDelete(int relId, int userId)
        {
            // relId becomes @special_relationship_id and userId becomes @user_id. Unlike the other
            // deletes, no @last_modify_user_id is sent.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_special_relationship_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@special_relationship_id", DbType.Int32, relId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// COMMUNICATION TAB DATA
        /// </summary>
        public IDataReader ProspectCommunicationGet(int prospectInstanceId)
        {
            // Lists all communication entries of a candidate instance through the plural
            // procedure, with @checklist_item_id fixed at 0. The two-argument overload below reads
            // a single entry through a different, singular procedure.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_communications_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, 0);

                return _db.ExecuteReader(cmd);
            }
        }

        // Only ProspectInstanceId and CommunicationId are read from the communication, so both
        // must be set and the object must be non-null. loggedInUserId is recorded as the last
        // modifier.
        public void ProspectCommunicationDelete(IProspectCommunication communication, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_communication_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, communication.ProspectInstanceId);
                _db.AddInParameter(cmd, "@communication_id", DbType.Int32, communication.CommunicationId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // @onBoard_ind is fixed at 1, matching ProspectDecisionSave.
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns the entry's id from @new_id after execution, as ProspectDecisionSave does.
        // DeliveryMethodType and AttachmentFile must be non-null because their members are read
        // while the parameters are built.
        public int ProspectCommunicationSave(IProspectCommunication communication)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_communication_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, communication.ProspectInstanceId);
                // This is the only id in these methods routed through cNull.ConvertNullToZero
                // instead of cNull.GetNull.
                _db.AddInParameter(cmd, "@communication_id", DbType.Int32, cNull.ConvertNullToZero(communication.CommunicationId));
                _db.AddInParameter(cmd, "@delivery_method_type_id", DbType.Int32, communication.DeliveryMethodType.Id);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(communication.ChectListItemId));
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, cNull.GetNull(communication.JobId));
                _db.AddInParameter(cmd, "@contact_date", DbType.DateTime, cNull.GetNull(communication.ContactDate));
                _db.AddInParameter(cmd, "@contact_by", DbType.Int32, cNull.GetNull(communication.ContactBy));
                _db.AddInParameter(cmd, "@subject", DbType.String, cNull.GetNull(communication.Subject));
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(communication.AttachmentFile.Attachment));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(communication.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, communication.last_modify_user_id);
                // @attach_edit is always false here, in contrast to the true that
                // ProspectDecisionSave sends.
                _db.AddInParameter(cmd, "@attach_edit", DbType.Boolean, cNull.GetNull(false));
                _db.AddInParameter(cmd, "@comm_log_id", DbType.Int32, cNull.GetNull(communication.CommLogId));
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                // As in ProspectDecisionSave, the output is read only after ExecuteNonQuery. A
                // DBNull value makes Convert.ToInt32 throw rather than return an id.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id"));
            }
        }

        // Reads one communication entry by its id within the candidate instance, using the
        // singular procedure rather than the list procedure of the one-argument overload.
        public IDataReader ProspectCommunicationGet(int prospectInstanceId, int communicationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_communication_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@communication_id", DbType.Int32, communicationId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// EVENTS TAB DATA
        /// </summary>
        public IDataReader ProspectEventGet(int prospectInstanceId, int? pk)
        {
            // pk is sent unwrapped as @si_adm_prospect_event_id, mirroring how
            // ProspectConnectionsGet passes its pk.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_event_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@si_adm_prospect_event_id", DbType.Int32, pk);

                return _db.ExecuteReader(cmd);
            }
        }

        // Returns the event's id as the scalar result, so an empty or non-int result throws on the
        // cast. EventType must be non-null because its id is read.
        public int ProspectEventSave(IProspectEvent events)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_event_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, events.ProspectInstanceId);
                _db.AddInParameter(cmd, "@si_adm_prospect_event_id", DbType.Int32, events.EventId);
                _db.AddInParameter(cmd, "@si_adm_event_type_id", DbType.Int32, events.EventType.EventTypeId);
                // EventDate is not passed through cNull.GetNull, unlike the other optional fields
                // on this path.
                _db.AddInParameter(cmd, "@event_date", DbType.DateTime, events.EventDate);
                _db.AddInParameter(cmd, "@event_name", DbType.String, cNull.GetNull(events.EventName));
                // Registered and Attended use cNull.GetNull_Obsolete<bool> rather than GetNull;
                // these are the only uses of that helper in these methods.
                _db.AddInParameter(cmd, "@registered", DbType.Boolean, cNull.GetNull_Obsolete<bool>(events.Registered));
                _db.AddInParameter(cmd, "@attended", DbType.Boolean, cNull.GetNull_Obsolete<bool>(events.Attended));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(events.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, events.last_modify_user_id);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, cNull.GetNull(events.ChecklistItemId));
                _db.AddInParameter(cmd, "@checklist_item_status", DbType.Int32, cNull.GetNull(events.ChecklistItemStatus));
                // The status date parameter is named @checklist_status_date here but
                // @checklist_item_status_date in ProspectDecisionSave. Each name must match its
                // own procedure.
                _db.AddInParameter(cmd, "@checklist_status_date", DbType.DateTime, cNull.GetNull(events.ChecklistItemStatusDate));

                var newEventId = (int)_db.ExecuteScalar(cmd);

                return newEventId;
            }
        }

        // Only EventId and ProspectInstanceId are read from the event, so prospectEvent must be
        // non-null. masterUserId is a plain int but is still passed through cNull.GetNull.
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

        // userId and applicationCategoryId are always sent. The template description, both dates
        // and jobId are optional filters wrapped in cNull.GetNull, and jobId binds to @log_id.
        public IDataReader MailMergeJobsGet(int userId, int applicationCategoryId, DateTime? fromDate, DateTime? toDate, string template, int? jobId)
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

        // @template_style is fixed at 0, so this method cannot request any other template style.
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
    }
}
