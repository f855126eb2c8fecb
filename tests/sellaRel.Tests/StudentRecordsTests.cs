/*
 * Exercises the student-record business objects against the database: test scores,
 * learning-profile form instances, award types, conduct infractions and official note types, plus
 * the in-memory sort of performance history. Each database test follows the same sequence: set
 * fields, call NotLoadedFromDb, Create with the acting user, read back through the type's static
 * list or get method, then Delete and check the listing is empty again. Every test filters its
 * listings by its own user, test, group or category values. That way the single-row and empty
 * assertions see only the rows that test created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex.nBusObjInterfaces.nTestScore;
using sellaRel.nAward;
using sellaRel.nConduct;
using sellaRel.nLearningProfile;
using sellaRel.nOfficialNote;
using sellaRel.nPerformance;
using sellaRel.nTestScore;
using Xunit;

namespace sellaRel.Tests
{
    // Student records (test scores, award types, conduct infractions, official note types), through the business objects.
    public class StudentRecordsTests
    {
        [Fact]
        public void TestScoreIsCreatedListedAndDeleted()
        {
            // The listing below is filtered by user 16001, so the row can be found again by the id
            // Create returns.
            var score = new TestScore { school_id = Host.SchoolId, UserId = 16001, TestId = 16002, TestDate = new DateTime(2020, 3, 1), OverallScore = 87, Comment = "ssat" };
            // Every Create in these tests comes right after NotLoadedFromDb on a freshly built
            // object.
            score.NotLoadedFromDb();
            int id = score.Create(Host.UserId);

            Assert.True(id > 0);
            var listed = TestScore.TestScoresList(Host.SchoolId, Host.UserId, 16001).Single(t => t.TestScoreId == id);
            Assert.Equal(87, listed.OverallScore);
            Assert.Equal(16002, listed.TestId);

            listed.Delete(Host.UserId);
            // Deleting the only score for this user must leave the same listing empty, so the
            // delete reaches the stored row and is not just local.
            Assert.Empty(TestScore.TestScoresList(Host.SchoolId, Host.UserId, 16001));
        }
    
        [Fact]
        public void SubtestsAreSavedAsXmlWithOnlyTheirGivenScores()
        {
            // The first subtest sets only Score and the second only Percentile, to show which
            // attributes the XML keeps.
            var score = new TestScore
            {
                school_id = Host.SchoolId, UserId = 16011, TestId = 16012, TestDate = new DateTime(2020, 4, 1),
                SubTest = new List<SubTestItem> { new SubTestItem { TestSubtypeId = 3, Score = 88 }, new SubTestItem { TestSubtypeId = 4, Percentile = 60 } }
            };
            score.NotLoadedFromDb();
            score.Create(Host.UserId);

            // Each ITEM carries test_subtype_id plus only the value that was set, so subtype 3
            // gets score="88" and subtype 4 gets percentile="60", with no empty attributes.
            Assert.Equal("<DATA><ITEM test_subtype_id=\"3\" score=\"88\" /><ITEM test_subtype_id=\"4\" percentile=\"60\" /></DATA>", score.subTestXML);
            score.Delete(Host.UserId);
        }

        [Fact]
        public void FormInstanceSavesEachSettingWithItsCheckedState()
        {
            // Setting 4 leaves Selected at its default, which is what makes it come out as
            // checked="false" below.
            var field = new LearningProfileFormField { FormFieldId = 7, FieldSettings = new List<LearningProfileFormFieldSettings> { new LearningProfileFormFieldSettings { SettingId = 3, Selected = true }, new LearningProfileFormFieldSettings { SettingId = 4 } } };
            var instance = new FormInstance { school_id = Host.SchoolId, UserId = 16015, FormId = 16016, ActiveBeginDate = new DateTime(2020, 4, 1), FormFieldList = new List<LearningProfileFormField> { field } };
            instance.NotLoadedFromDb();
            instance.Create(Host.UserId);

            // Every setting of the field is written, checked or not, nested under its form_field
            // id.
            Assert.Equal("<form_fields><form_field id=\"7\"><values setting=\"3\" checked=\"true\" /><values setting=\"4\" checked=\"false\" /></form_field></form_fields>", instance.FieldValueXml);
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
            // ViewCount is the first key and TaskName breaks ties, both in the given direction:
            // ASC puts b (2) before a and c (9, named a before c), and DESC gives c, a, b, so the
            // tie between a and c also reverses.
            rows.Sort(new cPerformanceHistory.HistoryComparer(cPerformanceHistory.SortColumns.ViewCount, sort, cPerformanceHistory.SortColumns.TaskName));

            Assert.Equal(expected, string.Join(",", rows.Select(r => r.TaskName)));
        }

        [Fact]
        public void AwardTypeIsCreatedReadListedAndDeleted()
        {
            // GroupTypeId 16021 is the filter that AwardTypeList uses below, with an empty string
            // as its last argument.
            var type = new AwardType { school_id = Host.SchoolId, GroupTypeId = 16021, Title = "Honor roll", Description = "Grades above 90" };
            type.NotLoadedFromDb();
            int id = type.Create(Host.UserId);

            Assert.Equal("Honor roll", AwardType.AwardTypeGet(Host.SchoolId, id, Host.UserId).Title);
            // Assert.Single also proves that no other award type shares this group.
            var listed = Assert.Single(AwardType.AwardTypeList(Host.SchoolId, Host.UserId, 16021, ""));
            Assert.Equal(id, listed.AwardTypeId);
            Assert.Equal("Grades above 90", listed.Description);

            listed.Delete(Host.UserId);
            Assert.Empty(AwardType.AwardTypeList(Host.SchoolId, Host.UserId, 16021, ""));
        }

        [Fact]
        public void TwoInfractionsAreTwoListedByTheirIdsAndOneIsDeleted()
        {
            // The shared " 16031" suffix is what the listing below filters on, because
            // ConductInfractionGet is called with null for both of its middle arguments.
            foreach (var name in new[] { "Tardy 16031", "Dress code 16031" })
            {
                var infraction = new Infraction { school_id = Host.SchoolId, Description = name, SortOrder = 1, Points = 2 };
                infraction.NotLoadedFromDb();
                infraction.Create(Host.UserId);
            }
            // The lambda queries again on each call, so the second use sees the state after the
            // delete.
            Func<List<Infraction>> listed = () => Infraction.ConductInfractionGet(Host.SchoolId, null, null, Host.UserId).Where(i => i.Description.EndsWith(" 16031")).ToList();

            // Ordering by description keeps the assertions independent of the order in which the
            // rows come back.
            var both = listed().OrderBy(i => i.Description).ToList();
            Assert.Equal(new[] { "Dress code 16031", "Tardy 16031" }, both.Select(i => i.Description));
            Assert.All(both, i => Assert.True(i.InfractionId > 0));
            // Each of the two Creates must get a distinct stored id.
            Assert.NotEqual(both[0].InfractionId, both[1].InfractionId);

            // After ordering, both[0] is "Dress code 16031", so only "Tardy 16031" should remain.
            both[0].Delete(Host.UserId);
            Assert.Equal("Tardy 16031", Assert.Single(listed()).Description);
        }

        [Fact]
        public void OfficialNoteTypeIsCreatedReadByItsIdListedAndDeleted()
        {
            // The id is set to 0 before Create, and the test then expects the id that Create
            // returns to be the one reads come back with.
            var type = new OfficialNoteType { school_id = Host.SchoolId, OfficialNoteTypeId = 0, ShortDescription = "Commendation 16041", SortOrder = 1, CategoryId = 16041 };
            type.NotLoadedFromDb();
            int id = type.Create(Host.UserId);

            var read = OfficialNoteType.OfficialNoteTypeGet(Host.SchoolId, Host.UserId, id);
            Assert.Equal(id, read.OfficialNoteTypeId);
            Assert.Equal("Commendation 16041", read.ShortDescription);
            // The list is filtered by CategoryId 16041, with null for its other filter.
            Assert.Equal(id, Assert.Single(OfficialNoteType.OfficialNoteTypeList(Host.SchoolId, Host.UserId, null, 16041)).OfficialNoteTypeId);

            read.Delete(Host.UserId);
            Assert.Empty(OfficialNoteType.OfficialNoteTypeList(Host.SchoolId, Host.UserId, null, 16041));
        }
    }
}
