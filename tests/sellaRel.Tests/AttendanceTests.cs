/*
 * Checks attendance record methods and excuse categories against the data store. Record methods
 * are saved with MakeDirty and Update, then found by LevelNum in the list for one school year;
 * saving a listed method again keeps its RecordMethodId. Excuse categories are created with their
 * excuses, then listed or read alone and deleted.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nAttendance;
using Xunit;

namespace sellaRel.Tests
{
    // Attendance, a school year's record method and the excuse categories saved, listed and removed through the business objects.
    public class AttendanceTests
    {
        /// <summary>
        /// Lists the methods for the fixed school year, passing Host.UserId both as the acting user
        /// and as the last argument, the same value saved methods carry in ViewerId.
        /// </summary>
        private static List<AttendanceRecordMethod> Methods()
        {
            return AttendanceRecordMethod.AttendanceRecordMethodList(Host.SchoolId, Host.UserId, "2024 - 2025", Host.UserId);
        }

        [Fact]
        public void RecordMethodIsSavedAndListed()
        {
            var method = new AttendanceRecordMethod { school_id = Host.SchoolId, SchoolYear = "2024 - 2025", LevelNum = 10501, MethodType = 2, RecordBy = 1, ViewerId = Host.UserId };
            method.MakeDirty();
            // The method is saved through Update without any Create. The list entry must then
            // match the RecordMethodId the object holds.
            method.Update(Host.UserId);

            var listed = Methods().Single(m => m.LevelNum == 10501);
            Assert.Equal(method.RecordMethodId, listed.RecordMethodId);
            Assert.Equal(2, listed.MethodType);
        }

        [Fact]
        public void SavingAListedRecordMethodRewritesIt()
        {
            var method = new AttendanceRecordMethod { school_id = Host.SchoolId, SchoolYear = "2024 - 2025", LevelNum = 10511, MethodType = 1, RecordBy = 1, ViewerId = Host.UserId };
            method.MakeDirty();
            method.Update(Host.UserId);

            var listed = Methods().Single(m => m.LevelNum == 10511);
            // The listed copy gets SchoolYear and ViewerId set again before its Update, as the
            // first save had.
            listed.SchoolYear = "2024 - 2025";
            listed.ViewerId = Host.UserId;
            listed.MethodType = 3;
            listed.MakeDirty();
            listed.Update(Host.UserId);

            var again = Methods().Single(m => m.LevelNum == 10511);
            // The same RecordMethodId, and Single on the LevelNum, show the second Update rewrote
            // the row instead of adding one.
            Assert.Equal(method.RecordMethodId, again.RecordMethodId);
            Assert.Equal(3, again.MethodType);
        }

        [Fact]
        public void ExcuseCategoryIsSavedWithTypedExcusesListedOnceAndDeleted()
        {
            var category = new AttendanceCategory { school_id = Host.SchoolId, CategoryDescription = "Medical 10521", CategorySort = 1,
                ExcuseList = new List<AttendanceExcuse> { new AttendanceExcuse { ExcuseDescription = "Doctor", SortOrder = 1 } } };
            category.NotLoadedFromDb();
            category.Create(Host.UserId);

            // ExcuseXml, filled by Create, holds type="2" for the excuse.
            Assert.Contains("type=\"2\"", category.ExcuseXml);
            var listed = Assert.Single(AttendanceCategory.AttendanceCategoryList(Host.SchoolId, Host.UserId), c => c.CategoryDescription == "Medical 10521");
            // The list entry comes back with an empty ExcuseList even though one excuse was saved,
            // so the list does not load excuses.
            Assert.Empty(listed.ExcuseList);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(AttendanceCategory.AttendanceCategoryList(Host.SchoolId, Host.UserId), c => c.CategoryDescription == "Medical 10521");
        }

        [Fact]
        public void ExcuseCategoryReadAloneHasNoBlankExcuse()
        {
            var category = new AttendanceCategory { school_id = Host.SchoolId, CategoryDescription = "Late 10531", CategorySort = 2, ExcuseList = new List<AttendanceExcuse>() };
            category.NotLoadedFromDb();
            int id = category.Create(Host.UserId);

            var read = AttendanceCategory.AttendanceCategoryGet(Host.SchoolId, Host.UserId, id);
            Assert.Equal("Late 10531", read.CategoryDescription);
            // A category saved with no excuses reads back alone with an empty ExcuseList, not one
            // holding a blank excuse.
            Assert.Empty(read.ExcuseList);
        }
    }
}
