/*
 * A page in the page engine: ids for menu, parent, task, site, layout and link targets, publish
 * and pending flags, name, sort order, URLs, level and hierarchy string, custom title and meta
 * fields, insert position, and options both as a dictionary and as JSON.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nPageEngine {
    public interface IPage : IBaseObj {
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
        /// <summary>
        /// No setter while MetaRobotsSelected has one, so through this interface the robots choice
        /// is changed via the list.
        /// </summary>
        string MetaRobotXml { get;  }
        List<int> MetaRobotsSelected { get; set; }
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
        /// InsertAfterItemId and InsertBeforeItemId are both nullable, so neither, one or both can
        /// be given.
        /// </summary>
        int? InsertAfterItemId { get; set; }
        int? InsertBeforeItemId { get; set; }
        int? ActionSwitch { get; set; }
        /// <summary>
        /// Options and OptionsJson are separately settable; nothing here keeps them in step.
        /// </summary>
        Dictionary<string, object> Options { get; set; }
        bool SaveStructure { get; set; }
        string PageRegionXml { get; set; }
        string OptionsJson { get; set; }
    }
}
