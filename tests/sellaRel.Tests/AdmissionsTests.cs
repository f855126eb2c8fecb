using sellaRel.nAdmissions;
using Xunit;

namespace sellaRel.Tests
{
    // Job 1: admissions, a prospect's events saved, read back and removed through the business objects.
    public class AdmissionsTests
    {
        [Fact]
        public void ProspectEventIsCreatedReadAndDeleted()
        {
            var ev = new ProspectEvent { school_id = Host.SchoolId, ProspectInstanceId = 10077, EventName = "Open house", EventDate = new System.DateTime(2024, 10, 5), EventType = new EventType { EventTypeId = 10001 } };
            ev.NotLoadedFromDb();
            int id = ev.Create(Host.UserId);

            var read = ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077, id);
            Assert.Equal("Open house", read.EventName);

            read.Delete(Host.UserId);
            Assert.Empty(ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077));
        }
    }
}
