/*
 * Pairs an address type id with its name; IBaseObj is not inherited.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IAddressType
    {
        int address_type_id { get; set; }
        string address_type { get; set; }
    }
}
