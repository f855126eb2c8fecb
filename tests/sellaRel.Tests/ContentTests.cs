using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using Xunit;

namespace sellaRel.Tests
{
    // Job 9: content (news, events, media, downloads, polls, trivia, FAQs, syllabi), through the business objects.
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

            Assert.Equal("syllabus_" + id + "_0315.pdf", syllabus.Attachment);
            Assert.Equal("/ftpimages/12/syllabus/syllabus_" + id + "_0315.pdf", syllabus.AttachmentUrl);
            syllabus.Delete(Host.UserId);
        }

        [Fact]
        public void FaqWithoutIdIsNotDeleted()
        {
            var faq = new FaqItem { school_id = Host.SchoolId, Question = "When is pickup?" };

            Assert.Throws<cBLException>(() => faq.Delete(Host.UserId));
        }
    }
}
