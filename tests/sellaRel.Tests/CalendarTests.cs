/*
 * Checks rooms, buildings, events and resource board containers against the data store. Each is
 * created after NotLoadedFromDb, must get a positive id, and is read back; rooms and containers
 * are then deleted and read as null. The last test builds a team schedule feed link and decrypts
 * the query that follows the fixed page path.
 */
using System;
using System.Collections.Generic;
using sellaRel.nContent;
using sellaRel.niCalRSS;
using sellaRel.nResourceBoard;
using sellaRel.nTools;
using sellaRel.nVenue;
using Xunit;

namespace sellaRel.Tests
{
    // Calendar, iCal and RSS feeds, venues and resource board, through the business objects.
    public class CalendarTests
    {
        [Fact]
        public void RoomIsCreatedReadBackAndDeleted()
        {
            var room = new Room { school_id = Host.SchoolId, BuildingId = 18001, Number = "214", Name = "Chemistry lab", Capacity = "24" };
            room.NotLoadedFromDb();
            int id = room.Create(Host.UserId);

            Assert.True(id > 0);
            // RoomGet takes the room id before the user id.
            var read = Room.RoomGet(Host.SchoolId, id, Host.UserId);
            Assert.Equal("Chemistry lab", read.Name);
            Assert.Equal("214", read.Number);
            Assert.Equal(18001, read.BuildingId);

            // The delete goes through the created object, not the copy that was read.
            room.Delete(Host.UserId);
            Assert.Null(Room.RoomGet(Host.SchoolId, id, Host.UserId));
        }

        [Fact]
        public void BuildingIsCreatedReadBackAndListed()
        {
            var building = new Building { school_id = Host.SchoolId, BuildingName = "Science Center" };
            building.NotLoadedFromDb();
            int id = building.Create(Host.UserId);

            Assert.True(id > 0);
            Assert.Equal("Science Center", Building.BuildingGet(Host.SchoolId, id, Host.UserId).BuildingName);
            Assert.Contains(Building.BuildingList(Host.SchoolId, Host.UserId), b => b.BuildingId == id && b.BuildingName == "Science Center");
        }

        [Fact]
        public void EventIsCreatedReadInDetailAndListed()
        {
            var start = new DateTime(2024, 4, 12, 18, 30, 0);
            // GroupList is an empty list, so the event belongs to no category.
            var ev = new Event { school_id = Host.SchoolId, Title = "Spring concert", Location = "Main gym", StartDate = start, EndDate = start.AddHours(2), GroupList = new List<EventCategory>() };
            ev.NotLoadedFromDb();
            int id = ev.Create(Host.UserId);

            Assert.True(id > 0);
            var read = Event.EventDetailGet(Host.SchoolId, Host.UserId, id);
            Assert.Equal("Main gym", read.Location);
            Assert.Equal(start, read.StartDate);
            // The event must also show up, with its location, in the manage list called with the
            // arguments shown.
            Assert.Contains(Event.EventManageGet(Host.SchoolId, Host.UserId, 1, 0, 0, 0, null, null, null, null, null, null), e => e.EventId == id && e.Location == "Main gym");
        }

        [Fact]
        public void ResourceBoardContainerIsCreatedReadBackAndDeleted()
        {
            var container = new ResourceBoardContainer { school_id = Host.SchoolId, ShortDescription = "Research links", LongDescription = "Databases for the library" };
            container.NotLoadedFromDb();
            int id = container.Create(Host.UserId);

            Assert.True(id > 0);
            // ResourceBoardContainerGet takes no user id, and DeleteContainer is static, taking
            // only school and container ids.
            var read = ResourceBoardContainer.ResourceBoardContainerGet(Host.SchoolId, id);
            Assert.Equal("Research links", read.ShortDescription);
            Assert.Equal("Databases for the library", read.LongDescription);

            ResourceBoardContainer.DeleteContainer(Host.SchoolId, id);
            Assert.Null(ResourceBoardContainer.ResourceBoardContainerGet(Host.SchoolId, id));
        }
    
        [Fact]
        public void TeamScheduleFeedLinkCarriesTheTeamQueryEncrypted()
        {
            // The first id becomes uid in the query, the second becomes s, and the school year
            // becomes sy.
            string link = iCalRSS.iCalTeamScheduleGet(Host.SchoolId, 18011, 18012, "2023 - 2024").iCalLink;

            const string page = "/podium/feed/iCal.aspx?q=";
            Assert.StartsWith(page, link);
            // Substring drops the page path so only the encrypted part is decrypted. The plain
            // query holds the two enum values as integers, ml as -1, and the school year with its
            // spaces left as they are.
            Assert.Equal("sid=12&webapp=1&ae=1&ct=" + (int)cEnum.ContentEnum.TEAM_ROSTER + "&uid=18011&ot=" + (int)cEnum.AssociationEnum.GroupMemberPresetList
                + "&s=18012&ml=-1&sy=2023 - 2024", cEncryption.DecryptQueryString(link.Substring(page.Length)));
        }
    }
}
