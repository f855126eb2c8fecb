/*
 * A site menu: optional id, name, site id, and its mobile sort order and visibility.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteMenu : IBaseObj
    {
        int? MenuId { get; set; }
        string MenuName { get; set; }
        int SiteId { get; set; }
        int MobileSort { get; set; }
        bool MobileVisible { get; set; }
    }
}
