/*
 * A country name paired with its code.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface ICountry
    {
        string country_name { get; set; }
        string country_code { get; set; }
    }
}
