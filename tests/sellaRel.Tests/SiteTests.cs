using System.Linq;
using sellaRel.nPageEngine;
using Xunit;

namespace sellaRel.Tests
{
    // Job 10: site and pages, through the business objects.
    public class SiteTests
    {
        [Fact]
        public void RedirectIsCreatedListedAndDeleted()
        {
            var redirect = new SiteRedirect { school_id = Host.SchoolId, FromUrl = "/old-admissions", ToUrl = "/admissions", Active = true };
            redirect.NotLoadedFromDb();
            int id = redirect.Create(Host.UserId);

            Assert.True(id > 0);
            var listed = SiteRedirect.SiteRedirectListGet(Host.SchoolId, Host.UserId, null).Single(r => r.Id == id);
            Assert.Equal("/old-admissions", listed.FromUrl);
            Assert.Equal("/admissions", listed.ToUrl);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(SiteRedirect.SiteRedirectListGet(Host.SchoolId, Host.UserId, null), r => r.Id == id);
        }
    }
}
