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
