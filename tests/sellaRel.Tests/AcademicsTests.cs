/*
 * Round trips of business objects through the database. Each test builds an object in code, calls
 * NotLoadedFromDb, then Create with Host.UserId, and reads the result back through the type's
 * static list or get methods, sometimes deleting it again. A distinct number in each description
 * or id keeps every test's rows apart. Other tests check an authorization rule, the submission
 * sort order and the empty-result cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clEnum;
using sellaRel.nAcademics;
using sellaRel.nBlExceptions;
using sellaRel.nLti;
using sellaRel.nScheduleSet;
using Xunit;

namespace sellaRel.Tests
{
    // Academics, assignment types, LTI tools and schedule sets saved, read, listed and removed through the business objects.
    public class AcademicsTests
    {
        [Fact]
        public void AssignmentTypeIsCreatedListedAndDeleted()
        {
            var type = new AssignmentType { school_id = Host.SchoolId, ShortDescription = "Homework 10400", Code = "HW" };
            // Every object built in code here gets NotLoadedFromDb before its Create.
            type.NotLoadedFromDb();
            type.Create(Host.UserId);

            // Single throws if no row or more than one row has this description, so a leftover row
            // from an earlier run also fails the test.
            var listed = AssignmentType.AssignmentTypesView(Host.SchoolId).Single(t => t.ShortDescription == "Homework 10400");
            Assert.Equal("HW", listed.Code);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(AssignmentType.AssignmentTypesView(Host.SchoolId), t => t.ShortDescription == "Homework 10400");
        }

        [Fact]
        public void LtiProviderIsCreatedReadAndDeleted()
        {
            var provider = new LtiProvider { school_id = Host.SchoolId, ProviderName = "Lab tool 10401", LaunchUrl = "https://tool.test/launch", ActiveInd = true,
                Domains = new List<LtiDomain> { new LtiDomain { Domain = "tool.test", ConsumerKey = "k", SharedSecret = "s" } } };
            provider.NotLoadedFromDb();
            int id = provider.Create(Host.UserId);

            // The id that Create returns is the key used to read the provider back.
            var read = LtiProvider.LtiProviderGet(Host.SchoolId, Host.UserId, id);
            Assert.Equal("Lab tool 10401", read.ProviderName);
            Assert.Equal("https://tool.test/launch", read.LaunchUrl);

            read.Delete(Host.UserId);
            // After Delete, reading by the same id gives null rather than an exception.
            Assert.Null(LtiProvider.LtiProviderGet(Host.SchoolId, Host.UserId, id));
        }

        // A student sees only their own day; a teacher, or the student themself, is let through.
        [Theory]
        [InlineData((int)ePersonas.Student, 10411, false)]
        [InlineData((int)ePersonas.Student, Host.UserId, true)]
        [InlineData((int)ePersonas.Teacher, 10411, true)]
        public void StudentDayIsOnlyTheStudentsOwn(int personaId, int userId, bool allowed)
        {
            // A lambda defers the call, so the exception is raised inside Assert.Throws; the third
            // argument, Host.UserId, is the one asking. With a student persona, asking for 10411
            // throws but asking for Host.UserId is allowed; with a teacher persona, asking for
            // 10411 is allowed.
            Func<List<ScheduleItem>> day = () => ScheduleItem.ScheduleMyDayCalendarStudent(Host.SchoolId, userId, Host.UserId, new DateTime(2024, 9, 3), personaId);

            if (allowed) Assert.NotNull(day());
            else Assert.Throws<cBLAuthorizationException>(() => day());
        }

        [Fact]
        public void ScheduleSetIsCreatedListedAndReadByItsId()
        {
            var set = new ScheduleSet { school_id = Host.SchoolId, ScheduleSetDescription = "Fall blocks 10421", SchoolYearLabel = "2024 - 2025", OfferingType = (int)cEnum.OfferingTypeEnum.AcademicCourse, LevelNum = 10421,
                Effdate = new DateTime(2024, 9, 3), Enddate = new DateTime(2025, 1, 17), MaxDay = 5, Mon = true };
            set.NotLoadedFromDb();
            set.Create(Host.UserId);

            // Assert.Single fails unless exactly one set matches the year, type and level 10421,
            // and it returns that set.
            var listed = Assert.Single(ScheduleSet.ScheduleSetList(Host.SchoolId, "2024 - 2025", (int)cEnum.OfferingTypeEnum.AcademicCourse, 10421));
            Assert.Equal("Fall blocks 10421", listed.ScheduleSetDescription);
            // The id comes from the save, so 0 would mean the list did not carry it.
            Assert.NotEqual(0, listed.ScheduleSetId);
            var read = ScheduleSet.ScheduleSetDetail(Host.SchoolId, listed.ScheduleSetId);
            Assert.Equal(listed.ScheduleSetId, read.ScheduleSetId);
            Assert.Equal(5, read.MaxDay);
        }

        // A question turned from multiple choice into an essay keeps its answer list; the quiz still loads, and an id with no row gives null.
        [Fact]
        public void AssessmentLoadsAnEssayQuestionThatKeptItsAnswers()
        {
            // The essay question still carries an answer, and the test requires that the quiz
            // loads anyway.
            var quiz = new Assessment { school_id = Host.SchoolId, AssessmentDescription = "Quiz 10431", Questions = new List<AssessmentQuestion> {
                new AssessmentQuestion { QuestionTypeId = (int)QuestionTypes.ESSAY, Description = "Explain", SortOrder = 1, Answers = new List<AssessmentAnswer> { new AssessmentAnswer { Description = "old option", SortOrder = 1 } } },
                new AssessmentQuestion { QuestionTypeId = (int)QuestionTypes.MULTIPLE_CHOICE_MULTIPLE, Description = "Pick", SortOrder = 2, Answers = new List<AssessmentAnswer> { new AssessmentAnswer { Description = "A", SortOrder = 1, IsCorrect = true } } } } };
            quiz.NotLoadedFromDb();
            int id = quiz.Create(Host.UserId);

            var read = Assessment.AssessmentGet(Host.SchoolId, id, true, false);
            Assert.Equal(new[] { "Explain", "Pick" }, read.Questions.Select(q => q.Description));
            // The multiple-choice question comes back with its single answer.
            Assert.Equal("A", Assert.Single(read.Questions[1].Answers).Description);
            // No assessment 10439 exists, so the result is null.
            Assert.Null(Assessment.AssessmentGet(Host.SchoolId, 10439, true, false));
        }

        [Fact]
        public void SubmissionsSortByLastSubmitDateInTimeOrder()
        {
            var list = new List<AssignmentSubmission> {
                new AssignmentSubmission { StudentName = "Adams", LastSubmitDate = new DateTime(2025, 1, 6) },
                new AssignmentSubmission { StudentName = "Baker", LastSubmitDate = new DateTime(2024, 12, 9) } };

            // Sorting ascending by date puts 9 Dec 2024 before 6 Jan 2025, so Baker comes before
            // Adams, which is the opposite of name order.
            list.Sort(new AssignmentSubmission.SubmissionComparer(AssignmentSubmission.SortColumns.LastSubmitDate, AssignmentSubmission.SortType.ASC));
            Assert.Equal(new[] { "Baker", "Adams" }, list.Select(x => x.StudentName));
        }

        [Fact]
        public void OfferSectionWithoutTeachersOrStudentsIsSaved()
        {
            var sections = new List<OfferSection> { new OfferSection { SectionId = 10441, SectionIdentifier = "A" } };
            // There is no assertion: the test passes as long as the save throws no exception with
            // empty teacher and student lists.
            OfferSection.OfferSectionSave(Host.SchoolId, 1, 10440, 0, sections, Host.UserId, true);
        }

        [Fact]
        public void DropBoxFolderOfAStudentWithoutOneIsEmpty()
        {
            // A student with no drop box folder gives the empty string, not null.
            Assert.Equal("", AssignmentSubmission.DropBoxFolderGet(Host.SchoolId, 10450));
        }
    }
}
