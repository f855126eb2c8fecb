/*
 * Checks the content business objects. Syllabi, FAQs and trivia are created, listed and deleted
 * against the data store, and a syllabus with SaveAttachment names its file after its new id.
 * Events are filtered against existing ones in memory, and others are saved with SaveEvent and
 * read back for their association and recurrence. News rows are filled through
 * NewsItemPublishedFieldsEnforcer over a built DataTable, while albums and downloads check a JSON
 * round trip and a missing friendly name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using sellaRel.nMedia;
using Xunit;

namespace sellaRel.Tests
{
    // Content (news, events, media, downloads, polls, trivia, FAQs, syllabi), through the business objects.
    public class ContentTests
    {
        [Fact]
        public void SyllabusIsCreatedReadListedAndDeleted()
        {
            var syllabus = new Syllabus
            {
                school_id = Host.SchoolId, SectionId = 19001, ShortDescription = "Biology syllabus",
                Groups = new List<ContentGroup> { new ContentGroup { ContextValue = 19001, Selected = true } }
            };
            syllabus.NotLoadedFromDb();
            int id = syllabus.Create(Host.UserId);

            Assert.True(id > 0);
            // GetSyllabus takes the section and syllabus ids, with no user.
            Assert.Equal("Biology syllabus", Syllabus.GetSyllabus(Host.SchoolId, 19001, id).ShortDescription);
            var listed = Syllabus.GetSyllabusForSection(Host.SchoolId, 19001, 0, Host.UserId).Single(s => s.Id == id);

            listed.Delete(Host.UserId);
            Assert.Null(Syllabus.GetSyllabus(Host.SchoolId, 19001, id));
        }
    
        [Fact]
        public void SavedAttachmentIsNamedAfterTheNewSyllabus()
        {
            var syllabus = new Syllabus
            {
                school_id = Host.SchoolId, SectionId = 19011, ShortDescription = "Physics syllabus", SaveAttachment = true,
                Timestamp = "0315", AttachmentExtension = ".pdf", Groups = new List<ContentGroup>()
            };
            syllabus.NotLoadedFromDb();
            int id = syllabus.Create(Host.UserId);

            // Attachment is "syllabus_", the new id, an underscore, Timestamp and
            // AttachmentExtension. With id 57 this gives "syllabus_57_0315.pdf", and AttachmentUrl
            // puts that name under the syllabus folder.
            Assert.Equal("syllabus_" + id + "_0315.pdf", syllabus.Attachment);
            Assert.Equal("/ftpimages/12/syllabus/syllabus_" + id + "_0315.pdf", syllabus.AttachmentUrl);
            syllabus.Delete(Host.UserId);
        }

        [Fact]
        public void FaqIsCreatedListedAndDeleted()
        {
            var faq = new FaqItem { school_id = Host.SchoolId, Question = "When is pickup?", Answer = "At 3:15", Groups = new List<ContentGroup>() };
            faq.NotLoadedFromDb();
            int id = faq.Create(Host.UserId);

            Assert.True(id > 0);
            // Passing the id narrows the view to this FAQ. After the delete, passing null checks
            // the full list.
            var listed = FaqItem.FaqItemsViewPC(Host.SchoolId, 0, id, null, Host.UserId).Single(f => f.Id == id);
            Assert.Equal("When is pickup?", listed.Question);
            Assert.Equal("At 3:15", listed.Answer);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(FaqItem.FaqItemsViewPC(Host.SchoolId, 0, null, null, Host.UserId), f => f.Id == id);
        }

        [Fact]
        public void TriviaQuestionIsCreatedListedAndDeleted()
        {
            var trivia = new TriviaItem { Question = "Who founded the school?", Groups = new List<ContentGroup>() };
            // Create takes the user id before the school id, and school_id is never set on the
            // object.
            int id = trivia.Create(Host.UserId, Host.SchoolId);

            Assert.True(id > 0);
            Assert.Equal("Who founded the school?", TriviaItem.TriviaItemsViewPC(Host.SchoolId, 0, Host.UserId).Single(t => t.Id == id).Question);

            // Delete receives the id and school id as arguments instead of reading them from the
            // object.
            trivia.Delete(id, 0, Host.UserId, false, 1, Host.SchoolId);
            Assert.DoesNotContain(TriviaItem.TriviaItemsViewPC(Host.SchoolId, 0, Host.UserId), t => t.Id == id);
        }

        [Fact]
        public void FaqWithoutIdIsNotDeleted()
        {
            var faq = new FaqItem { school_id = Host.SchoolId, Question = "When is pickup?" };

            // With no Id set, Delete throws.
            Assert.Throws<cBLException>(() => faq.Delete(Host.UserId));
        }
    
        [Fact]
        public void ImportedEventsAlreadyOnTheCalendarAreLeftOut()
        {
            var start = new DateTime(2024, 5, 3, 15, 0, 0);
            var imported = new List<Event>
            {
                new Event { Title = "Game", StartDate = start, EndDate = start.AddHours(2), Location = "Field" },
                new Event { Title = "Game", StartDate = start.AddDays(1), EndDate = start.AddDays(1).AddHours(2), Location = "Field" },
            };
            var existing = new List<Event> { new Event { Title = "Game", StartDate = start, EndDate = start.AddHours(2), Location = "Field" } };

            // The first imported event equals the existing one in title, start, end and location
            // and is dropped. The second starts a day later and is the only one returned.
            var added = Event.BuildEventList(imported, existing).ToList();

            Assert.Equal(start.AddDays(1), added.Single().StartDate);
        }

        [Fact]
        public void SavedEventReadBackWithoutGroupsHasNoAssociation()
        {
            var start = new DateTime(2024, 9, 12, 18, 0, 0);
            var evt = new Event { school_id = Host.SchoolId, last_modify_user_id = Host.UserId, Title = "Open house", StartDate = start, EndDate = start.AddHours(2), GroupList = new List<EventCategory>() };
            // SaveEvent takes no user argument and saves under last_modify_user_id.
            int id = evt.SaveEvent();

            var read = Event.EventDetailGet(Host.SchoolId, Host.UserId, id);

            // With an empty GroupList, the read event's AssociationId is UnderfinedType.
            Assert.Equal(clEnum.cEnum.AssociationEnum.UnderfinedType, read.AssociationId);
            Event.EventDelete(Host.SchoolId, Host.UserId, id, null, null, null);
        }

        [Fact]
        public void EventRepeatingBetweenDatesWithoutTimesIsSavedWithItsOccurrences()
        {
            var start = new DateTime(2024, 10, 7);
            var evt = new Event
            {
                school_id = Host.SchoolId, last_modify_user_id = Host.UserId, Title = "Book fair", StartDate = start, EndDate = start,
                GroupList = new List<EventCategory>(), RecurrencePattern = "DTSTART:20241007\r\nRRULE:FREQ=WEEKLY;UNTIL=20241016;BYDAY=MO,WE"
            };
            int id = evt.SaveEvent();

            string recurrence = Event.EventDetailGet(Host.SchoolId, Host.UserId, id).Recurrence;

            // Splitting on "<iItem " gives one more piece than there are items. The start is a
            // Monday and UNTIL is the second Wednesday after it, so two Mondays and two Wednesdays
            // give 4.
            Assert.Equal(4, recurrence.Split(new[] { "<iItem " }, StringSplitOptions.None).Length - 1);
            // The last occurrence falls on the UNTIL day itself, so that day is included.
            Assert.Contains("10/16/2024", recurrence);
            Event.EventDelete(Host.SchoolId, Host.UserId, id, null, null, null);
        }

        [Fact]
        public void NewsSearchByUserWithoutNewsCategoriesFindsNothing()
        {
            // A search for "Snow day" by this user on page 1, 10 per page, returns an empty list.
            var news = NewsItem.NewsItemsViewerList(Host.SchoolId, Host.UserId, true, clEnum.cEnum.AssociationEnum.PageContent, 0, null, null, null, null, null, null, "Snow day", 1, 10, null);

            Assert.Empty(news);
        }

        // A news row whose publish flag is null keeps its category key private.
        [Fact]
        public void NewsRowWithANullPublishFlagHidesItsCategory()
        {
            var rows = new DataTable();
            rows.Columns.Add("primary_key", typeof(int));
            rows.Columns.Add("publish_group_to_user", typeof(bool));
            rows.Columns.Add("headline", typeof(string));
            // DBNull stands in the publish flag column.
            rows.Rows.Add(19071, DBNull.Value, "Snow day");

            // The enforcer wraps the reader that FillList reads from.
            var news = cCBO.FillList<NewsItem>(new NewsItem.NewsItemPublishedFieldsEnforcer(rows.CreateDataReader())).Single();

            Assert.Equal("Snow day", news.headline);
            // primary_key 19071 is not copied into group_id when the flag is null, so group_id
            // stays 0.
            Assert.Equal(0, news.group_id);
        }

        [Fact]
        public void AlbumKeepsItsCoverFilenameThroughJson()
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new Album { CoverFilePath = "/ftpimages/12/photo/", cover_filename = "cover.jpg" });

            // cover_filename must come back from the JSON as it was set.
            Assert.Equal("cover.jpg", Newtonsoft.Json.JsonConvert.DeserializeObject<Album>(json).cover_filename);
        }

        [Fact]
        public void DownloadWithoutFriendlyNameHasAnEmptyOne()
        {
            // A file with no friendly name gives an empty string, not null.
            Assert.Equal("", DownloadItem.DownloadFriendlyNameGet(Host.SchoolId, "handbook-19051.pdf"));
        }
    }
}
