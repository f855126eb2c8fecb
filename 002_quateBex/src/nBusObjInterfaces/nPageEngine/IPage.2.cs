/*
 * Declares a page or menu item in a site's page tree. It holds its place in the hierarchy, its
 * URLs and link behaviour, a custom title and meta text, layout and site ids, and insert
 * positions. Options appear both as a dictionary and as a JSON string, and page regions are held
 * as XML.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    using System.Collections.Generic;

    public interface IPage : IBaseObj
    {
        int? Id { get; set; }
        int? MenuId { get; set; }
        int? ParentId { get; set; }
        int? PageTaskId { get; set; }
        bool? PublishInd { get; set; }
        bool PendingInd { get; set; }
        int ParentTaskId { get; set; }
        string Name { get; set; }
        int SortOrder { get; set; }
        string PageUrl { get; set; }
        string LinkUrl { get; set; }
        bool LinkNewWindow { get; set; }
        int Level { get; set; }
        string PageHierarchyString { get; set; }
        string CustomTitle { get; set; }
        string MetaKeywords { get; set; }
        string MetaDescription { get; set; }
        int? SSLLevel { get; set; }
        bool IsParentInd { get; set; }
        int? SiteLayoutId { get; set; }
        int? SiteId { get; set; }
        int PageFunctionType { get; set; }
        int? LinkToSiteId { get; set; }
        int? LinkToPageTaskId { get; set; }
        int MenuItemType { get; set; }
        bool DefaultPageInd { get; set; }
        /// <summary>
        /// These nullable neighbour ids set an insert position before or after another item, and
        /// either can be left unset.
        /// </summary>
        int? InsertAfterItemId { get; set; }
        int? InsertBeforeItemId { get; set; }
        int? ActionSwitch { get; set; }
        Dictionary<string, object> Options { get; set; }
        bool SaveStructure { get; set; }
        string PageRegionXml { get; set; }
        string OptionsJson { get; set; }
    }
}
