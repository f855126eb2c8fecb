using System;
using System.Linq;
using sellaRel.nEmergencyBulletin;
using Xunit;

namespace sellaRel.Tests
{
    // Job 11: communication (messages, notifications, broadcasts, emergency bulletins).
    public class CommunicationTests
    {
        [Fact]
        public void EmergencyBulletinIsCreatedListedAndDeleted()
        {
            var bulletin = new EmergencyBulletin { school_id = Host.SchoolId, Title = "Snow day", Message = "School closed",
                BeginDateTime = DateTime.Today, EndDateTime = DateTime.Today.AddDays(1) };
            bulletin.NotLoadedFromDb();
            bulletin.Create(Host.UserId);

            var listed = EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId).Single(b => b.Title == "Snow day");
            Assert.Equal("School closed", listed.Message);
            Assert.True(listed.BroadcastId > 0);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId), b => b.Title == "Snow day");
        }
    }
}
