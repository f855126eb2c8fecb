/*
 * A mobile menu entry with MVC task, page type and task ids, a label, a sort order, an icon,
 * security roles as one string, a URL with a new-window flag, and an HTML description.
 */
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
