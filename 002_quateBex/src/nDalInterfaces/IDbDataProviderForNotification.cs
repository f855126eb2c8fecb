/*
 * Declares notification data calls in several groups: device registration and status per user,
 * categories and actions, message templates with their recipients, user options and subscriptions,
 * and history with send logs. Most reads are IDataReader streams keyed by action, type, category
 * and a context label and value pair. Device save returns a string, and device activation and the
 * active-indicator check return bools. Bulk, queue, user and subscription saves all take the same
 * iNotificationMessage type, so one message object can be passed through several of these calls.
 */
using System;
using System.Data;

using clEnum;
using quateBex.nBusObjInterfaces.nNotification;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForNotification
    {
        IDataReader NotificationDeviceText(int UserID);
        IDataReader NotificationDeviceCountry();
        /// <summary>
        /// Takes a country code, such as one read from NotificationDeviceCountry.
        /// </summary>
        IDataReader NotificationDeviceProvider(string CountryCode);
        string NotificationDeviceSave(iNotificationDevice Device);
        bool NotificationDeviceActivate(iNotificationDevice Device);
        int NotificationDeviceStatus(int UserID, int DeviceType);
        void NotificationDeviceStatusSave(iNotificationDevice Device);

        IDataReader NotificationCategoriesGet(int appCategoryID, bool appOnly);
        IDataReader NotificationTypesGet();
        IDataReader NotificationActionsGet(int categoryID, int typeID, int status, int contextLabelID, int contextValue);
        IDataReader NotificationCategoryGet(int categoryID);
        void NotificationCategorySave(int categoryID, int categorySchoolID, string name, int lastModifyID);

        IDataReader NotificationMessageDefaultGet(int messageID);
        /// <summary>
        /// The message and recipient reads take the same four keys, so one set of values loads both
        /// for the same action and context.
        /// </summary>
        IDataReader NotificationMessageGet(int actionID, int typeID, int contextLabelID, int contextValue);
        IDataReader NotificationRecipientsGet(int actionID, int typeID, int contextLabelID, int contextValue);
        void NotificationMessageSave(iNotificationMessage message);
        IDataReader NotificationMessageUserGet(int userID, bool? appOnly);
        void NotificationMessageUserSave(iNotificationMessage message);
        IDataReader NotificationActiveView(int ActionID, int PK);
        bool NotificationMessageActiveInd(int messageId);
        void NotificationMessageBulkSave(iNotificationMessage message);
        void NotificationMessageQueueSave(iNotificationMessage message);
        IDataReader NotificationOptionView(int ActionID);
        IDataReader NotificationOptionsReminder();
        void NotificationOptionsSave(iNotificationOption message);
        IDataReader NotificationOptionUserView(int ActionID, int UserID);
        IDataReader NotificationOptionsCategory(int UserID, cEnum.ContentEnum ContentID);

         IDataReader NotificationMessageSubscribeGet(int UserID, bool ShowPrivate);
        void NotificationMessageSubscribeSave(iNotificationMessage message);

        IDataReader NotificationMessageBulkGet(int UserID);

        /// <summary>
        /// The three history reads share the date range, category, type and viewer; the details
        /// read adds MessageTypeID and ActionID to those shared filters.
        /// </summary>
        IDataReader NotificationHistoryGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer);
        IDataReader NotificationHistoryGraphGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer);
        IDataReader NotificationHistoryDetailsGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int MessageTypeID, int ActionID, int viewer);

        /// <summary>
        /// userXml carries a set of users as an XML string alongside the message being logged.
        /// </summary>
        void NotificationSendLog(iNotificationMessage notification, string userXml);

        IDataReader NotificationSubscribersGet(int ActionID, int viewer);
    }
}
