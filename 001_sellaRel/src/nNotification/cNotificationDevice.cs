/*
 * Loads and saves a user's text-message device for a school, and e-mails its activation code.
 * Every method resolves the school's data provider first, either from the SchoolID argument or
 * from the object's own school_id, which must then be set. The instance methods hand the whole
 * object to the provider, so its fields must be filled before calling NotificationDeviceSave,
 * NotificationDeviceActivate or NotificationDeviceStatusSave. SendNotificationActivateMsg reads
 * only activate_code, user_id and school_id.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex;
using System.Runtime.Serialization;
using clEmail.nComponent;
using clEmail.nEmail;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nNotification;

namespace sellaRel.nNotification
{
    [DataContract]
    [Serializable]
    public class cNotificationDevice : BaseObj, iNotificationDevice, IBaseObj
    {
        [DataMember]
        public Int32 user_id { get; set; }
        [DataMember]
        public Int32 device_id { get; set; }
        [DataMember]
        public String number { get; set; }
        [DataMember]
        public String country_code { get; set; }
        [DataMember]
        public String country_name { get; set; }
        [DataMember]
        public Int32 carrier_country_id { get; set; }
        [DataMember]
        public String carrier_name { get; set; }
        [DataMember]
        public Boolean activated { get; set; }
        [DataMember]
        public String   activate_code { get; set; }
        [DataMember]
        public Boolean device_enabled { get; set; }
        [DataMember]
        public Int32 device_type_id { get; set; }
        

        /// <summary>
        /// Maps a single row for the user with FillType, not a list.
        /// </summary>
        public static cNotificationDevice NotificationDeviceText(Int32 SchoolID, Int32 UserID)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillType<cNotificationDevice>(db.NotificationDeviceText(UserID));
        }

        public static List<cNotificationDevice> NotificationDeviceCountry(Int32 SchoolID)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);

            return cCBO.FillList<cNotificationDevice>(db.NotificationDeviceCountry());
        }

        /// <summary>
        /// Lists the carriers for one country code, in the same class shape as the device.
        /// </summary>
        public static List<cNotificationDevice> NotificationDeviceProvider(Int32 SchoolID, String CountryCode)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);

            return cCBO.FillList<cNotificationDevice>(db.NotificationDeviceProvider(CountryCode));
        }

        /// <summary>
        /// Passes the whole object, including activate_code, to the provider and returns its string
        /// result unchanged.
        /// </summary>
        public String NotificationDeviceSave()
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(this.school_id.Value);
            return db.NotificationDeviceSave(this);
        }

        public Boolean NotificationDeviceActivate()
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(this.school_id.Value);
            return db.NotificationDeviceActivate(this);
        }

        /// <summary>
        /// Returns the provider's integer status for one user and device type.
        /// </summary>
        public static Int32 NotificationDeviceStatus(Int32 SchoolID, Int32 UserID, Int32 DeviceType)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);
            return db.NotificationDeviceStatus(UserID, DeviceType);

        }

        public void NotificationDeviceStatusSave()
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(this.school_id.Value);
            db.NotificationDeviceStatusSave(this);
        }

        /// <summary>
        /// Sends activate_code as the whole plain-text body to the address in emaildevice, with
        /// user_id as text on the recipient. The result is whatever SendMessages returns, because
        /// the initial true is always replaced. school_id must be set, or .Value throws.
        /// </summary>
        public Boolean SendNotificationActivateMsg(String emaildevice)
        {
            Boolean success = true;

                cSendEmail testmessage = new cSendEmail(school_id.Value, cSendEmail.EmailTypes.Other);
                testmessage.EmailFormat = cSendEmail.EmailFormats.Text;
                cEmailMessage aMessage = new cEmailMessage();
                aMessage.subject = "Text Enabled Device Activation Code";
                aMessage.body = this.activate_code;
                cUserEmail aUser = new cUserEmail();
                aUser.email = emaildevice;
                aUser.user_id = this.user_id;
                aMessage.Recipients.Add(aUser);
                testmessage.AddMessage(aMessage);
                success = testmessage.SendMessages();
            return success;
        }
    }
}
