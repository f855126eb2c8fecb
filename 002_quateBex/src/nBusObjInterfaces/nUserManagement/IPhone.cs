/*
 * A phone number for a user, with a fax flag; every field but the number is nullable.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IPhone
    {
        int? phone_id { get; set; }
        string phone_number { get; set; }
        bool? fax_ind { get; set; }
        int? user_id { get; set; }
    }
}
