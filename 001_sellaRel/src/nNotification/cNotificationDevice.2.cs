/*
 * Holds one user's notification device: the number, its country and carrier details, activation
 * state and type. All reads and writes go to the database provider chosen for the school. Static
 * methods take the school id explicitly and return a device, lists of devices, or a status number.
 * Instance methods take the provider from the object's own school_id, so that must be set before
 * calling them. SendNotificationActivateMsg emails the stored activate_code to a given address
 * through the device-activation email type.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nDalInterfaces;
using clEmail.nEmail;
using clEmail.nComponent;
using clEnum;

namespace sellaRel.nNotification
{
    [Serializable]
    public class cNotificationDevice : BaseObj, iNotificationDevice
    {
        #region Class Properties
        private int _user_id;
        private int _device_id;
        private string _number;
        private string _country_code;
        private string _country_name;
        private int _carrier_country_id;
        private string _carrier_name;
        private bool _activated;
        private string _activate_code;
        private bool _device_enabled;
        private int _device_type_id;
        #endregion

        #region Interface Members
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        public int device_id
        {
            get { return _device_id; }
            set { _device_id = value; }
        }

        public string number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string country_code
        {
            get { return _country_code; }
            set { _country_code = value; }
        }

        public string country_name
        {
            get { return _country_name; }
            set { _country_name = value; }
        }

        public int carrier_country_id
        {
            get { return _carrier_country_id; }
            set { _carrier_country_id = value; }
        }

        public string carrier_name
        {
            get { return _carrier_name; }
            set { _carrier_name = value; }
        }

        public bool activated
        {
            get { return _activated; }
            set { _activated = value; }
        }

        public string activate_code
        {
            get { return _activate_code; }
            set { _activate_code = value; }
        }

        public bool device_enabled
        {
            get { return _device_enabled; }
            set { _device_enabled = value; }
        }

        public int device_type_id
        {
            get { return _device_type_id; }
            set { _device_type_id = value; }
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// SchoolID is used both to pick the provider and as a query argument; FillType maps the
        /// result onto a single device object.
        /// </summary>
        public static cNotificationDevice NotificationDeviceText(int SchoolID, int UserID)
        {
            return cCBO.FillType<cNotificationDevice>(DbProviderFactory.GetDbProvider(SchoolID).NotificationDeviceText(SchoolID, UserID));
        }

        /// <summary>
        /// Returns a list filled with the same column mapping, one object per row returned for the
        /// school.
        /// </summary>
        public static List<cNotificationDevice> NotificationDeviceCountry(int SchoolID)
        {
            return cCBO.FillList<cNotificationDevice>(DbProviderFactory.GetDbProvider(SchoolID).NotificationDeviceCountry(SchoolID));
        }

        /// <summary>
        /// Same list mapping, filtered by the given CountryCode.
        /// </summary>
        public static List<cNotificationDevice> NotificationDeviceProvider(int SchoolID, string CountryCode)
        {
            return cCBO.FillList<cNotificationDevice>(DbProviderFactory.GetDbProvider(SchoolID).NotificationDeviceProvider(SchoolID, CountryCode));
        }

        /// <summary>
        /// Returns the provider's string result unchanged.
        /// </summary>
        public string NotificationDeviceSave()
        {

            return DbProviderFactory.GetDbProvider((int)school_id).NotificationDeviceSave(this);
        }

        /// <summary>
        /// Returns the provider's boolean result unchanged.
        /// </summary>
        public bool NotificationDeviceActivate()
        {

            return DbProviderFactory.GetDbProvider((int)school_id).NotificationDeviceActivate(this);
        }

        /// <summary>
        /// Returns the provider's integer directly; the meaning of each value is defined by the
        /// provider.
        /// </summary>
        public static int NotificationDeviceStatus(int SchoolID, int UserID, int DeviceType)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).NotificationDeviceStatus(SchoolID, UserID, DeviceType); ;
        }

        public void NotificationDeviceStatusSave()
        {
            DbProviderFactory.GetDbProvider((int)school_id).NotificationDeviceStatusSave(this);
        }

        /// <summary>
        /// Builds a single message whose only recipient is emaildevice, tagged with this device's
        /// user_id, and returns whatever SendMessages reports; the initial true is always
        /// overwritten.
        /// </summary>
        public bool SendNotificationActivateMsg(string emaildevice)
        {
            bool retVal = true;
            cSendEmail em = new cSendEmail((int)school_id, clEmail.nEmail.cSendEmail.SendEmailType.DeviceActivation);

            // SendThenXferToCC is the delivery mode given to the email component for this message.
            em.SendAs = cSendEmail.SendType.SendThenXferToCC;

            cEmailMessage msg = new cEmailMessage();
            msg.subject = "Text Enabled Device Activation Code";
            // The body is the activation code alone, so activate_code must be filled before this
            // is called.
            msg.body = activate_code;

            cUserEmail rec = new cUserEmail();
            rec.email = emaildevice;
            rec.user_id = user_id;
            msg.Recipients.Add(rec);
            em.AddMessage(msg);
            retVal = em.SendMessages();
            return retVal;
        }

        #endregion
    }
}
