/*
 * Holds an audio category by group_id and group_name, with public, feed and display flags and
 * security roles XML.
 */
using quateBex.nBusObjInterfaces.nCommon;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAudioCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool PublicGroupInd { get; set; }
        int IsPublic { get; set; }
        /// <summary>
        /// LongDescriptionInd, CaptionInd, DescriptionInd and TitleInd are independent flags.
        /// </summary>
        bool LongDescriptionInd { get; set; }
        bool CaptionInd { get; set; }
        bool DescriptionInd { get; set; }
        bool TitleInd { get; set; }
        string SecurityRolesXml { get; set; }
        bool FeedInd { get; set; }
    }
}
