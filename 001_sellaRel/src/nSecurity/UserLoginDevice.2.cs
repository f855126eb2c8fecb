using quateBex;
using quateBex.nBusObjInterfaces.nSecurity;
using System;
using System.Collections.Generic;
using clEnum.cEnum;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// The business object model for representing a user login device (in the database: a device of a contact).
    /// </summary>
    public class UserLoginDevice : BaseObj, IUserLoginDevice
    {
        #region Properties

        /// <summary>
        /// The ID of the device (in the database: contact's device)
        /// </summary>
        [DALColumn("device_id")]
        public int? DeviceId { get; set; }
        
        /// <summary>
        /// The ID of the user who is using this device.  (In the database: the contact who also is a username)
        /// </summary>
        [DALColumn("user_id")]
        public int UserId { get; set; }

        /// <summary>
        /// The device key string.  It is unique.
        /// </summary>
        [DALColumn("device_key")]
        public string DeviceKey { get; set; }

        /// <summary>
        /// The name of the device.
        /// </summary>
        [DALColumn("name")]
        public string Name { get; set; }

        /// <summary>
        /// The name of the device's operating system.
        /// </summary>
        [DALColumn("os")]
        public string Os { get; set; }

        /// <summary>
        /// The name of the device's browser.
        /// </summary>
        [DALColumn("browser")]
        public string Browser { get; set; }

        /// <summary>
        /// The IP Address of this device as the user last used it to login.
        /// </summary>
        [DALColumn("ip_address")]
        public string IpAddress { get; set; }

        /// <summary>
        /// The date the device was used to last login.
        /// </summary>
        [DALColumn("last_login_date")]
        public DateTime LastLoginDate { get; set; }

        /// <summary>
        /// True if this is the device associated with the current login request.
        /// </summary>
        public bool CurrentDevice { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Generates a new device key.
        /// This generation uses a guid which will always be unique.
        /// </summary>
        public static string GenerateDeviceKey()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Get a list of the devices assiciated with the contact
        /// </summary>
        public static List<UserLoginDevice> UserLoginDeviceList(int schoolId, int userId)
        {
            return cCBO.FillList<UserLoginDevice>(DbProviderFactory.GetDbProvider(schoolId).UserLoginDeviceList(userId));
        }

        /// <summary>
        /// Get a single device asscociated with a contact
        /// </summary>
        public static UserLoginDevice UserLoginDeviceGet(int schoolId, int userId, int deviceId)
        {
            return cCBO.FillType<UserLoginDevice>(DbProviderFactory.GetDbProvider(schoolId).UserLoginDeviceGet(userId, deviceId));
        }

        /// <summary>
        /// Test a given device key and optionally update the last login date and ip address in the database
        /// </summary>
        public static UserLoginDevice UserLoginDeviceValidate(int schoolId, string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin)
        {
            return cCBO.FillType<UserLoginDevice>(DbProviderFactory.GetDbProvider(schoolId).UserLoginDeviceValidate(deviceKey, os, browser, ipAddress, updateLastLogin));
        }
        #endregion

        /// <summary>
        /// Create the object in the database (save a new one)
        /// </summary>
        /// <param name="loggedInUserId">The contact ID of the user performing this operation</param>
        /// <returns>The device ID (in the database) of the object being created</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "UserLoginDevice.CreateObject", ActionType.RegularBL);
            DeviceId = DbProviderFactory.GetDbProvider(this.school_id.Value).UserLoginDeviceSave(loggedInUserId, this);
            return DeviceId.Value;
        }

        /// <summary>
        /// Update the object in the database (save it)
        /// </summary>
        /// <param name="loggedInUserId">The contact ID of the user performing this operation</param>
        /// <returns>The device ID (in the database) of the object being updated</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "UserLoginDevice.UpdateObject", ActionType.RegularBL);
            int retVal = DbProviderFactory.GetDbProvider(this.school_id.Value).UserLoginDeviceSave(loggedInUserId, this);
            return retVal;
        }

        /// <summary>
        /// Mark the object as deleted in the database
        /// </summary>
        /// <param name="loggedInUserId">The contact ID of the user performing this operation</param>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "UserLoginDevice.DeleteObject", ActionType.RegularBL);
            DbProviderFactory.GetDbProvider(this.school_id.Value).UserLoginDeviceDelete(loggedInUserId, UserId, DeviceId.Value);
            return DeviceId.Value;
        }
    }
}
