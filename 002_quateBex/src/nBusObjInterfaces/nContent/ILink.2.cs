
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ILink : IBaseObj
    {
        int LinkID { get; set; }

        string Description { get; set; }

        string ShortDescription { get; set; }

        string Url { get; set; }

        int ContextLabelID { get; set; }

        int ContextValue { get; set; }

        int LibraryResourceId { get; set; }

        bool NewBrowser { get; set; }

        int LinkToSiteId { get; set; }

        int LinkToPageTaskId { get; set; }

        int LinkItemType { get; set; }

    }
}
