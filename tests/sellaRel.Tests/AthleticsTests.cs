using sellaRel.nAthletics;
using sellaRel.nBlExceptions;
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

        [Fact]
        public void CoachUpdateWithoutAppointedKeepsTheStoredOne()
        {
            new AthleticCoach { school_id = Host.SchoolId, TeamId = 17011, Id = 17012, Appointed = "2015", Bio = "old" }.Update(Host.UserId);

            new AthleticCoach { school_id = Host.SchoolId, TeamId = 17011, Id = 17012, Bio = "new" }.Update(Host.UserId);

            var read = AthleticCoach.AthleticCoachGet(Host.SchoolId, Host.UserId, 17011, 17012);
            Assert.Equal("2015", read.Appointed);
            Assert.Equal("new", read.Bio);
        }

        [Fact]
        public void WritesMissingTheirKeyOrNameAreRefused()
        {
            Assert.Throws<cBLException>(() => new AthleticCoach { school_id = Host.SchoolId, Id = 17022, Appointed = "a", Bio = "b" }.Update(Host.UserId));

            var opponent = new AthleticOpponent { school_id = Host.SchoolId };
            opponent.NotLoadedFromDb();
            Assert.Throws<cBLException>(() => opponent.Create(Host.UserId));

            var team = new AthleticTeam { school_id = Host.SchoolId, Name = "JV soccer" };
            team.NotLoadedFromDb();
            Assert.Throws<cBLException>(() => team.Create(Host.UserId));
        }
    }
}
