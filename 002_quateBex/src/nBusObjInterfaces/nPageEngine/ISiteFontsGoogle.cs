/*
 * A site's Google font link and its font list as XML.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteFontsGoogle : IBaseObj
    {
        int SiteId { get; set; }
        string Link { get; set; }
        string FontGoogleListXml { get; set; }
    }
}
