using sellaRel.niCalRSS;
using sellaRel.nTools;
using sellaRel.nVenue;
using Xunit;

namespace sellaRel.Tests
{
    // Job 8: calendar, iCal and RSS feeds, venues and resource board, through the business objects.
    public class CalendarTests
    {
        [Fact]
        public void RoomIsCreatedAndReadBack()
        {
            var room = new Room { school_id = Host.SchoolId, BuildingId = 18001, Number = "214", Name = "Chemistry lab", Capacity = "24" };
            room.NotLoadedFromDb();
            int id = room.Create(Host.UserId);

            Assert.True(id > 0);
            var read = Room.RoomGet(Host.SchoolId, id, Host.UserId);
            Assert.Equal("Chemistry lab", read.Name);
            Assert.Equal("214", read.Number);
            Assert.Equal(18001, read.BuildingId);
        }
    
        [Fact]
        public void TeamScheduleFeedLinkCarriesTheTeamQueryEncrypted()
        {
            string link = iCalRSS.iCalTeamScheduleGet(Host.SchoolId, 18011, 18012, "2023 - 2024").iCalLink;

            const string page = "/podium/feed/iCal.aspx?q=";
            Assert.StartsWith(page, link);
            Assert.Equal("sid=12&webapp=1&ae=1&ct=" + (int)cEnum.ContentEnum.TEAM_ROSTER + "&uid=18011&ot=" + (int)cEnum.AssociationEnum.GroupMemberPresetList
                + "&s=18012&ml=-1&sy=2023 - 2024", cEncryption.DecryptQueryString(link.Substring(page.Length)));
        }
    }
}
