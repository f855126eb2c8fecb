using System;
using System.Linq;
using sellaRel.nTestScore;
using Xunit;

namespace sellaRel.Tests
{
    // Job 6: student records, through the business objects.
    public class StudentRecordsTests
    {
        [Fact]
        public void TestScoreIsCreatedListedAndDeleted()
        {
            var score = new TestScore { school_id = Host.SchoolId, UserId = 16001, TestId = 16002, TestDate = new DateTime(2020, 3, 1), OverallScore = 87, Comment = "ssat" };
            score.NotLoadedFromDb();
            int id = score.Create(Host.UserId);

            Assert.True(id > 0);
            var listed = TestScore.TestScoresList(Host.SchoolId, Host.UserId, 16001).Single(t => t.TestScoreId == id);
            Assert.Equal(87, listed.OverallScore);
            Assert.Equal(16002, listed.TestId);

            listed.Delete(Host.UserId);
            Assert.Empty(TestScore.TestScoresList(Host.SchoolId, Host.UserId, 16001));
        }
    }
}
