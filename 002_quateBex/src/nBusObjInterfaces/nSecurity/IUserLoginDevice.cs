/*
 * Records a device a user signs in from: its key, name, OS, browser, IP address and last login
 * time; DeviceId may be null.
 */
using System;
namespace quateBex.nBusObjInterfaces.nSecurity
{
    public interface IUserLoginDevice : IBaseObj
    {
        int? DeviceId { get; set; }
        int UserId { get; set; }
        string DeviceKey { get; set; }
        string Name { get; set; }
        string Os { get; set; }
        string Browser { get; set; }
        string IpAddress { get; set; }
        DateTime LastLoginDate { get; set; }
    }
}
