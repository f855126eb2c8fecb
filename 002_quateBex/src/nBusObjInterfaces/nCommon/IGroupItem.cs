/*
 * Exposes a category id and name, both strings marked DBNotExposed.
 */

namespace quateBex.nBusObjInterfaces.nCommon
{
    public interface IGroupItem
    {
        [DBNotExposed]
        string category_id { get; set; }
        [DBNotExposed]
        string category_name { get; set; }
    }
}
