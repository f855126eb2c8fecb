/*
 * Contract for one placement of a tool in an area of the site, carrying gallery, provider, tool
 * and tool-index ids together with title, description and display settings for that spot.
 */
using System;

namespace quateBex.nBusObjInterfaces.nLti
{
    /// <summary>
    /// Each tool can be placed is various areas of the site. This base object stores these placements<br/>
    /// and the inherited default setting
    /// </summary>
    public interface ILtiToolPlacement : quateBex.nBusObjInterfaces.IBaseObj
    {
        /// <summary>
        /// Every id here is nullable, so a placement can exist with any of gallery, provider, tool
        /// or tool index unset.
        /// </summary>
        Nullable<int> GalleryId { get; set; }
        Nullable<int> ProviderId { get; set; }
        Nullable<int> ToolId { get; set; }
        Nullable<int> ToolIndexId { get; set; }
        string ToolTitle { get; set; }
        string ToolDescription { get; set; }
        Nullable<bool> ConsentScreenInd { get; set; }
        Nullable<int> PresentationTarget { get; set; }
        Nullable<int> PresentationHeight { get; set; }
        Nullable<int> PresentationWidth { get; set; }
        Nullable<bool> AllowLaunchInd { get; set; }
        Nullable<bool> LtiConfigInd { get; set; }

        /// <summary>
        /// 1 = isIframe iFrame<br/>
        /// 2 = isWindowOpen Browser Window, <br/>
        /// 3 = isLtiProvider Lti Link, <br/> 
        /// 4 = isWidget Widget
        /// </summary>
        Nullable<int> LaunchTypeId { get; set; }
    }

}
