using System.Collections.Generic;
using System.Linq;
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
    }
}
