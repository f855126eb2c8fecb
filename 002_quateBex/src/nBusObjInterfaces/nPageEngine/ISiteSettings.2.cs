namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteSettings : IBaseObj
    {
        int? SiteId { get; set; }
        string ShortDescription { get; set; }
        bool ViewAccess { get; set; }
        bool ShowEmergencyBulletin { get; set; }
        string TitlePrepend { get; set; }
        string TitleAppend { get; set; }
        string FaviconFilename { get; set; }
        string GoogleAnalytics { get; set; }
        int DeleteInd { get; set; }
        bool ShowMobileMenuPhone { get; set; }
        bool ShowMobileMenuTablet { get; set; }
        bool EnableOmniture { get; set; }
        string OmnitureAccount { get; set; }
        bool Default { get; set; }
    }
}
