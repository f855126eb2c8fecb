/*
 * Declares a photo category that extends IGroupItem. It adds switches for descriptions, titles and
 * captions, pixel sizes for standard, zoom and thumbnail images, public and image-limit settings,
 * and security roles held as one XML string.
 */
namespace quateBex.nBusObjInterfaces.nMedia
{
    using nCommon;

    public interface IPhotoCategory : IGroupItem
    {
        bool categoryDescriptionsEnabled { get; set; }
        bool imageTitlesEnabled { get; set; }
        bool imageCaptionsEnabled { get; set; }
        bool imageDescriptionsEnabled { get; set; }

        int standardWidth { get; set; }
        int standardHeight { get; set; }
        int zoomWidth { get; set; }
        int zoomHeight { get; set; }
        int thumbWidth { get; set; }
        int thumbHeight { get; set; }

        bool thumbEnabled { get; set; }
        bool zoomEnabled { get; set; }

        bool publicGroupInd { get; set; }
        int isPublic { get; set; }
        int imageMax { get; set; }
        string securityRolesXml { get; set; }
    }
}
