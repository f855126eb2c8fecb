using System;
namespace quateBex.nBusObjInterfaces.nSecurity
{
	public interface IUserLoginDevice : IBaseObj
	{
		/// <summary>
		/// user_login_device.device_id
		/// </summary>
		int? DeviceId { get; set; }
		/// <summary>
		/// user_login_device.user_id
		/// </summary>
		int UserId { get; set; }
		/// <summary>
		/// user_login_device.device_key
		/// </summary>
		string DeviceKey { get; set; }
		/// <summary>
		/// user_login_device.name
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// user_login_device.os
		/// </summary>
		string Os { get; set; }
		/// <summary>
		/// user_login_device.broswer
		/// </summary>
		string Browser { get; set; }
		/// <summary>
		/// user_login_device.ipaddress
		/// </summary>
		string IpAddress { get; set; }
		DateTime LastLoginDate { get; set; }
	}
}
