using System.Linq;
using sellaRel.nMonitorTeam;
using Xunit;

namespace sellaRel.Tests
{
    // Job 20: a comment-monitoring team, created, listed by category and removed through the business objects.
    public class ToolsTests
    {
        [Fact]
        public void MonitorTeamIsCreatedListedAndDeleted()
        {
            var team = new MonitorTeam { school_id = Host.SchoolId, CategoryId = 10020, ShortDescription = "Deans", SortOrder = 1, EmailAccess = true };
            team.NotLoadedFromDb();
            team.Create(Host.UserId);

            var listed = MonitorTeam.MonitorTeamList(Host.SchoolId, Host.UserId, 10020).Single();
            Assert.Equal("Deans", listed.ShortDescription);
            Assert.True(listed.EmailAccess);
            Assert.Empty(listed.TeamMemberList);

            listed.Delete(Host.UserId);
            Assert.Empty(MonitorTeam.MonitorTeamList(Host.SchoolId, Host.UserId, 10020));
        }
    }
}
