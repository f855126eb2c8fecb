/*
 * A prioritised search link with URL, description and keywords held both as a string and as XML.
 */
namespace quateBex.nBusObjInterfaces.nSearch
{
    public interface IFeaturedLink : IBaseObj
    {
        int FeaturedLinkID { get; set; }
        int Priority { get; set; }
        string ShortDescription { get; set; }
        string Url { get; set; }
        string Description { get; set; }
        string Keywords { get; set; }
        string KeywordXML { get; set; }
    }
}
