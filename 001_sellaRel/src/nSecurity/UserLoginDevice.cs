/*
 * Represents a remembered sign-in device for a user, and reads, validates and stores those records
 * through the school's user data provider. The static methods pick the provider by school id and
 * map reader rows with cCBO. The create, update and delete overrides pick the provider from the
 * inherited school_id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nSecurity
{
    [DataContract()]
    public class UserLoginDevice : BaseObj, IUserLoginDevice
    {
        [DALColumn("device_id")]
        [DataMember]
        public int? DeviceId { get; set; }

        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }

        [DALColumn("device_key")]
        [DataMember]
        public String DeviceKey { get; set; }

        [DALColumn("name")]
        [DataMember]
        public String Name { get; set; }

        [DALColumn("os")]
        [DataMember]
        public String Os { get; set; }

        [DALColumn("browser")]
        [DataMember]
        public String Browser { get; set; }

        [DALColumn("ip_address")]
        [DataMember]
        public String IpAddress { get; set; }

        [DataMember]
        [DALColumn("last_login_date")]
        public DateTime LastLoginDate { get; set; }

        /// <summary>
        /// This property is not mapped to a column, so it stays false after a fill unless a caller
        /// sets it.
        /// </summary>
        [DataMember]
        public bool CurrentDevice { get; set; }

        /// <summary>
        /// Each call returns a fresh GUID string; nothing about the device goes into the key.
        /// </summary>
        public static string GenerateDeviceKey()
        {
            return Guid.NewGuid().ToString();
        }

        public static List<UserLoginDevice> UserLoginDeviceList(int schoolId, int userId)
        {
            IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserLoginDeviceList(userId);
            return cCBO.FillList<UserLoginDevice>(reader);
        }

        public static UserLoginDevice UserLoginDeviceGet(int schoolId, int userId, int deviceId)
        {
            IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserLoginDeviceGet(userId, deviceId);
            return cCBO.FillType<UserLoginDevice>(reader);
        }

        /// <summary>
        /// When updateLastLogin is true, the provider is also asked to record this login.
        /// LoginContext.DeviceValidate treats a null result as a failed device check.
        /// </summary>
        public static UserLoginDevice UserLoginDeviceValidate(int schoolId, string deviceKey, string os, string browser, string ipAddress, bool updateLastLogin)
        {
            IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserLoginDeviceValidate(deviceKey, os, browser, ipAddress, updateLastLogin);
            return cCBO.FillType<UserLoginDevice>(reader);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // The provider's return value becomes the new DeviceId, so after a create the object
            // carries its key.
            DeviceId = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider((int)(school_id))).UserLoginDeviceSave(loggedInUserId, this);
            return DeviceId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // This makes the same save call as create, but here the return value is passed back as
            // the affected-row count and DeviceId is left unchanged.
            var rowsAffected = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider((int) (school_id)))
                .UserLoginDeviceSave(loggedInUserId, this);
            return rowsAffected;
        }

        /// <summary>
        /// DeviceId must be set. A null DeviceId throws InvalidOperationException at .Value before
        /// the provider is called.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider((int)(school_id))).UserLoginDeviceDelete(loggedInUserId, UserId, DeviceId.Value);
            return DeviceId.Value;
        }
    }
}
