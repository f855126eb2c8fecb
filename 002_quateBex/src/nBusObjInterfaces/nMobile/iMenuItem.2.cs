namespace quateBex.nBusObjInterfaces.nMobile
{
    public interface iMenuItem : IBaseObj
    {
        int MvcTaskId { get; set; }
        int PageTypeId { get; set; }
        int TaskId { get; set; }
        string MenuLabel { get; set; }
        int SortOrder { get; set; }
        string IconFilename { get; set; }
        string SecurityRoles { get; set; }

        string UrlDescription { get; set; }
        bool UrlNewWindow { get; set; }
        string HtmlDescription { get; set; }
    }
}
