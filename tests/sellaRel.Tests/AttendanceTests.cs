using System.Linq;
using sellaRel.nAttendance;
using Xunit;

namespace sellaRel.Tests
{
    // Job 5: attendance, a school year's record method saved and listed through the business objects.
    public class AttendanceTests
    {
        [Fact]
        public void RecordMethodIsSavedAndListed()
        {
            var method = new AttendanceRecordMethod { school_id = Host.SchoolId, SchoolYear = "2024 - 2025", LevelNum = 10501, MethodType = 2, RecordBy = 1, ViewerId = Host.UserId };
            method.MakeDirty();
            method.Update(Host.UserId);

            var listed = AttendanceRecordMethod.AttendanceRecordMethodList(Host.SchoolId, Host.UserId, "2024 - 2025", Host.UserId).Single(m => m.LevelNum == 10501);
            Assert.Equal(method.RecordMethodId, listed.RecordMethodId);
            Assert.Equal(2, listed.MethodType);
        }
    }
}
