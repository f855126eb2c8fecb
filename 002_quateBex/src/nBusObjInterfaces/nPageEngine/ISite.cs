/*
 * A site id with its custom CSS string.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISite : IBaseObj
    {
        int SiteId { get; set; }
        string CustomCss { get; set; }
    }
}
