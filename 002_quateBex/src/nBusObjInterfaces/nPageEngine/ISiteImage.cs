/*
 * An image belonging to a site: image id, short description and file name.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteImage : IBaseObj
    {
        int SiteId { get; set; }
        int ImageId { get; set; }
        string ShortDescription { get; set; }
        string FileName { get; set; }
    }
}
