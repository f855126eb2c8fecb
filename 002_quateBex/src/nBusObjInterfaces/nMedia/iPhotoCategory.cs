/*
 * Contract for a photo category, extending a group item with per-category image settings: which
 * text fields are enabled, width and height for standard, zoom and thumbnail images, an image cap,
 * and security roles as XML.
 */
namespace quateBex.nBusObjInterfaces.nMedia
{
    public interface IPhotoCategory : quateBex.nBusObjInterfaces.nCommon.IGroupItem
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
