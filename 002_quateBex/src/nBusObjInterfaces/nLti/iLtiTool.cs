/*
 * Contract for a single LTI tool: its title, description, launch URL, key and secret, plus
 * nullable copies of settings also found on providers and the gallery, and the ids of the gallery
 * and provider it belongs to.
 */
using System;
using System.Linq;

namespace quateBex.nBusObjInterfaces.nLti
{
    /// <summary>
    /// The base level LTI tool object. While this is a beast of an object, a good deal
    /// of it is simply carry-forward settings from domains, providers or the gallery.
    /// </summary>
    public interface ILtiTool : quateBex.nBusObjInterfaces.IBaseObj
    {
        int ToolId { get; set; }
        string ToolTitle { get; set; }
        string ToolDescription { get; set; }
        string LaunchUrl { get; set; }
        string ConsumerKey { get; set; }
        string SharedSecret { get; set; }
        Nullable<int> LtiVersionId { get; set; }
        Nullable<bool> ConsentScreenInd { get; set; }
        Nullable<bool> OutcomesInd { get; set; }
        Nullable<bool> MessagesInd { get; set; }
        Nullable<int> SendUserName { get; set; }
        Nullable<int> SendUserEmail { get; set; }
        Nullable<int> SendUserRole { get; set; }
        Nullable<int> SendUserImage { get; set; }
        Nullable<int> PresentationTarget { get; set; }
        Nullable<int> PresentationHeight { get; set; }
        Nullable<int> PresentationWidth { get; set; }
        /// <summary>
        /// Plain ints, so a tool always names both its gallery and its provider.
        /// </summary>
        int GalleryId { get; set; }
        int ProviderId { get; set; }
    }
}
