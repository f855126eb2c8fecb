/*
 * Holds a school image as raw bytes with its type, size, file name and dimensions, and flags for
 * default logo or seal.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface ISchoolLogo : IBaseObj
    {
        int LogoId { get; set; }
        string ShortDescription { get; set; }
        byte[] Logo { get; set; }
        string Type { get; set; }
        long Size { get; set; }
        string FileName { get; set; }
        int Height { get; set; }
        int Width { get; set; }
        bool DefaultLogo { get; set; }
        bool DefaultSeal { get; set; }
        /// <summary>
        /// Banner, iOS logo and favicon markers are ints, not bools like the default flags.
        /// </summary>
        int BannerInd { get; set; }
        int IosLogoInd { get; set; }
        int FaviconInd { get; set; }
    }
}
