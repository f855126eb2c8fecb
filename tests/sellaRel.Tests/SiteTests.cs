/*
 * Tests site and page objects: redirects, user portals, mobile menu items, page crawling and
 * lookup, site styles and template issue copies. Store-backed tests create through the object,
 * reread through a static list or getter for Host.SchoolId and compare ids and fields.
 * FindPageByUrl and MakeNew run on objects built in memory. The refusal test expects a plain
 * Exception or a cBLException when a needed id is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nMobile;
using sellaRel.nPageEngine;
using sellaRel.nPortal;
using sellaRel.nPushpage;
using sellaRel.nSite.nStyle;
using Xunit;

namespace sellaRel.Tests
{
    // Site and pages, through the business objects.
    public class SiteTests
    {
        [Fact]
        public void TwoRedirectsAreCreatedListedAndDeleted()
        {
            var redirect = new SiteRedirect { school_id = Host.SchoolId, FromUrl = "/old-admissions", ToUrl = "/admissions", Active = true };
            redirect.NotLoadedFromDb();
            // Two redirects are created so the test can check that they get distinct ids and that
            // the list keeps each one's own URLs.
            int id = redirect.Create(Host.UserId);
            var other = new SiteRedirect { school_id = Host.SchoolId, FromUrl = "/old-giving", ToUrl = "/giving", Active = true };
            other.NotLoadedFromDb();
            int otherId = other.Create(Host.UserId);

            Assert.True(id > 0);
            Assert.NotEqual(id, otherId);
            var list = SiteRedirect.SiteRedirectListGet(Host.SchoolId, Host.UserId, null);
            var listed = list.Single(r => r.Id == id);
            var otherListed = list.Single(r => r.Id == otherId);
            Assert.Equal("/old-admissions", listed.FromUrl);
            Assert.Equal("/admissions", listed.ToUrl);
            Assert.Equal("/giving", otherListed.ToUrl);

            // Delete is called on the listed copies, which carry the ids that came from the list.
            listed.Delete(Host.UserId);
            otherListed.Delete(Host.UserId);
            Assert.DoesNotContain(SiteRedirect.SiteRedirectListGet(Host.SchoolId, Host.UserId, null), r => r.Id == id || r.Id == otherId);
        }
    
        [Fact]
        public void RedirectToAPageKeepsTheSiteAndTaskNotAUrl()
        {
            // ToUrl is set alongside a site and page task. Read back, the site and task ids are
            // kept and ToUrl comes back null.
            var redirect = new SiteRedirect { school_id = Host.SchoolId, FromUrl = "/old-athletics", ToSiteId = 20001, ToPageTaskId = 20002, ToUrl = "/ignored", Active = true };
            redirect.NotLoadedFromDb();
            int id = redirect.Create(Host.UserId);

            var listed = SiteRedirect.SiteRedirectListGet(Host.SchoolId, Host.UserId, null).Single(r => r.Id == id);
            Assert.Equal(20002, listed.ToPageTaskId);
            Assert.Equal(20001, listed.ToSiteId);
            Assert.Null(listed.ToUrl);
            listed.Delete(Host.UserId);
        }

        [Fact]
        public void UserPortalIsListedForItsUserAndRenamedInPlace()
        {
            // The portal for user 20011 gets its school and name before Create, which returns the
            // task id compared below.
            var portal = cPortal.CreateEmptyUserPortal(20011);
            portal.school_id = Host.SchoolId;
            portal.Name = "My day";
            int taskId = portal.Create(Host.UserId);

            // The stored copy is renamed and updated. The second list must still hold a single
            // portal with the same TaskID, so Update renamed it in place rather than adding one.
            var stored = cPortal.PortalsGet(Host.SchoolId, 20011).Single();
            stored.Name = "My week";
            stored.Update(Host.UserId);

            var listed = cPortal.PortalsGet(Host.SchoolId, 20011).Single();
            Assert.Equal(taskId, listed.TaskID);
            Assert.Equal("My week", listed.Name);
        }

        [Fact]
        public void PortalsAndRedirectsWithoutTheirIdsAreRefused()
        {
            // Assert.Throws matches the exact type, so user id 0 must raise a plain Exception, not
            // a subclass. The update and delete that lack ids must raise cBLException.
            Assert.Throws<Exception>(() => cPortal.CreateEmptyUserPortal(0));
            Assert.Throws<cBLException>(() => new cPortal { school_id = Host.SchoolId, Name = "x" }.Update(Host.UserId));
            Assert.Throws<cBLException>(() => new SiteRedirect { school_id = Host.SchoolId, FromUrl = "/a" }.Delete(Host.UserId));
        }
    
        [Fact]
        public void MobileMenuItemIsFoundByItsTaskUntilDeleted()
        {
            var item = new MenuItem { school_id = Host.SchoolId, MvcTaskId = 20021, PageTypeId = 3, MenuLabel = "Scores" };
            // MenuItemSave and MenuItemDelete take no user id. After the delete, MobileMenuItemGet
            // still returns an item, with PageTypeId -1 rather than null.
            item.MenuItemSave();

            Assert.Equal(3, MenuItem.MobileMenuItemGet(Host.SchoolId, 20021).PageTypeId);

            item.MenuItemDelete();
            Assert.Equal(-1, MenuItem.MobileMenuItemGet(Host.SchoolId, 20021).PageTypeId);
        }

        [Fact]
        public void CrawledPageHtmlIsSavedAndPageIsFoundByUrlPastALinkWithoutPath()
        {
            var page = new Page { school_id = Host.SchoolId, SiteId = 20041, PageTaskId = 20042, Name = "About", PageUrl = "/about", MenuItemType = (int)Page.MenuItemTypes.Page };

            Assert.True(page.CrawlPageHtmlSet("<p>About us</p>"));
            var link = new Page { MenuItemType = (int)Page.MenuItemTypes.Url };
            // The Url-type link comes first and has no PageUrl. FindPageByUrl must step past it,
            // match "/About" to "/about" regardless of case, and return the same instance.
            Assert.Same(page, Page.FindPageByUrl(new List<Page> { link, page }, "/About"));
        }

        [Fact]
        public void SiteStyleSettingsClearedAfterASaveStayCleared()
        {
            var style = new SiteStyle { school_id = Host.SchoolId, SiteId = 20051, StyleTypeId = 1, StyleModeId = 1, Name = "Blue",
                Settings = new Dictionary<string, object> { { "color", "blue" } } };
            style.NotLoadedFromDb();
            int id = style.Create(Host.UserId);
            Assert.Equal("blue", SiteStyle.SiteStyleGet(Host.SchoolId, 20051, id, Host.UserId).Settings["color"]);

            // Setting Id and calling Create again saves onto the same style and returns the same
            // id. With Settings cleared, the read gives null Settings, not an empty dictionary.
            style.Id = id;
            style.Settings.Clear();
            Assert.Equal(id, style.Create(Host.UserId));
            Assert.Null(SiteStyle.SiteStyleGet(Host.SchoolId, 20051, id, Host.UserId).Settings);
        }

        [Fact]
        public void IssueCopyLeavesTheOriginalRegionsAndStylesAsTheyWere()
        {
            var issue = new cTemplateIssueExtended { school_id = Host.SchoolId, TemplateIssueID = 20061,
                ContentRegionCollection = new List<cContentRegion> { new cContentRegion { ContentRegionID = 20062, StyleCategoryID = 37 } },
                StyleClassCollection = new List<cStyleClass> { new cStyleClass { CategoryID = 37, ParentCategoryID = 4, ClassIndexID = 5, CssClass = ".ppContent37 a" } } };
            // The copy resets the region id to 0 and rewrites the CSS class with -1 in place of
            // 37, while the original keeps its id, category and CSS text. The copy therefore holds
            // its own region and style objects.
            var copy = issue.MakeNew();

            Assert.Equal(0, copy.ContentRegionCollection[0].ContentRegionID);
            Assert.Equal(".ppContent-1 a", copy.StyleClassCollection[0].CssClass);
            Assert.Equal(20062, issue.ContentRegionCollection[0].ContentRegionID);
            Assert.Equal(37, issue.ContentRegionCollection[0].StyleCategoryID);
            Assert.Equal(37, issue.StyleClassCollection[0].CategoryID);
            Assert.Equal(".ppContent37 a", issue.StyleClassCollection[0].CssClass);
        }
    }
}
