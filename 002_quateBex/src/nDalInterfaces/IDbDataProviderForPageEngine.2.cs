using System;
using System.Data;
using quateBex.nBusObjInterfaces.nPageEngine;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPageEngine
    {
        #region CMS Page
        /// <summary>
        /// Gets a list of podium pages
        /// </summary>
        /// <returns></returns>
        System.Data.IDataReader PodiumPagesGet();

        /// <summary>
        /// Gets a list of podium page controls
        /// </summary>
        /// <param name="masterUserId"></param>
        /// <param name="userId"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        System.Data.IDataReader PodiumPageControlsGet(int masterUserId, int userId, int taskId);
        #endregion

        #region Site
        /// <summary>
        /// Gets the sites for entity.
        /// </summary>
        /// <param name="emergencyBulletinSites"></param>
        /// <returns>a IDataReader</returns>
        System.Data.IDataReader SitesGet(bool emergencyBulletinSites);

        /// <summary>
        /// Gets the menu. If menuID is null all schools menus will be outputed. If siteId is null all site menus will be outputted
        /// </summary>
        /// <param name="menuId">the menu id.</param>
        /// <param name="siteId">The site id.</param>
        /// <returns></returns>
        System.Data.IDataReader SiteMenuGet(int? menuId, int siteId);

        /// <summary>
        /// Saves the menu.
        /// </summary>
        /// <param name="pageMenu">the menu</param>
        /// <returns></returns>
        int SiteMenuSave(int loggedInUser, ISiteMenu pageMenu);

        /// <summary>
        /// Deletes the menu.
        /// </summary>
        /// <param name="menuId">the menu id</param>
        int SiteMenuDelete(int loggedInUser, int menuId);
        #endregion

        #region Page
        /// <summary>
        /// Gets the pages of a menu.
        /// </summary>
        /// <param name="menuId">the menu id</param>
        /// <returns></returns>
        System.Data.IDataReader PagesGet(int menuId);

        /// <summary>
        /// Sites the pages get.
        /// </summary>
        /// <param name="siteId">The siteId.</param>
        /// <param name="serverLevel">0 to show all, 1 for site pages only, 2 for server pages only.</param>
        /// <returns></returns>
        System.Data.IDataReader SitePagesGet(int siteId, int serverLevel);

        /// <summary>
        /// for autocomplete
        /// </summary>
        /// <returns></returns>
        System.Data.IDataReader AllPagesGet();

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <param name="pageTaskId">The page task id.</param>
        /// <param name="menuItemId">The menu item id</param>
        /// <returns></returns>
        System.Data.DataSet PageDetailGet(int pageTaskId, int? menuItemId, bool pending);

        /// <summary>
        /// Get the detail for a link page item (p2_page with module_type = 3)
        /// </summary>
        /// <param name="menuItemId"></param>
        /// <returns></returns>
        System.Data.DataSet LinkDetailGet(int menuItemId);

        /// <summary>
        /// Saves the page.
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        /// <returns></returns>
        int PageSave(int loggedInUser, IPage page);

        /// <summary>
        /// PageContentSave
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        int PageContentSave(int loggedInUser, IPage page);

        /// <summary>
        /// Deletes the page.
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        int PageDelete(int loggedInUser, IPage page);

        /// <summary>
        /// Page Update Pending
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        int PageUpdatePending(int loggedInUser, IPage page, int action);

        /// <summary>
        /// Change Layout
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        int PageChangeLayout(int loggedInUser, IPage page, int newLayoutId);
        /// <summary>
        /// Page Update Publish
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        /// <param name="publishInd">The value to publish.</param>
        int PageUpdatePublish(int loggedInUser, IPage page, int publishInd);

        /// <summary>
        /// Bulk add pages
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        ///  <param name="pageXml">The new pages.</param>
        int BulkAddPages(int loggedInUser, IPage page, string pageXml);

        /// <summary>
        /// Gets sites layouts that the from site is allowed to copy to
        /// </summary>
        /// <param name="siteLayoutId"></param>
        /// <returns></returns>
        System.Data.IDataReader ToSiteLayoutsGet(int schooId, int siteId, int siteLayoutId);

        /// <summary>
        /// Change Layout
        /// </summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="page">The page.</param>
        int BulkChangeLayout(int loggedInUser, IPage page, string pageXml);

        /// <summary>
        /// Pageses the specialty pages the site.
        /// </summary>
        /// <param name="siteId">The siteId.</param>
        /// <param name="specialtyPageType">Type of the specialty page.</param>
        /// <returns></returns>
        System.Data.IDataReader SpecialtyPagesGet(int siteId, int specialtyPageType);
        #endregion

        #region Layout
        /// <summary>
        /// layoutses the get.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="pendingInd">The pending ind.</param>
        /// <param name="siteLayoutId">The page layout id.</param>
        /// <param name="displayColumns">The display columns.</param>
        /// <returns></returns>
        System.Data.IDataReader SiteLayoutsGet(int siteId, bool? pendingInd, int? siteLayoutId, int? displayColumns);

        /// <summary>
        /// PageLayouts the detail.
        /// </summary>
        /// <param name="siteLayoutId">The page layout id.</param>
        /// <param name="pendingInd">if set to <c>true</c> [pending ind].</param>
        /// <returns></returns>
        System.Data.DataSet SiteLayoutDetail(int siteLayoutId, bool? pendingInd);
        /// <summary>
        /// Saves the page layout.
        /// </summary>
        /// <param name="siteLayout">The page layout.</param>
        /// <param name="loggedInUser">The logged in user id.</param>
        int SiteLayoutSave(int loggedInUser, ISiteLayout siteLayout);
        /// <summary>
        /// Deletes the page layout.
        /// </summary>
        /// <param name="loggedInUser">The logged in user id.</param>
        /// <param name="siteLayout">The page layout.</param>
        int SiteLayoutDelete(int loggedInUser, ISiteLayout siteLayout);
        /// <summary>
        /// Updates the pending layout.
        /// </summary>
        /// <param name="loggedInUser">The logged in user id.</param>
        /// <param name="siteLayout">The page layout.</param>
        /// <param name="action">1=update, 2=insert, 3=delete，4=publish</param>
        /// <returns></returns>
        int SiteLayoutUpdatePending(int loggedInUser, ISiteLayout siteLayout, int action);
        #endregion

        #region Site Style
        /// <summary>
        /// Gets Site Styles.
        /// </summary>
        /// <param name="siteId">The page layout id.</param>
        /// <param name="contentId">The page layout id.</param>
        /// <param name="returnCounts">The page layout id.</param>
        /// <returns></returns>
        System.Data.DataSet SiteStyleListGet(int siteId, int? contentId, int returnCounts);

        /// <summary>
        /// Gets Site Styles.
        /// </summary>
        /// <param name="siteId">The page layout id.</param>
        /// <param name="styleId">The page layout id.</param>
        /// <returns></returns>
        System.Data.DataSet SiteStyleGet(int siteId, int styleId);


        /// <summary>
        /// Saves Site Styles.
        /// </summary>
        /// <param name="style">The page site style.</param>
        /// <param name="loggedInUser">The logged in user id.</param>
        int SiteStyleSave(int loggedInUser, ISiteStyle style);


        /// <summary>
        /// Deletes Site Styles.
        /// </summary>
        /// <param name="loggedInUser">The logged in user id.</param>
        /// <param name="siteStyle">The site style.</param>
        int SiteStyleDelete(int loggedInUser, ISiteStyle siteStyle);


        /// <summary>
        /// Gets modes for Styles.
        /// </summary>
        /// <param name="styleTypeId"></param>
        IDataReader SiteStyleModesGet(int styleTypeId);

        /// <summary>
        /// Gets Templates for Styles.
        /// </summary>
        /// <param name="styleTypeId"></param>
        IDataReader SiteStyleTemplatesGet(int? styleTypeId, int? styleModeId);

        /// <summary>
        /// Gets Styles.
        /// This proc uses a select from sys.columns to get the components
        /// </summary>
        /// <param name="styleTypeId"></param>
        /// <param name="styleModeId"></param>
        /// <param name="ContentTypeId"></param>
        IDataReader SiteStyleComponentsGet(int styleTypeId, int styleModeId, int ContentTypeId);

        /// <summary>
        /// Gets Style custom.
        /// </summary>
        /// <param name="siteId"></param>
        IDataReader SiteStyleCustomGet(int siteId);

        /// <summary>
        /// Saves Stlyes Custom.
        /// </summary>
        /// <param name="site">The site object</param>
        /// <param name="loggedInUser">The logged in user id.</param>
        int SiteStyleCustomSave(int loggedInUser, ISite site);
        #endregion

        #region Cms Settings
        /// <summary>
        /// Get the load options for the block controls in respect of what page function types and actions they have
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="contentId">refers to a column in p2_cms_content_type (only used for block controls)</param>
        /// <param name="siteId">can be used to restrict that controls that depend on user group in that site</param>
        /// <param name="detailPageFunctionType"></param>
        /// <param name="showallPageFunctionType"></param>
        /// <returns></returns>
        IDataReader BlockLoadOptionsGet(int loggedInUser, int? contentId, int? siteId, int? detailPageFunctionType, int? showallPageFunctionType, int? secondaryDetailPageFunctionType);

        IDataReader PageLoadOptionsGet(int loggedInUser, int pageFunctionType);

        /// <summary>
        /// Site setting gets
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        System.Data.DataSet SiteSettingsGet(int siteId);

        /// <summary>
        /// Site setting list gets
        /// </summary>
        /// <returns></returns>
        System.Data.DataSet SiteSettingsListGet();

        /// <summary>
        /// Save log in settings
        /// </summary>
        /// <param name="siteSettings"></param>
        /// <param name="siteUrlXml"></param>
        /// <param name="metaInformationXml"></param>
        /// <param name="loggedInUser"></param>
        int SiteSettingsSave(int loggedInUser, ISiteSettings siteSettings, string siteUrlXml, string metaInformationXml, string menuXml);

        #endregion 
        #region Site Fonts
        /// <summary>
        /// Gets site fonts.
        /// </summary>
        /// <param name="siteId"></param>
        IDataReader SiteFontGet(int siteId);
        /// <summary>
        /// Saves the site fonts.
        /// </summary>
        /// <param name="font">font</param>
        int SiteFontSave(ISiteFonts font);
        #endregion

        #region Site Images
        /// <summary>
        /// Site images saves
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        int SiteImageSave(int loggedInUser, ISiteImage image);
        /// <summary>
        /// Site image list gets
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        IDataReader SiteImageListGet(int siteId);
        /// <summary>
        /// Site images deletes
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        DataSet SiteImageDelete(ISiteImage image);


        #endregion

        #region Site Fonts Google
        /// <summary>
        /// Gets site Google fonts.
        /// </summary>
        /// <param name="siteId"></param>
        IDataReader SiteFontGoogleGet(int siteId);
        /// <summary>
        /// Saves the site Google fonts.
        /// </summary>
        /// <param name="fontGoogle">font</param>
        int SiteFontGoogleSave(ISiteFontsGoogle fontGoogle);
        #endregion

        #region Site Redirect
        /// <summary>
        /// Gets the site redirect list.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <returns></returns>
        System.Data.IDataReader SiteRedirectListGet(string searchString);

        /// <summary>
        /// Saves the site redirect.
        /// </summary>
        /// <param name="siteRedirect">The site redirect.</param>
        /// <param name="loggedInUser">The logged in user id.</param>
        int SiteRedirectSave(int loggedInUser, ISiteRedirect siteRedirect);

        /// <summary>
        /// Deletes the site redirect.
        /// </summary>
        /// <param name="siteRedirect">The site redirect.</param>
        int SiteRedirectDelete(int loggedInUser, ISiteRedirect siteRedirect);

        bool SiteRedirectBulkActions(int active, string ids);
        #endregion
        #region Crawler
        IDataReader CrawlSitesGet();
        void CrawlPageHtmlSet(int siteId, int taskId, string pageTitle, string pageData);
        #endregion

         #region Site Panels
        /// <summary>
        /// panelses the get.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="pendingInd">The pending ind.</param>
        /// <param name="sitePanelId">The page panel id.</param>
        /// <param name="displayColumns">The display columns.</param>
        /// <returns></returns>
        System.Data.IDataReader SitePanelsGet(int siteId, bool? pendingInd, int? sitePanelId, int? displayColumns);

        /// <summary>
        /// PagePanels the detail.
        /// </summary>
        /// <param name="sitePanelId">The page panel id.</param>
        /// <param name="pendingInd">if set to <c>true</c> [pending ind].</param>
        /// <returns></returns>
        System.Data.DataSet SitePanelDetail(int sitePanelId, bool? pendingInd);
        /// <summary>
        /// Saves the page panel.
        /// </summary>
        /// <param name="sitePanel">The page panel.</param>
        /// <param name="loggedInUser">The logged in user id.</param>
        int SitePanelSave(int loggedInUser, ISitePanel sitePanel);
        /// <summary>
        /// Deletes the page panel.
        /// </summary>
        /// <param name="loggedInUser">The logged in user id.</param>
        /// <param name="sitePanel">The page panel.</param>
        int SitePanelDelete(int loggedInUser, ISitePanel sitePanel);
        /// <summary>
        /// Updates the pending panel.
        /// </summary>
        /// <param name="loggedInUser">The logged in user id.</param>
        /// <param name="sitePanel">The page panel.</param>
        /// <param name="action">1=update, 2=insert, 3=delete，4=publish</param>
        /// <returns></returns>
        int SitePanelUpdatePending(int loggedInUser, ISitePanel sitePanel, int action);
        #endregion
    }
}
