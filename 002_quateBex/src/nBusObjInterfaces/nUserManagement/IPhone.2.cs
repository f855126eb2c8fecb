using System;
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IPhone {
		/// <summary>
		/// identity
		/// </summary>
		System.Nullable<int> phone_id { get; set; }
		string phone_number { get; set; }
		/// <summary>
		/// bit
		/// </summary>
		System.Nullable<bool> fax_ind { get; set; }
		/// <summary>
		/// int
		/// </summary>
		System.Nullable<int> user_id { get; set; }
	}
}
