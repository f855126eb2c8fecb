namespace quateBex.nBusObjInterfaces.nUserManagement
{
    /// <summary>
    /// Address Type business object.
    /// From draft 1 this is considered a Search bo and does not map to a specific table.
    /// Instead, it is mapped to a normalized table which has records derived from a simple select distinct addtype.
    /// xml_val from table will be translated into address_type_id from object
    /// </summary>
    public interface IAddressType
    {
        int address_type_id { get; set; }
        string address_type { get; set; }
    }
}
