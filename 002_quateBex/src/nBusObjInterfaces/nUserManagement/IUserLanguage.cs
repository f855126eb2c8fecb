/*
 * Contract for one language entry: its own id, a language id and value_name text.
 */

namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IUserLanguage : IBaseObj
    {
        int user_language_id { get; set; }
        int language_id { get; set; }
        string value_name { get; set; }
    }
}
