/*
 * Exercises the admissions business objects against the data store for Host.SchoolId as
 * Host.UserId. NotLoadedFromDb is called before each Create, and Create returns the new key used
 * for later reads; MakeDirty is called before each Update. Objects are read back through each
 * type's static Get, and several tests then delete them and check the list again. Other tests
 * check that incomplete objects are refused with a cBLException carrying a given ExceptionCode,
 * and that JSON-deserialized objects fill their nested members. Each test uses its own fixed ids,
 * so the Single and Empty list checks hold only while no other test writes under those ids.
 */
using System;
using sellaRel.nAdmissions;
using sellaRel.nAdmissionsTest;
using sellaRel.nBlExceptions;
using Xunit;

namespace sellaRel.Tests
{
    // Admissions, a prospect's events, interviews and visits and the school's tests saved, read back and removed through the business objects.
    public class AdmissionsTests
    {
        [Fact]
        public void ProspectEventIsCreatedReadAndDeleted()
        {
            // EventType carries only its id, and EventName is the field checked on the read.
            var ev = new ProspectEvent { school_id = Host.SchoolId, ProspectInstanceId = 10077, EventName = "Open house", EventDate = new DateTime(2024, 10, 5), EventType = new EventType { EventTypeId = 10001 } };
            ev.NotLoadedFromDb();
            int id = ev.Create(Host.UserId);

            // Passing the event id returns one event. The overload without it, used after the
            // delete, returns the prospect's list, which is empty once its only event is gone.
            var read = ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077, id);
            Assert.Equal("Open house", read.EventName);

            read.Delete(Host.UserId);
            Assert.Empty(ProspectEvent.ProspectEventGet(Host.SchoolId, Host.UserId, 10077));
        }

        /// <summary>
        /// The two rows each lack exactly one field: a null year with a grade, then a year with no
        /// grade. Both must fail with the same code.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("2025 - 2026", false)]
        public void ProspectNeedsEnteringYearAndGrade(string year, bool withGrade)
        {
            // withGrade true gives an empty GradeLevel and false gives null, which is how the
            // second row drops the grade.
            var prospect = new Prospect { school_id = Host.SchoolId, EnteringYear = year, EnteringGrade = withGrade ? new nSchoolInfo.GradeLevel() : null };
            prospect.NotLoadedFromDb();

            // Create throws before returning a key. The code is ValueMissing, not the InvalidValue
            // or BL_REQUIRED codes seen in other tests.
            var ex = Assert.Throws<cBLException>(() => prospect.Create(Host.UserId));
            Assert.Equal(ExceptionCode.ValueMissing, ex.ExceptionCode);
        }

        [Fact]
        public void ProspectUpdateNeedsItsInstance()
        {
            // ProspectInstanceId is left unset. Update refuses that with InvalidValue even though
            // year and grade are present.
            var prospect = new Prospect { school_id = Host.SchoolId, EnteringYear = "2025 - 2026", EnteringGrade = new nSchoolInfo.GradeLevel() };
            prospect.MakeDirty();

            var ex = Assert.Throws<cBLException>(() => prospect.Update(Host.UserId));
            Assert.Equal(ExceptionCode.InvalidValue, ex.ExceptionCode);
        }

        [Fact]
        public void ProspectAttachmentNamedLikeItsIdGetsTheIdPrefix()
        {
            // file opens an AttachmentFile JSON object with its type name and no closing brace.
            // EduSupportAttachment adds Attachment and AttachmentTemp before closing it, while the
            // final two braces close AgeVerificationAttachment's empty object and then the
            // prospect.
            const string file = "{\"$type\":\"sellaRel.nAdmissions.AttachmentFile, sellaRel\"";
            var prospect = Newtonsoft.Json.JsonConvert.DeserializeObject<Prospect>("{\"ProspectInstanceId\":20,\"EnteringYear\":\"2025 - 2026\",\"EnteringGrade\":{\"$type\":\"sellaRel.nSchoolInfo.GradeLevel, sellaRel\"},"
                + "\"EduSupportAttachment\":" + file + ",\"Attachment\":\"2024 IEP.pdf\",\"AttachmentTemp\":\"upload.pdf\"},\"AgeVerificationAttachment\":" + file + "}}");
            prospect.school_id = Host.SchoolId;
            prospect.MakeDirty();
            // Update is the step that renames the support attachment; no Create comes first.
            prospect.Update(Host.UserId);

            // With ProspectInstanceId 20 and the name "2024 IEP.pdf", the stored name is "20_2024
            // IEP.pdf": id, underscore, name. The name already starts with the digits 20, and the
            // prefix is still added.
            Assert.Equal("20_2024 IEP.pdf", prospect.EduSupportAttachment.Attachment);
        }

        [Fact]
        public void SendingSchoolNeedsANameAndIsSavedListedAndDeleted()
        {
            var school = new ProspectSendingSchool { school_id = Host.SchoolId, UserId = 10101, SchoolYearLabel = "2023 - 2024" };
            school.NotLoadedFromDb();
            // Without SchoolNameOther, Create fails with BL_REQUIRED. Setting only that field lets
            // the second Create succeed.
            Assert.Equal(ExceptionCode.BL_REQUIRED, Assert.Throws<cBLException>(() => school.Create(Host.UserId)).ExceptionCode);

            school.SchoolNameOther = "Elm Street School";
            int id = school.Create(Host.UserId);

            // Listing by the user id 10101 must return just this school, with the key Create
            // returned.
            var listed = Assert.Single(ProspectSendingSchool.ProspectSendingSchoolGet(Host.SchoolId, Host.UserId, 10101));
            Assert.Equal(id, listed.ProspectSendingSchoolId);
            Assert.Equal("Elm Street School", listed.SchoolNameOther);
            // Graduated was never set and reads back false.
            Assert.False(listed.Graduated);

            // The static delete takes the sending school id and then the user id. After it, that
            // user's list is empty.
            ProspectSendingSchool.ProspectSendingSchoolDelete(Host.SchoolId, Host.UserId, id, 10101);
            Assert.Empty(ProspectSendingSchool.ProspectSendingSchoolGet(Host.SchoolId, Host.UserId, 10101));
        }

        [Fact]
        public void InterviewIsCreatedReadListedAndDeleted()
        {
            var interview = new ProspectInterview { school_id = Host.SchoolId, ProspectInstanceId = 10111, InterviewType = new InterviewType { InterviewTypeId = 10112 }, InterviewDate = new DateTime(2024, 11, 4), Comment = "Curious and calm" };
            interview.NotLoadedFromDb();
            int id = interview.Create(Host.UserId);

            var read = ProspectInterview.ProspectInterviewGet(Host.SchoolId, Host.UserId, 10111, id);
            Assert.Equal(id, read.InterviewId);
            Assert.Equal("Curious and calm", read.Comment);
            Assert.Equal(new DateTime(2024, 11, 4), read.InterviewDate);
            // Without the interview id, the prospect's whole list is returned. Single holds
            // because this test adds one interview.
            Assert.Single(ProspectInterview.ProspectInterviewGet(Host.SchoolId, Host.UserId, 10111));

            ProspectInterview.ProspectInterviewDelete(Host.SchoolId, Host.UserId, 10111, id);
            Assert.Empty(ProspectInterview.ProspectInterviewGet(Host.SchoolId, Host.UserId, 10111));
        }

        [Fact]
        public void InterviewPostedWithOrWithoutTypeNamesReadsItsTypeAndAttachment()
        {
            // InterviewType has no $type entry while AttachmentFile has one. Both must still
            // deserialize into filled objects, with no data store call.
            var interview = Newtonsoft.Json.JsonConvert.DeserializeObject<ProspectInterview>(
                "{\"ProspectInstanceId\":10116,\"InterviewType\":{\"InterviewTypeId\":10117},\"AttachmentFile\":{\"$type\":\"sellaRel.nAdmissions.AttachmentFile, sellaRel\",\"Attachment\":\"notes.pdf\"}}");
            Assert.Equal(10117, interview.InterviewType.InterviewTypeId);
            Assert.Equal("notes.pdf", interview.AttachmentFile.Attachment);
        }

        [Fact]
        public void VisitReadsBackItsChecklistStatusAndDate()
        {
            var visit = new ProspectVisit { school_id = Host.SchoolId, ProspectInstanceId = 10121, VisitType = new VisitType { VisitTypeId = 10122 }, VisitDate = new DateTime(2024, 11, 8),
                ChecklistItemId = 10123, ChecklistItemStatus = 2, ChecklistItemStatusDate = new DateTime(2024, 11, 9) };
            visit.NotLoadedFromDb();
            int id = visit.Create(Host.UserId);

            var read = ProspectVisit.ProspectVisitGet(Host.SchoolId, Host.UserId, 10121, id);
            // ChecklistItemStatus and its date are the fields checked, and both come back as set.
            Assert.Equal(2, read.ChecklistItemStatus);
            Assert.Equal(new DateTime(2024, 11, 9), read.ChecklistItemStatusDate);
        }

        [Fact]
        public void AdmissionsTestIsCreatedReadListedAndDeleted()
        {
            var test = new AdmissionsTest { school_id = Host.SchoolId, Description = "ISEE 10131", SortOrder = 1 };
            test.NotLoadedFromDb();
            int id = test.Create(Host.UserId);

            // An id narrows the result to that one test, hence Single. Passing null returns every
            // admissions test of the school, among which the new one must appear.
            var read = Assert.Single(AdmissionsTest.AdmissionsTestGet(Host.SchoolId, Host.UserId, id));
            Assert.Equal(id, read.AdmissionsTestId);
            Assert.Equal("ISEE 10131", read.Description);
            Assert.Contains(AdmissionsTest.AdmissionsTestGet(Host.SchoolId, Host.UserId, null), t => t.AdmissionsTestId == id);

            AdmissionsTest.AdmissionsTestDelete(Host.SchoolId, Host.UserId, id);
            // DoesNotContain rather than Empty, since the school may hold other admissions tests.
            Assert.DoesNotContain(AdmissionsTest.AdmissionsTestGet(Host.SchoolId, Host.UserId, null), t => t.AdmissionsTestId == id);
        }

        [Fact]
        public void ProspectTestWithoutDatesReadsBackNoDates()
        {
            var test = new ProspectTest { school_id = Host.SchoolId, UserId = 10631, Test = new nAdmissions.Test { TestId = 10632 }, RegisteredLocation = "Main hall" };
            test.NotLoadedFromDb();
            int id = test.Create(Host.UserId);

            var read = ProspectTest.ProspectTestGet(Host.SchoolId, Host.UserId, 10631, id);
            Assert.Equal("Main hall", read.RegisteredLocation);
            // Neither date was set on create, and both read back as null rather than some default
            // date.
            Assert.Null(read.RegisteredDate);
            Assert.Null(read.TestDate);
        }

        [Fact]
        public void FinancialAidGrantedOnTermStartWithoutDateRowsIsUpdated()
        {
            // The stored record is created with DisbursementMethod OnTheDate. The update object
            // below does not set that field.
            var aid = new ProspectFinancialAid { school_id = Host.SchoolId, userId = 10641, FinancialAidId = 10642, SchoolYearLabel = "2025 - 2026", DisbursementMethod = clEnum.cEnum.DisbursementMethod.OnTheDate };
            aid.NotLoadedFromDb();
            int id = aid.Create(Host.UserId);

            // Granted on term start (the default) with no date or responsibility rows, as a record without them is read.
            var granted = new ProspectFinancialAid { school_id = Host.SchoolId, FinaidId = id, userId = 10641, FinancialAidId = 10642, SchoolYearLabel = "2025 - 2026", AmountGranted = 2500 };
            granted.MakeDirty();
            // The update carries FinaidId from the Create and only AmountGranted as new data.
            granted.Update(Host.UserId);
            // Reading by user and aid id must give one record holding the new 2500.
            Assert.Equal(2500, Assert.Single(ProspectFinancialAid.ProspectFinancialAidGet(Host.SchoolId, Host.UserId, 10641, id)).AmountGranted);
        }

        [Fact]
        public void FormProcessWithoutNewUsersFlattensItsPrefilledUsers()
        {
            // As a form process deserialized without its constructor, which leaves an absent list null.
            var process = new nAdmissions.Process.FormProcess { NewUsers = null };
            process.PrefillUsers.Add(new nAdmissions.Process.CandidateRelationships());

            // FlattenRelationshipGroups must skip the null NewUsers and still return the single
            // prefilled entry.
            Assert.Single(process.FlattenRelationshipGroups());
        }
    }
}
