namespace quateBex.nBusObjInterfaces.nPageEngine
{

    public interface ISiteFontsGoogle : IBaseObj
    {
        int SiteId { get; set; }
        string Link { get; set; }
        string FontGoogleListXml { get; set; }
    }
}
