namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISitePanel : IBaseObj
    {
        int? SitePanelId { get; set; }
        bool PendingInd { get; set; }
        int SiteId { get; set; }
        string Description { get; set; }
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
