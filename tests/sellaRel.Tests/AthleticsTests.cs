/*
 * Checks the athletics business objects against the data store. Coaches, opponents and locations
 * are written by calling Update directly and read back through their static Get; deleted opponents
 * and locations then read back as null. A game is marked with MakeDirty before Update, while
 * teams, opponents and schedules go through NotLoadedFromDb and Create. Writes that lack a key or
 * a name throw cBLException.
 */
using System;
using sellaRel.nAthletics;
using sellaRel.nBlExceptions;
using Xunit;

namespace sellaRel.Tests
{
    // Athletics, through the business objects.
    public class AthleticsTests
    {
        [Fact]
        public void CoachIsSavedAndReadBack()
        {
            var coach = new AthleticCoach { school_id = Host.SchoolId, TeamId = 17001, Id = 17002, Head = true, Appointed = "2019", Bio = "Ran varsity track" };
            // Update is called on a coach that was never created, and the read afterwards finds
            // it. So Update also saves a new TeamId and Id pair.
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

            // The second write leaves Appointed null. The read shows the stored "2015" kept while
            // Bio changes to "new".
            new AthleticCoach { school_id = Host.SchoolId, TeamId = 17011, Id = 17012, Bio = "new" }.Update(Host.UserId);

            var read = AthleticCoach.AthleticCoachGet(Host.SchoolId, Host.UserId, 17011, 17012);
            Assert.Equal("2015", read.Appointed);
            Assert.Equal("new", read.Bio);
        }

        [Fact]
        public void OpponentIsSavedReadBackAndDeleted()
        {
            var opponent = new AthleticOpponent { school_id = Host.SchoolId, Id = 17101, Name = "Riverside Academy", City = "Dayton", AdEmail = "ad@riverside.org" };
            opponent.Update(Host.UserId);

            var read = AthleticOpponent.AthleticOpponentGet(Host.SchoolId, Host.UserId, 17101);
            Assert.Equal("Riverside Academy", read.Name);
            Assert.Equal("Dayton", read.City);
            Assert.Equal("ad@riverside.org", read.AdEmail);

            read.Delete(Host.UserId);
            Assert.Null(AthleticOpponent.AthleticOpponentGet(Host.SchoolId, Host.UserId, 17101));
        }

        [Fact]
        public void LocationIsSavedReadBackAndDeleted()
        {
            var location = new AthleticLocation { school_id = Host.SchoolId, Id = 17111, Name = "North field", City = "Xenia", Directions = "Past the gym" };
            location.Update(Host.UserId);

            var read = AthleticLocation.AthleticLocationGet(Host.SchoolId, Host.UserId, 17111);
            Assert.Equal("Xenia", read.City);
            Assert.Equal("Past the gym", read.Directions);

            read.Delete(Host.UserId);
            Assert.Null(AthleticLocation.AthleticLocationGet(Host.SchoolId, Host.UserId, 17111));
        }

        [Fact]
        public void GameIsSavedAndReadBack()
        {
            var game = new AthleticGameSchedule
            {
                school_id = Host.SchoolId, ScheduleId = 17121, SectionId = 17122, Title = "Homecoming",
                Gamedate = new DateTime(2024, 10, 4, 19, 0, 0), HomeAwayType = 1, SkipValidation = true
            };
            game.MakeDirty();
            game.Update(Host.UserId);

            // GameGet takes only the school and the schedule id, with no acting user.
            var read = AthleticGameSchedule.GameGet(Host.SchoolId, 17121);
            Assert.Equal("Homecoming", read.Title);
            Assert.Equal(17122, read.SectionId);
            Assert.Equal(new DateTime(2024, 10, 4, 19, 0, 0), read.Gamedate);
        }

        [Fact]
        public void WritesMissingTheirKeyOrNameAreRefused()
        {
            // This coach has an Id but no TeamId, and Update throws.
            Assert.Throws<cBLException>(() => new AthleticCoach { school_id = Host.SchoolId, Id = 17022, Appointed = "a", Bio = "b" }.Update(Host.UserId));

            // The opponent has only school_id set when its Create is refused.
            var opponent = new AthleticOpponent { school_id = Host.SchoolId };
            opponent.NotLoadedFromDb();
            Assert.Throws<cBLException>(() => opponent.Create(Host.UserId));

            // The team has a name and no other field, and its Create still throws.
            var team = new AthleticTeam { school_id = Host.SchoolId, Name = "JV soccer" };
            team.NotLoadedFromDb();
            Assert.Throws<cBLException>(() => team.Create(Host.UserId));
        }

        // The team has no schedule settings stored yet.
        [Fact]
        public void FirstScheduleOfATeamIsCreated()
        {
            var schedule = new AthleticSchedule { school_id = Host.SchoolId, AthleticTeam = new AthleticTeam { Id = 17131 }, Title = "Opener" };
            schedule.NotLoadedFromDb();

            // A positive id from Create is the only check.
            Assert.True(schedule.Create(Host.UserId) > 0);
        }
    }
}
