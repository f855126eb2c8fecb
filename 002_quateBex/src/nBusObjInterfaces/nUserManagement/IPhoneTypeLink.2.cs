/*
 * Links a phone id and a user id to a phone type given by id and name, and all three ids are
 * nullable.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
	public interface IPhoneTypeLink : IBaseObj
	{
		System.Nullable<int> phone_type_id { get; set; }
		string phone_type { get; set; }
		System.Nullable<int> phone_id { get; set; }
		System.Nullable<int> user_id { get; set; }
	}
}
