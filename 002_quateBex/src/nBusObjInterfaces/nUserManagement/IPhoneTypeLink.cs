/*
 * Links a phone and user to a phone type and its name; all ids are nullable.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IPhoneTypeLink : IBaseObj
    {
        int? phone_type_id { get; set; }
        string phone_type { get; set; }
        int? phone_id { get; set; }
        int? user_id { get; set; }
    }
}
