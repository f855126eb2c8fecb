using System;
using System.Collections.Generic;
using System.Linq;
using quateBex.nBusObjInterfaces.nTestScore;
using sellaRel.nPerformance;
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
    
        [Fact]
        public void SubtestsAreSavedAsXmlWithOnlyTheirGivenScores()
        {
            var score = new TestScore
            {
                school_id = Host.SchoolId, UserId = 16011, TestId = 16012, TestDate = new DateTime(2020, 4, 1),
                SubTest = new List<SubTestItem> { new SubTestItem { TestSubtypeId = 3, Score = 88 }, new SubTestItem { TestSubtypeId = 4, Percentile = 60 } }
            };
            score.NotLoadedFromDb();
            score.Create(Host.UserId);

            Assert.Equal("<DATA><ITEM test_subtype_id=\"3\" score=\"88\" /><ITEM test_subtype_id=\"4\" percentile=\"60\" /></DATA>", score.subTestXML);
            score.Delete(Host.UserId);
        }

        [Theory]
        [InlineData(cPerformanceHistory.SortType.ASC, "b,a,c")]
        [InlineData(cPerformanceHistory.SortType.DESC, "c,a,b")]
        public void PerformanceHistorySortsByCountThenByTaskName(cPerformanceHistory.SortType sort, string expected)
        {
            var rows = new List<cPerformanceHistory>
            {
                new cPerformanceHistory { TaskName = "c", ViewCount = 9 },
                new cPerformanceHistory { TaskName = "b", ViewCount = 2 },
                new cPerformanceHistory { TaskName = "a", ViewCount = 9 },
            };
            rows.Sort(new cPerformanceHistory.HistoryComparer(cPerformanceHistory.SortColumns.ViewCount, sort, cPerformanceHistory.SortColumns.TaskName));

            Assert.Equal(expected, string.Join(",", rows.Select(r => r.TaskName)));
        }
    }
}
