/*
 * Links a user and address to an address type, with a primary flag, type name and sort order; ids
 * are nullable.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IAddressTypeLink : IBaseObj
    {
        int? address_type_id { get; set; }
        int? user_id { get; set; }
        int? address_id { get; set; }
        bool? primary_ind { get; set; }
        string address_type { get; set; }
        int address_type_sort_order { get; set; }
    }
}
