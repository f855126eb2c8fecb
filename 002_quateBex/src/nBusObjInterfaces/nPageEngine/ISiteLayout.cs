/*
 * A site layout: optional id, pending flag, site, description, usage count, column settings, style
 * id, a SaveStructure flag, and regions and blocks each as XML.
 */
namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteLayout : IBaseObj
    {
        int? SiteLayoutId { get; set; }
        bool PendingInd { get; set; }
        int SiteId { get; set; }
        string Description { get; set; }
        int? UsedCount { get; set; }
        int? DisplayColumns { get; set; }
        int? ColumnNumber { get; set; }
        int? SiteStyleId { get; set; }
        bool SaveStructure { get; set; }
        string RegionXml { get; set; }
        string BlockXml { get; set; }
    }
}
