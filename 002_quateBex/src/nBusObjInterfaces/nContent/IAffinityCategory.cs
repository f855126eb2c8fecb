/*
 * Holds an affinity category by group_id and group_name, with page and public flags, a preview
 * URL, an int UsedIn, and security roles as XML.
 */
using quateBex.nBusObjInterfaces.nCommon;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAffinityCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }
        bool AffinityPageInd { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool PublicGroupInd { get; set; }
        int IsPublic { get; set; }
        string SecurityRolesXml { get; set; }
    }
}
