/*
 * A site style: optional id, site, type and mode ids, name, content options and element CSS as
 * lists with XML twins, settings as a dictionary with a string twin, and a SaveDetail flag.
 */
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
        /// <summary>
        /// Like the list and XML pairs, Settings and SettingsString are separately settable, so
        /// callers must keep each pair in step.
        /// </summary>
        Dictionary<string, object> Settings { get; set; }
        bool SaveDetail { get; set; }
        string ContentOptionsXml { get; set; }
        string ElementCssXml { get; set; }
        string SettingsString { get; set; }
    }
}
