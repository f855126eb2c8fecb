/*
 * A site panel, like ISiteLayout but with no style id and with page and layout usage counts beside
 * the total.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISitePanel : IBaseObj
    {
        int? SitePanelId { get; set; }
        bool PendingInd { get; set; }
        int SiteId { get; set; }
        string Description { get; set; }
        /// <summary>
        /// UsedCount, PageUsedCount and LayoutUsedCount are separate, so nothing here makes the
        /// first equal the sum of the others.
        /// </summary>
        int? UsedCount { get; set; }
        int? PageUsedCount { get; set; }
        int? LayoutUsedCount { get; set; }
        int? DisplayColumns { get; set; }
        int? ColumnNumber { get; set; }
        bool SaveStructure { get; set; }
        string RegionXml { get; set; }
        string BlockXml { get; set; }
    }
}
