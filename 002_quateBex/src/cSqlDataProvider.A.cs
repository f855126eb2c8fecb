/*
 * Reads and writes notification and portal data for the current school by running named stored
 * procedures through the shared _db database object. Every method follows one pattern: it builds a
 * stored-procedure command, attaches parameters, and then returns an open IDataReader, runs a
 * non-query, reads a scalar or reads an output parameter. Most calls scope themselves with the
 * SchoolId property, which reads cSchools.SchoolId. Several save methods take the school id from
 * the object being saved instead. No state is kept between calls beyond _db and that school id, so
 * the methods can be called in any order, and the caller owns every reader returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using clEnum;
using System.Diagnostics.CodeAnalysis;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nDataDirect;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using System.Data.SqlTypes;

namespace quateBex
{
    [ExcludeFromCodeCoverage]
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region Query Builder

        // Each method that sends @school_id from SchoolId scopes its query to whatever
        // cSchools.SchoolId holds at the moment of the call, because the getter reads it again on
        // every access instead of keeping a copy in this provider.
        public override int SchoolId { get { return cSchools.SchoolId; } }

        #endregion

        #region Notification (MessagePodium)

        // Returns the open reader from dbo.notif_category_get for one category in the current
        // school. The command is disposed on return, but the reader stays usable. The caller must
        // close it, which also releases the connection that Enterprise Library opened for it.
        public IDataReader NotificationCategoryGet(int categoryID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_category_get"))
            {
                _db.AddInParameter(cmd, "@school_id", System.Data.DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@notif_category_id", DbType.Int32, categoryID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes a category with two school ids. @school_id is always the current school, while
        // categorySchoolID is sent separately as @notif_category_school_id after passing through
        // cNull.GetNull. Nothing is returned.
        public void NotificationCategorySave(int categoryID, int categorySchoolID, string name, int lastModifyID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@notif_category_id", DbType.Int32, categoryID);
                _db.AddInParameter(cmd, "@notif_category_school_id", DbType.Int32, cNull.GetNull(categorySchoolID));
                _db.AddInParameter(cmd, "@category_name", DbType.String, name);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyID);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Sends only @message_id to dbo.notif_message_view, with no school id, unlike the reads
        // around it.
        public IDataReader NotificationMessageDefaultGet(int messageID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_message_view"))
            {
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageID);
                return _db.ExecuteReader(cmd);
            }
        }

        // NotificationMessageGet and NotificationRecipientsGet send the same five parameters in
        // the same order and differ only in the procedure; this one runs
        // dbo.notif_message_school_view. The context label and context value pass through
        // cNull.GetNull, while the action and type ids go as given.
        public IDataReader NotificationMessageGet(int actionID, int typeID, int contextLabelID, int contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_message_school_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, actionID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, typeID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                return _db.ExecuteReader(cmd);
            }
        }

        // Uses the same parameter set as NotificationMessageGet but runs
        // dbo.notif_message_admin_view, so both must change together if the key of a message
        // changes.
        public IDataReader NotificationRecipientsGet(int actionID, int typeID, int contextLabelID, int contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_message_admin_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, actionID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, typeID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves a school-level message under the same action, type and context key that
        // NotificationMessageGet reads with. Three values go as DbType.Xml: MessageXML as given,
        // and UserXML and RoleXML through cNull.GetNull. last_modify_user_id must have a value,
        // because .Value on an empty nullable throws InvalidOperationException before the
        // procedure runs.
        public void NotificationMessageSave(iNotificationMessage message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand( "dbo.notif_message_school_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, message.ActionID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, message.TypeID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(message.ContextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(message.ContextValue));
                _db.AddInParameter(cmd, "@action_description", DbType.String, message.Action);
                _db.AddInParameter(cmd, "@active", DbType.Boolean, message.Active);
                _db.AddInParameter(cmd, "@message", DbType.Xml, message.MessageXML);
                _db.AddInParameter(cmd, "@recipient", DbType.Xml, cNull.GetNull(message.UserXML));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, message.last_modify_user_id.Value);
                _db.AddInParameter(cmd, "@roles", DbType.Xml, cNull.GetNull(message.RoleXML));
                _db.ExecuteNonQuery(cmd);
            }
        }

        public IDataReader NotificationMessageUserGet(int userID, bool? appOnly)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_my_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                // When appOnly is null, @include_app_only is left off the command entirely. When
                // appOnly is true or false, it is sent.
                if (appOnly != null)
                    _db.AddInParameter(cmd, "@include_app_only", DbType.Boolean, cNull.GetNull(appOnly));
                return _db.ExecuteReader(cmd);
            }
        }

        // Stores one user's on or off choice for one message. The school comes from
        // message.school_id, not from SchoolId, so a message object built for another school
        // writes to that school.
        public void NotificationMessageUserSave(iNotificationMessage message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_my_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, message.UserID);
            	_db.AddInParameter(cmd, "@message_id", DbType.Int32, message.MessageID);
            	_db.AddInParameter(cmd, "@enable", DbType.Boolean, message.Enabled);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, message.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Forwards unchanged to NotificationOptionsView(int), so both names run the same procedure
        // and a change to one affects both.
        public IDataReader NotificationOptionView(int ActionID)
        {
            return NotificationOptionsView(ActionID);
        }

        // Returns the option rows for one action in the current school from
        // dbo.notif_action_option_view.
        public IDataReader NotificationOptionsView(int ActionID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Forwards to the parameterless NotificationOptionsView, which runs
        // dbo.notif_action_option_reminder.
        public IDataReader NotificationOptionsReminder()
        {
            return NotificationOptionsView();
        }

        // This overload shares its name with the action-scoped view above but runs a different
        // procedure, dbo.notif_action_option_reminder, and sends only the school id. Passing an
        // action id selects the other overload and therefore the other procedure.
        public IDataReader NotificationOptionsView()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_reminder"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        
        // Saves all of a user's option choices in one call as the @option XML value. The school
        // and user ids come from the option object itself rather than from SchoolId.
        public void NotificationOptionsSave(iNotificationOption message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_user_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, message.user_id);
                _db.AddInParameter(cmd, "@option", DbType.Xml, message.options);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, message.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Forwards unchanged to NotificationOptionsUserView.
        public IDataReader NotificationOptionUserView(int ActionID, int UserID)
        {
            return NotificationOptionsUserView(ActionID, UserID);
        }

        // Returns one user's options for one action in the current school.
        public IDataReader NotificationOptionsUserView(int ActionID, int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_user_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads a user's option categories filtered by content. The ContentEnum value is sent as
        // @content_id under DbType.Int32.
        public IDataReader NotificationOptionsCategory(int UserID, cEnum.ContentEnum ContentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_category"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns the subscription rows for a user in the current school, with ShowPrivate passed
        // through as @show_private.
        public IDataReader NotificationMessageSubscribeGet(int UserID, bool ShowPrivate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_r_user_subscribe"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(cmd, "@show_private", DbType.Boolean, ShowPrivate);
                return _db.ExecuteReader(cmd);
            }
        }

        // Writes one subscription change. The property names do not match the procedure's
        // parameter names: MessageID goes as @list_id, ExcludeInd as @getInd and TypeID as
        // @typeInd. Any change to the message object must keep this mapping.
        public void NotificationMessageSubscribeSave(iNotificationMessage message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_user_subscribe_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, message.UserID);
                _db.AddInParameter(cmd, "@list_id", DbType.Int32, message.MessageID);
                _db.AddInParameter(cmd, "@getInd", DbType.Boolean, message.ExcludeInd);
                _db.AddInParameter(cmd, "@typeInd", DbType.Int32, message.TypeID);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, message.last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns a user's bulk notification rows from dbo.pd_r_user_notification.
        // NotificationMessageBulkSave writes this kind of row back.
        public IDataReader NotificationMessageBulkGet(int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_r_user_notification"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(cmd);
            }
        }

        // The three history reads share one set of filters: school, category, type, date range and
        // viewer. This one reads dbo.notif_message_queue_history_grid_get. Both dates go as
        // DbType.DateTime, so they must fall within the SQL Server datetime range, which starts in
        // 1753; DateTime.MinValue makes the command fail when it runs.
        public IDataReader NotificationHistoryGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_history_grid_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, TypeID);
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);
                return _db.ExecuteReader(cmd);
            }
        }

        // Uses the same filters and parameter order as NotificationHistoryGet but reads
        // dbo.notif_message_queue_history_get.
        public IDataReader NotificationHistoryGraphGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_history_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, TypeID);
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);
                return _db.ExecuteReader(cmd);
            }
        }

        // Narrows the grid history to one action and one message type by adding @action_id and
        // @message_type_id to the shared filters.
        public IDataReader NotificationHistoryDetailsGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int MessageTypeID, int ActionID, int viewer)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_history_grid_details_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, TypeID);
                _db.AddInParameter(cmd, "@message_type_id", DbType.Int32, MessageTypeID);
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader NotificationActiveView(int ActionID, int PK)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_active_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                // @pk is sent only when PK is positive. For example, PK 12 adds @pk = 12, while PK
                // 0 or -5 leaves it off, so the procedure receives only the school and the action.
                if (PK > 0)
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, PK);
                
                return _db.ExecuteReader(cmd);
            }
        }

        public bool NotificationMessageActiveInd(int messageId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_active_ind"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageId);
                // Convert.ToBoolean produces the result. A bit or int of 1 gives true and 0 gives
                // false. A null reference, returned when the procedure yields no rows, also gives
                // false. A database NULL in the first column comes back as DBNull, which
                // Convert.ToBoolean rejects with InvalidCastException.
                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }
        }


        // Writes one bulk notification row. ExcludeInd goes as @getInd, the same mapping
        // NotificationMessageSubscribeSave uses, and the school comes from message.school_id.
        public void NotificationMessageBulkSave(iNotificationMessage message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_user_notification_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, message.UserID);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, message.MessageID);
                _db.AddInParameter(cmd, "@getInd", DbType.Boolean, message.ExcludeInd);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Adds a message to the send queue with its details as XML under @notif_detail, using
        // message.school_id for the school.
        public void NotificationMessageQueueSave(iNotificationMessage message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, message.ActionID);
                _db.AddInParameter(cmd, "@notif_detail", DbType.Xml, message.MessageXML);
                // Context values are added only when positive. For example, ContextLabelID 0 with
                // ContextValue 7 sends @context_value = 7 and no @context_label_id.
                if (message.ContextLabelID > 0)
                    _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, message.ContextLabelID);
                if (message.ContextValue > 0)
                    _db.AddInParameter(cmd, "@context_value", DbType.Int32, message.ContextValue);
                // GetValueOrDefault gives 0 for a null id, so both null and 0 leave
                // @last_modify_user_id off the command, while 15 sends 15.
                if ((message.last_modify_user_id.GetValueOrDefault() > 0) && (message.last_modify_user_id != null))
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(message.last_modify_user_id));

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Records a completed send in the history for the current school. It links the queue id
        // and message id and stores the sender name, reply address and send date. The recipient
        // list arrives as a separate XML string rather than from the notification object, and is
        // sent as @users through cNull.GetNull.
        public void NotificationSendLog(iNotificationMessage notification, string userXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_save_history"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_queue_id", DbType.Int32, notification.MessageQueueID);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, notification.MessageID);
                _db.AddInParameter(cmd, "@message_context_id", DbType.Int32, cNull.GetNull(notification.MessageContextID));
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, notification.ContentID);
                _db.AddInParameter(cmd, "@send_date", DbType.DateTime, notification.SendDate);
                _db.AddInParameter(cmd, "@reply_address", DbType.String, notification.ReplyAddress);
                _db.AddInParameter(cmd, "@from_name", DbType.String, notification.FromName);
                _db.AddInParameter(cmd, "@users", DbType.Xml, cNull.GetNull(userXml));

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns subscriber rows for one action in the current school from
        // dbo.notif_subscriber_info_get.
        public IDataReader NotificationSubscribersGet(int ActionID, int viewer)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_subscriber_info_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Portal

        // Returns one portal page in the current school, selected by its task id.
        public IDataReader PortalGet(int TaskID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_specific_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns all portal pages for one user in the current school, sending TaskUserID as
        // @user_id.
        public IDataReader PortalsGet(int TaskUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, TaskUserID);
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves a portal page and returns the id that the procedure writes to the @return_id
        // output parameter.
        public int PortalSave(IPortal Portal)
        {
            int ID = 0;

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_save"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, Portal.TaskUserID);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, Portal.TaskID);
                _db.AddInParameter(cmd, "@short_description", DbType.String, Portal.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, Portal.SortOrder);
                // last_modify_user_id and LayoutID are added only when they have values, so a null
                // in either one leaves that parameter off the command.
                if (Portal.last_modify_user_id != null)
                {
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, Portal.last_modify_user_id.Value);
                }
                if (Portal.LayoutID != null)
                {
                    _db.AddInParameter(cmd, "@layout_id", DbType.Int32, Portal.LayoutID.Value);
                }

                // The output parameter is read only after ExecuteNonQuery. The (int) cast throws
                // InvalidCastException if the procedure leaves it as DBNull.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                ID = (int)_db.GetParameterValue(cmd, "@return_id");
            }

            return ID;
        }

        // Deletes a portal page by its task id through dbo.app_task_delete2 and records who made
        // the change. No other part of the IPortal object is sent.
        public void PortalDelete(IPortal Portal, int LastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_task_delete2"))
            {
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, Portal.TaskID);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Returns the channels available for one user's portal page, keyed by task id and user id,
        // within the current school.
        public IDataReader PortalAvailableChannelsGet(int TaskID, int TaskUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_channel_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, TaskUserID);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                return _db.ExecuteReader(cmd);
            }
        }
        
        #endregion
    }
}
