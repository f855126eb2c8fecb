namespace quateBex.nBusObjInterfaces.nPageEngine
{
    using System.Collections.Generic;

    public interface ISiteStyle : IBaseObj
    {
        int? Id { get; set; }
        int SiteId { get; set; }
        int StyleTypeId { get; set; }
        int StyleModeId { get; set; }
        string Name { get; set; }
        List<ContentOptionItem> ContentOptions { get; set; }
        List<ElementCssItem> ElementCss { get; set; }
        Dictionary<string, object> Settings { get; set; }
        bool SaveDetail { get; set; }
        string ContentOptionsXml { get; set; }
        string ElementCssXml { get; set; }
        string SettingsString { get; set; }
    }
}
