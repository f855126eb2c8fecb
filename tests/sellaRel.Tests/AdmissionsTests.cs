using System;
using sellaRel.nAdmissions;
using sellaRel.nBlExceptions;
using Xunit;

namespace sellaRel.Tests
{
    // Job 1: admissions, a prospect's events saved, read back and removed through the business objects.
    public class AdmissionsTests
    {
        [Fact]
        public void ProspectEventIsCreatedReadAndDeleted()
        {
            var ev = new ProspectEvent { school_id = Host.SchoolId, ProspectInstanceId = 10077, EventName = "Open house", EventDate = new DateTime(2024, 10, 5), EventType = new EventType { EventTypeId = 10001 } };
            ev.NotLoadedFromDb();
            int id = ev.Create(Host.UserId);

            var read = ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077, id);
            Assert.Equal("Open house", read.EventName);

            read.Delete(Host.UserId);
            Assert.Empty(ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("2025 - 2026", false)]
        public void ProspectNeedsEnteringYearAndGrade(string year, bool withGrade)
        {
            var prospect = new Prospect { school_id = Host.SchoolId, EnteringYear = year, EnteringGrade = withGrade ? new nSchoolInfo.GradeLevel() : null };
            prospect.NotLoadedFromDb();

            var ex = Assert.Throws<cBLException>(() => prospect.Create(Host.UserId));
            Assert.Equal(ExceptionCode.ValueMissing, ex.ExceptionCode);
        }

        [Fact]
        public void ProspectUpdateNeedsItsInstance()
        {
            var prospect = new Prospect { school_id = Host.SchoolId, EnteringYear = "2025 - 2026", EnteringGrade = new nSchoolInfo.GradeLevel() };
            prospect.MakeDirty();

            var ex = Assert.Throws<cBLException>(() => prospect.Update(Host.UserId));
            Assert.Equal(ExceptionCode.InvalidValue, ex.ExceptionCode);
        }

        [Fact]
        public void SendingSchoolNeedsANameAndIsSavedListedAndDeleted()
        {
            var school = new ProspectSendingSchool { school_id = Host.SchoolId, UserId = 10101, SchoolYearLabel = "2023 - 2024" };
            school.NotLoadedFromDb();
            Assert.Equal(ExceptionCode.BL_REQUIRED, Assert.Throws<cBLException>(() => school.Create(Host.UserId)).ExceptionCode);

            school.SchoolNameOther = "Elm Street School";
            int id = school.Create(Host.UserId);

            var listed = Assert.Single(ProspectSendingSchool.ProspectSendingSchoolGet(Host.SchoolId, Host.UserId, 10101));
            Assert.Equal(id, listed.ProspectSendingSchoolId);
            Assert.Equal("Elm Street School", listed.SchoolNameOther);
            Assert.False(listed.Graduated);

            ProspectSendingSchool.ProspectSendingSchoolDelete(Host.SchoolId, Host.UserId, id, 10101);
            Assert.Empty(ProspectSendingSchool.ProspectSendingSchoolGet(Host.SchoolId, Host.UserId, 10101));
        }
    }
}
