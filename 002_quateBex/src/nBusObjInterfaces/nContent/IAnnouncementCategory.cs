/*
 * Holds an announcement category with push, public and RSS flags, preview URL and security roles
 * XML.
 */
using quateBex.nBusObjInterfaces.nCommon;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnouncementCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }
        bool? PushInd { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool? PublicGroupInd { get; set; }
        /// <summary>
        /// A short here but an int on the affinity and audio categories.
        /// </summary>
        short IsPublic { get; set; }
        string SecurityRolesXml { get; set; }
        bool? RssInd { get; set; }
    }
}
