/*
 * A state or province name and code within a country code.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IStateProvince
    {
        string country_code { get; set; }
        string state_province_name { get; set; }
        string state_province_code { get; set; }
    }
}
