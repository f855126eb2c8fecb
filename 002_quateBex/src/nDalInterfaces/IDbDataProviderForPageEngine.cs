/*
 * Declares the site and page builder's data calls: sites and menus, pages and links with pending
 * and publish steps, layouts and panels, styles, fonts, images, site settings and import,
 * redirects, and crawler reads with page HTML writes. Most saves and deletes take the logged-in
 * user and a business object and return an int, while detail reads that need several result sets
 * return DataSet. The same draft pattern repeats for pages, layouts and panels: each has an
 * UpdatePending call that takes an action code, and the layout and panel reads accept pendingInd.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nPageEngine;

namespace quateBex.nDalInterfaces
{
    
    public interface IDbDataProviderForPageEngine
    {
        IDataReader PodiumPagesGet();
        IDataReader PodiumPageControlsGet(int masterUserId, int userId, int taskId);

        IDataReader SitesGet(bool emergencyBulletinSites);

        IDataReader SiteMenuGet(int? menuId, int siteId);
        int SiteMenuSave(int loggedInUser, ISiteMenu pageMenu);
        int SiteMenuDelete(int loggedInUser, int menuId);

        IDataReader PagesGet(int menuId);

        /// <summary>
        /// Both the plain and crawler page reads take siteId and serverLevel, and they return
        /// separate lists.
        /// </summary>
        IDataReader SitePagesGet(int siteId, int serverLevel);
        IDataReader SitePagesCrawlerGet(int siteId, int serverLevel);

        IDataReader AllPagesGet();

        /// <summary>
        /// pending is a required bool here, while the layout and panel detail reads take a nullable
        /// pendingInd; menuItemId is nullable.
        /// </summary>
        DataSet PageDetailGet(int pageTaskId, int? menuItemId, bool pending);
        DataSet LinkDetailGet(int menuItemId);

        int PageSave(int loggedInUser, IPage page);
        int PageContentSave(int loggedInUser, IPage page);

        int PageDelete(int loggedInUser, IPage page);

        /// <summary>
        /// Page state changes go through int codes (action, newLayoutId, publishInd) rather than a
        /// separate method for each state.
        /// </summary>
        int PageUpdatePending(int loggedInUser, IPage page, int action);
        int PageChangeLayout(int loggedInUser, IPage page, int newLayoutId);
        int PageUpdatePublish(int loggedInUser, IPage page, int publishInd);

        /// <summary>
        /// The bulk calls take a page object plus pageXml, so one call covers many pages.
        /// </summary>
        int BulkAddPages(int loggedInUser, IPage page, string pageXml);

        IDataReader ToSiteLayoutsGet(int siteId, int siteLayoutId);

        int BulkChangeLayout(int loggedInUser, IPage page, string pageXml);

        IDataReader SpecialtyPagesGet(int siteId, int specialtyPageType);

        IDataReader SiteLayoutsGet(int siteId, bool? pendingInd, int? siteLayoutId, int? displayColumns);
        DataSet SiteLayoutDetail(int siteLayoutId, bool? pendingInd);

        int SiteLayoutSave(int loggedInUser, ISiteLayout siteLayout);
        int SiteLayoutDelete(int loggedInUser, ISiteLayout siteLayout);

        int SiteLayoutUpdatePending(int loggedInUser, ISiteLayout siteLayout, int action);

        DataSet SiteStyleListGet(int siteId, int? contentId, int returnCounts);
        DataSet SiteStyleGet(int siteId, int styleId);
        int SiteStyleSave(int loggedInUser, ISiteStyle style);
        int SiteStyleDelete(int loggedInUser, ISiteStyle siteStyle);
        IDataReader SiteStyleModesGet(int styleTypeId);
        IDataReader SiteStyleTemplatesGet(int? styleTypeId, int? styleModeId);
        IDataReader SiteStyleComponentsGet(int styleTypeId, int styleModeId, int ContentTypeId);
        IDataReader SiteStyleCustomGet(int siteId);
        int SiteStyleCustomSave(int loggedInUser, ISite site);

        /// <summary>
        /// Every id except the user is nullable, so the same call serves callers that know only
        /// some of them.
        /// </summary>
        IDataReader BlockLoadOptionsGet(int loggedInUser, int? contentId, int? siteId, int? detailPageFunctionType, 
            int? showallPageFunctionType, int? secondaryDetailPageFunctionType);
        IDataReader PageLoadOptionsGet(int loggedInUser, int pageFunctionType);
        DataSet SiteSettingsGet(int siteId);
        DataSet SiteSettingsListGet();
        /// <summary>
        /// Takes three XML strings, for site URLs, meta information and menus, alongside the
        /// settings object.
        /// </summary>
        int SiteSettingsSave(int loggedInUser, ISiteSettings siteSettings, string siteUrlXml, string metaInformationXml, string menuXml);
        IDataReader SiteImportGet(int schoolIdToImport);
        int SiteImportSave(int loggedInUser, ISiteSettings siteSettings);

        IDataReader SiteFontGet(int siteId);
        int SiteFontSave(ISiteFonts font);

        int SiteImageSave(int loggedInUser, ISiteImage image);

        IDataReader SiteImageListGet(int siteId);

        /// <summary>
        /// Image delete returns a DataSet, unlike the int returned by the other deletes.
        /// </summary>
        DataSet SiteImageDelete(ISiteImage image);

        IDataReader SiteFontGoogleGet(int siteId);
        int SiteFontGoogleSave(ISiteFontsGoogle fontGoogle);

        IDataReader SiteRedirectListGet(string searchString);
        int SiteRedirectSave(int loggedInUser, ISiteRedirect siteRedirect);
        int SiteRedirectDelete(int loggedInUser, ISiteRedirect siteRedirect);
        /// <summary>
        /// Acts on many redirects in one call: ids is a string, active is an int, and a bool result
        /// is returned.
        /// </summary>
        bool SiteRedirectBulkActions(int active, string ids);

        IDataReader CrawlSitesGet();
        /// <summary>
        /// Stores a page's title and HTML for a site and task, together with a NoIndex flag.
        /// </summary>
        void CrawlPageHtmlSet(int siteId, int taskId, string pageTitle, string pageData, bool NoIndex);

        IDataReader SitePanelsGet(int siteId, bool? pendingInd, int? sitePanelId, int? displayColumns);
        DataSet SitePanelDetail(int sitePanelId, bool? pendingInd);
        int SitePanelSave(int loggedInUser, ISitePanel sitePanel);
        int SitePanelDelete(int loggedInUser, ISitePanel sitePanel);
        int SitePanelUpdatePending(int loggedInUser, ISitePanel sitePanel, int action);


        /// <summary>
        /// Gets sites layouts that the from site is allowed to copy to
        /// </summary>
        /// <param name="siteLayoutId"></param>
        /// <returns></returns>
        System.Data.IDataReader ToSiteLayoutsGet(int schooId, int siteId, int siteLayoutId);

        void CrawlPageHtmlSet(int siteId, int taskId, string pageTitle, string pageData);
    }
}
