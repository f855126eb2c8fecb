using System;
using System.Data;
using quateBex.nBusObjInterfaces.nNotification;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForNotification
    {
        #region Device
        /// <summary>
        /// Get device text
        /// </summary>
        /// <returns>Device record used to send activation code</returns>
        IDataReader NotificationDeviceText(int SchoolID, int UserID);
        /// <summary>
        /// Get Country List for text Messages
        /// </summary>
        /// <returns>List of countries to send text messages to</returns>
        IDataReader NotificationDeviceCountry(int SchoolID);
        /// <summary>
        /// Get Phone Provider List for text Messages
        /// </summary>
        /// <returns>List of Phone Providers to send text messages to</returns>
        IDataReader NotificationDeviceProvider(int SchoolID, string CountryCode);
        /// <summary>
        /// Save Device
        /// </summary>
        /// <param name="Device"></param>
        /// <returns>Activation Code</returns>
        string NotificationDeviceSave(iNotificationDevice Device);
        /// <summary>
        /// Verify Activiation Code
        /// </summary>
        /// <param name="Device"></param>
        /// <returns>True/False Success of activation code</returns>
        bool NotificationDeviceActivate(iNotificationDevice Device);
        /// <summary>
        /// Get activation Status
        /// </summary>
        /// <returns>Activation Status</returns>
        int NotificationDeviceStatus(int SchoolID, int UserID, int DeviceType);
        /// <summary>
        /// Update Activation Status
        /// </summary>
        /// <param name="Device"></param>
        void NotificationDeviceStatusSave(iNotificationDevice Device);
        #endregion Device
        #region Actions
        IDataReader NotificationCategoriesGet(int appCategoryID, bool appOnly);
        IDataReader NotificationTypesGet();
        IDataReader NotificationActionsGet(int categoryID, int typeID, int status, int contextLabelID, int contextValue);
        IDataReader NotificationCategoryGet(int categoryID);
        void NotificationCategorySave(int categoryID, int categorySchoolID, string name, int lastModifyID);
        #endregion
        #region Message
        IDataReader NotificationMessageDefaultGet(int messageID);
        IDataReader NotificationMessageGet(int actionID, int typeID, int contextLabelID, int contextValue);
        IDataReader NotificationRecipientsGet(int actionID, int typeID, int contextLabelID, int contextValue);
        void NotificationMessageSave(iNotificationMessage message);
        #endregion
        #region MessageUser
        IDataReader NotificationMessageUserGet(int userID, bool? appOnly);
        void NotificationMessageUserSave(iNotificationMessage message);
        #endregion
        #region MessageApp
        IDataReader NotificationActiveView(int ActionID, int PK);
        bool NotificationMessageActiveInd(int messageId);
        #endregion
        #region MessageBulk
        void NotificationMessageBulkSave(iNotificationMessage message);
        #endregion
        #region MessageQueue
        void NotificationMessageQueueSave(iNotificationMessage message);
        #endregion
        #region Option
        IDataReader NotificationOptionView(int ActionID);
        IDataReader NotificationOptionsReminder();
        void NotificationOptionsSave(iNotificationOption message);
        #endregion
        #region OptionUser
        IDataReader NotificationOptionUserView(int ActionID, int UserID);
        IDataReader NotificationOptionsCategory(int UserID, cEnum.ContentEnum ContentID);
        #endregion
        #region MessageSubscribe
        IDataReader NotificationMessageSubscribeGet(int UserID, bool ShowPrivate);
        void NotificationMessageSubscribeSave(iNotificationMessage message);
        #endregion
        #region MessageBulk
        IDataReader NotificationMessageBulkGet(int UserID);
        #endregion
        #region NotificationHistory
        IDataReader NotificationHistoryGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer);
        IDataReader NotificationHistoryGraphGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer);
        IDataReader NotificationHistoryDetailsGet(DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int MessageTypeID, int ActionID, int viewer);
        void NotificationSendLog(iNotificationMessage notification, string userXml);
        IDataReader NotificationSubscribersGet(int ActionID, int viewer);
        #endregion

        IDataReader NotificationDeviceText(int UserID);

        IDataReader NotificationDeviceCountry();

        /// <summary>
        /// Takes a country code, such as one read from NotificationDeviceCountry.
        /// </summary>
        IDataReader NotificationDeviceProvider(string CountryCode);

        int NotificationDeviceStatus(int UserID, int DeviceType);
    }
}
