/*
 * Wraps each notification and portal data operation in one stored-procedure call. Every method
 * builds a command, binds its arguments as named parameters, and then either returns an open
 * reader, a scalar or an output value, or runs the command only for its effect. Most methods scope
 * the call with the partial class's SchoolId property. Several save methods take school_id from
 * the object passed in instead, so those writes follow that object's school. Optional arguments
 * are handled three ways: through cNull.GetNull, by leaving the parameter off when a nullable is
 * null, or by leaving it off when an id is not positive.
 */
using System;
using System.Xml;

using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;


using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;


using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForZalroRio, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {

        // Writes a notification category under the current school. categorySchoolID is a value
        // separate from the SchoolId scope and is the only argument here routed through
        // cNull.GetNull; categoryID is sent as given.
        public void NotificationCategorySave(int categoryID, int categorySchoolID, string name, int lastModifyID)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@notif_category_id", DbType.Int32, categoryID);
                _db.AddInParameter(cmd, "@notif_category_school_id", DbType.Int32, cNull.GetNull(categorySchoolID));
                _db.AddInParameter(cmd, "@category_name", DbType.String, name);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyID);
                _db.ExecuteNonQuery(cmd);
            }

        }


        // Reads one message by its id alone. It is the only reader in this file that sends no
        // @school_id, so its result is not narrowed by the current school. Disposing the command
        // at the end of the using block leaves the reader open, so the caller must close it to
        // release the connection.
        public IDataReader NotificationMessageDefaultGet(int messageID)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_view"))
            {
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageID);
                return _db.ExecuteReader(cmd);
            }

        }


        // Looks up the current school's message for one action and notification type. The context
        // label and value pass through cNull.GetNull exactly as NotificationMessageSave binds
        // them, so reads and writes use the same key shape.
        public IDataReader NotificationMessageGet(int actionID, int typeID, int contextLabelID, int contextValue)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_school_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, actionID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, typeID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));

                return _db.ExecuteReader(cmd);
            }

        }


        // Takes the same five arguments as NotificationMessageGet but runs the admin view
        // procedure. The two methods differ only in which procedure reads the shared action, type
        // and context key.
        public IDataReader NotificationRecipientsGet(int actionID, int typeID, int contextLabelID, int contextValue)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_admin_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, actionID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, typeID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));

                return _db.ExecuteReader(cmd);
            }

        }




        // Stores the school's version of a message, keyed by action, type and context. MessageXML
        // is sent as XML text as given. UserXML, RoleXML and both context ids go through
        // cNull.GetNull.
        public void NotificationMessageSave(nBusObjInterfaces.nNotification.iNotificationMessage message)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_school_save"))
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

                // last_modify_user_id is read with .Value, so the message must carry a modifying
                // user. If it is null, InvalidOperationException is thrown before the command
                // reaches the database.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, message.last_modify_user_id.Value);
                _db.AddInParameter(cmd, "@roles", DbType.Xml, cNull.GetNull(message.RoleXML));
                _db.ExecuteNonQuery(cmd);
            }

        }


        // Returns the messages for one user in the current school; the caller closes the reader.
        public IDataReader NotificationMessageUserGet(int userID, bool? appOnly)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_my_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);

                // When appOnly is null, the @include_app_only parameter is left off the command
                // entirely. Both true and false are sent explicitly.
                if (appOnly != null)
                {
                    _db.AddInParameter(cmd, "@include_app_only", DbType.Boolean, cNull.GetNull(appOnly));
                }

                return _db.ExecuteReader(cmd);
            }

        }


        // Turns one message on or off for a single user. The school comes from message.school_id
        // rather than SchoolId, so a message built for another school writes there.
        public void NotificationMessageUserSave(nBusObjInterfaces.nNotification.iNotificationMessage message)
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

        // Singular-named alias that forwards straight to NotificationOptionsView(int), so both
        // names run the same procedure.
        public IDataReader NotificationOptionView(int ActionID)
        { return NotificationOptionsView(ActionID); }
        /// <summary>
        /// Get Notification Options
        /// </summary>
        public IDataReader NotificationOptionsView(int ActionID)
        {
            // Returns the options of one action within the current school; the caller closes the
            // reader.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_view"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);

                return _db.ExecuteReader(cmd);
            }
        }

        // Forwards to the parameterless NotificationOptionsView overload. Despite sharing a name
        // with the action-option reader, that overload runs the reminder procedure, so editing one
        // overload does not change the other.
        public IDataReader NotificationOptionsReminder()
        { return NotificationOptionsView(); }
        /// <summary>
        /// Get Notification Option Reminder
        /// </summary>
        public IDataReader NotificationOptionsView()
        {
            // Only the school is bound, so the reminder options are not filtered by action or
            // user.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_reminder"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }




        // Saves all of a user's option choices in one call: they travel together in
        // message.options as one XML parameter. school_id comes from the option object, not from
        // SchoolId.
        public void NotificationOptionsSave(nBusObjInterfaces.nNotification.iNotificationOption message)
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

        // Singular-named alias that forwards to NotificationOptionsUserView with the same action
        // and user.
        public IDataReader NotificationOptionUserView(int ActionID, int UserID)
        { return NotificationOptionsUserView(ActionID, UserID); }
        /// <summary>
        /// Get Notification Option User
        /// </summary>
        public IDataReader NotificationOptionsUserView(int ActionID, int UserID)
        {
            // Reads one user's choices for one action in the current school.
            // NotificationOptionsSave writes these choices as XML.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_user_view"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);

                return _db.ExecuteReader(cmd);
            }
        }


        // ContentId is an enum bound as DbType.Int32, so the procedure receives its underlying
        // integer value.
        public IDataReader NotificationOptionsCategory(int UserID, clEnum.cEnum.ContentEnum ContentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_action_option_category"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentId);
                return _db.ExecuteReader(cmd);
            }

        }

        // Reads one user's subscription choices in the current school. ShowPrivate is always
        // bound, so the procedure always receives an explicit true or false.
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


        // Maps message fields onto subscription parameters: MessageID is sent as @list_id,
        // ExcludeInd as @getInd and TypeID as @typeInd. For example, MessageID 12, ExcludeInd true
        // and TypeID 3 send @list_id 12, @getInd true and @typeInd 3 for message.UserID in
        // message.school_id.
        public void NotificationMessageSubscribeSave(nBusObjInterfaces.nNotification.iNotificationMessage message)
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

        // Reads one user's bulk notification settings in the current school.
        // NotificationMessageBulkSave writes them back one message at a time.
        public IDataReader NotificationMessageBulkGet(int UserID)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_r_user_notification"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(cmd);
            }

        }


        // Returns grid rows of send history for the current school between StartDate and EndDate,
        // filtered by category and notification type. The viewer id is sent along with the
        // filters.
        public IDataReader NotificationHistoryGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_history_grid_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, CategoryID);
                _db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, TypeID);
                // Both dates are bound as DbType.DateTime, so a value outside the SQL Server
                // datetime range, such as DateTime.MinValue, fails when the command runs.
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, StartDate);
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, EndDate);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewer);

                return _db.ExecuteReader(cmd);
            }

        }


        // Uses the same filters and parameters as NotificationHistoryGet but sends them to the
        // non-grid history procedure. Keeping the two signatures aligned lets one set of filters
        // drive both calls.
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


        // Narrows the history further by adding the action and the message type to the date,
        // category, type and viewer filters of the grid call.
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



        // Reads active notification data for one action in the current school.
        public IDataReader NotificationActiveView(int ActionID, int PK)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_active_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);

                // A PK of zero or less leaves @pk off, so the procedure runs for the action alone.
                // A positive PK, such as 57, sends @pk 57 as well.
                if (PK > 0)
                {
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, PK);
                }

                return _db.ExecuteReader(cmd);
            }

        }

        /// <summary>
        /// Method to get the Active Flag of the Message
        /// </summary>
        public bool NotificationMessageActiveInd(int messageId)
        {

            // ExecuteScalar yields the first column of the first row. With no rows it yields null
            // and Convert.ToBoolean returns false. A stored 1 gives true. A database NULL arrives
            // as DBNull, and Convert.ToBoolean then throws InvalidCastException.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_active_ind"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageId);

                return Convert.ToBoolean(_db.ExecuteScalar(cmd));
            }

        }

        // Saves one user's bulk setting for one message, using school_id from the message. Unlike
        // NotificationMessageSubscribeSave, it sends neither a type nor a modifying user.
        public void NotificationMessageBulkSave(nBusObjInterfaces.nNotification.iNotificationMessage message)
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


        // Queues a notification for sending. The message XML becomes @notif_detail, and the school
        // comes from message.school_id.
        public void NotificationMessageQueueSave(nBusObjInterfaces.nNotification.iNotificationMessage message)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_save"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, message.school_id);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, message.ActionID);
                _db.AddInParameter(cmd, "@notif_detail", DbType.Xml, message.MessageXML);

                // The context ids are sent only when positive; 0 or less leaves each parameter
                // off. This differs from NotificationMessageSave, which routes the same ids
                // through cNull.GetNull.
                if (message.ContextLabelID > 0)
                {
                    _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, message.ContextLabelID);
                }
                if (message.ContextValue > 0)
                {
                    _db.AddInParameter(cmd, "@context_value", DbType.Int32, message.ContextValue);
                }
                // Here only the modifying user goes through cNull.GetNull.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(message.last_modify_user_id));

                _db.ExecuteNonQuery(cmd);

            }

        }









        // Records a send in history against its queue entry: MessageQueueID and MessageID tie the
        // row to the queued message, and userXml goes as @users through cNull.GetNull. The school
        // is SchoolId, not notification.school_id, unlike NotificationMessageQueueSave.
        public void NotificationSendLog(nBusObjInterfaces.nNotification.iNotificationMessage notification, string userXml)
        {


            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_message_queue_save_history"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_queue_id", DbType.Int32, notification.MessageQueueID);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, notification.MessageID);
                _db.AddInParameter(cmd, "@message_context_id", DbType.Int32, cNull.GetNull(notification.MessageContextID));
                
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, notification.ContentID);
                // SendDate is bound as DbType.DateTime, so it must fall inside the SQL Server
                // datetime range when the command runs.
                _db.AddInParameter(cmd, "@send_date", DbType.DateTime, notification.SendDate);
                _db.AddInParameter(cmd, "@reply_address", DbType.String, notification.ReplyAddress);
                _db.AddInParameter(cmd, "@from_name", DbType.String, notification.FromName);
                _db.AddInParameter(cmd, "@users", DbType.Xml, cNull.GetNull(userXml));

                _db.ExecuteNonQuery(cmd);

            }

        }


        // Returns subscriber details for one action in the current school; the caller closes the
        // reader.
        public IDataReader NotificationSubscribersGet(int ActionID, int viewer)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.notif_subscriber_info_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@action_id", DbType.Int32, ActionID);
                return _db.ExecuteReader(cmd);
            }

        }

        // Reads a single portal page of the current school by its task id.
        public IDataReader PortalGet(int TaskID)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_specific_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                return _db.ExecuteReader(cmd);
            }

        }

        // Lists the portal pages of one user in the current school.
        public IDataReader PortalsGet(int TaskUserID)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, TaskUserID);
                return _db.ExecuteReader(cmd);
            }

        }

        // Saves a portal page and returns the id that the procedure writes into @return_id. Name
        // is sent as @short_description, and SortOrder is sent as given.
        public int PortalSave(nBusObjInterfaces.nPortal.IPortal Portal)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_save"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, Portal.TaskUserID);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, Portal.TaskID);
                _db.AddInParameter(cmd, "@short_description", DbType.String, Portal.Name);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, Portal.SortOrder);

                // Nullable fields are sent only when they have a value; a null leaves that
                // parameter off the command.
                if (Portal.last_modify_user_id != null)
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, Portal.last_modify_user_id.Value);

                if (Portal.LayoutID != null)
                    _db.AddInParameter(cmd, "@layout_id", DbType.Int32, Portal.LayoutID.Value);

                // The size 4 is the byte width of an Int32 output parameter.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // The unboxing cast requires the procedure to have set @return_id. A DBNull there
                // makes the cast throw InvalidCastException.
                return (int)_db.GetParameterValue(cmd, "@return_id");

            }

        }

        // Deletes a portal page through the task delete procedure, identified by Portal.TaskID
        // alone. No school parameter is bound, so the task id by itself selects what is removed.
        public void PortalDelete(nBusObjInterfaces.nPortal.IPortal Portal, int LastModifyUserId)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_task_delete2"))
            {

                _db.AddInParameter(cmd, "@task_id", DbType.Int32, Portal.TaskID);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserId);
                _db.ExecuteNonQuery(cmd);

            }

        }

        // Lists the channels available for one user's portal page within the current school.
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

        // Adds the channel with ControlID to page TaskID in the current school. IndexRef and
        // IndexRefSort are sent exactly as the channel object holds them.
        public void PortalChannelAdd(int TaskID, nBusObjInterfaces.nPortal.IPortalChannel PortalChannel, int LastModifyUserId)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_channel_save"))
            {

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                _db.AddInParameter(cmd, "@control_id", DbType.Int32, PortalChannel.ControlID);
                _db.AddInParameter(cmd, "@index_ref", DbType.Int32, PortalChannel.IndexRef);
                _db.AddInParameter(cmd, "@index_ref_sort", DbType.Int32, PortalChannel.IndexRefSort);
                _db.ExecuteNonQuery(cmd);

            }

        }

        // Removes a channel by PortalChannel.TaskControlID within the current school. TaskID is
        // not sent, so the placement id alone identifies what is removed.
        public void PortalChannelRemove(int TaskID, nBusObjInterfaces.nPortal.IPortalChannel PortalChannel, int LastModifyUserId)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_channel_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_control_id", DbType.Int32, PortalChannel.TaskControlID);
                _db.ExecuteNonQuery(cmd);

            }

        }

        // Saves the placement of channels on a page in one call, passing ChannelLocationXml as an
        // XML parameter. A string that is not well-formed XML fails when the command runs.
        public void PortalChannelLocationSave(int TaskID, String ChannelLocationXml, int LastModifyUserId)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_portal_channel_location_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                _db.AddInParameter(cmd, "@channel_loc_xml", DbType.Xml, ChannelLocationXml);
                _db.ExecuteNonQuery(cmd);

            }

        }
    }
}
