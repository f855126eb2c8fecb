using sellaRel.nAthletics;
using Xunit;

namespace sellaRel.Tests
{
    // Job 7: athletics, through the business objects.
    public class AthleticsTests
    {
        [Fact]
        public void CoachIsSavedAndReadBack()
        {
            var coach = new AthleticCoach { school_id = Host.SchoolId, TeamId = 17001, Id = 17002, Head = true, Appointed = "2019", Bio = "Ran varsity track" };
            coach.Update(Host.UserId);

            var read = AthleticCoach.AthleticCoachGet(Host.SchoolId, Host.UserId, 17001, 17002);
            Assert.Equal("Ran varsity track", read.Bio);
            Assert.Equal("2019", read.Appointed);
            Assert.True(read.Head);
        }
    }
}
