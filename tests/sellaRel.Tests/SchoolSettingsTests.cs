using sellaRel.nSchoolInfo;
using Xunit;

namespace sellaRel.Tests
{
    // Job 17: a school's settings, saved and read back through the business objects.
    public class SchoolSettingsTests
    {
        [Fact]
        public void NavSettingsAreSavedAndReadBack()
        {
            var nav = new NavSettings { school_id = Host.SchoolId, ShowScoreboard = 1, PhotoDefaultView = 3, ShowAttendance = 0 };
            nav.NavSettingsSave(Host.UserId);

            var read = NavSettings.NavSettingsGet(Host.SchoolId, Host.UserId);
            Assert.Equal(1, read.ShowScoreboard);
            Assert.Equal(3, read.PhotoDefaultView);
            Assert.Equal(0, read.ShowAttendance);
            Assert.Null(read.ShowFeaturedContent);
        }
    }
}
