/*
 * Site-wide settings: description, access and bulletin flags, title prefix and suffix, favicon and
 * home icon, analytics strings, mobile menu flags, default and delete markers, status, live and
 * staging URLs, and XML strings for sites, layouts, styles and fonts.
 */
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
        string HomeIcon { get; set; }
        string GoogleAnalytics { get; set; }
        /// <summary>
        /// An int, while the other markers here are bools.
        /// </summary>
        int DeleteInd { get; set; }
        bool ShowMobileMenuPhone { get; set; }
        bool ShowMobileMenuTablet { get; set; }
        /// <summary>
        /// The enable flag and its account string are independent, so an account can be stored
        /// while the flag is off.
        /// </summary>
        bool EnableOmniture { get; set; }
        string OmnitureAccount { get; set; }
        bool Default { get; set; }
        string SiteXml { get; set; }  //xml for checked sites
        string SiteLayoutXml { get; set; }  //xml for selected site layouts
        string SiteLayoutBlockXml { get; set; }  //xml for selected layout blocks
        string SiteStyleXml { get; set; }  //site style xml
        string SiteStyleElementXml { get; set; }  //site style css xml
        string SiteStyleContentXml { get; set; }  //content item and inheritence xml
        /// <summary>
        /// Google fonts and their link are kept in XML strings apart from the school font list.
        /// </summary>
        string SiteFontGoogleXml { get; set; }
        string SiteFontGoogleLinkXml { get; set; }
        string SiteFontSchoolXml { get; set; }
        int? StatusId { get; set; }
        string SiteUrl { get; set; }
        string StagingUrl { get; set; }
    }
}
