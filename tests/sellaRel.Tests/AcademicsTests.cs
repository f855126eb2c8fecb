using System.Linq;
using sellaRel.nAcademics;
using Xunit;

namespace sellaRel.Tests
{
    // Job 4: academics, an assignment type created, listed and removed through the business objects.
    public class AcademicsTests
    {
        [Fact]
        public void AssignmentTypeIsCreatedListedAndDeleted()
        {
            var type = new AssignmentType { school_id = Host.SchoolId, ShortDescription = "Homework", Code = "HW" };
            type.NotLoadedFromDb();
            type.Create(Host.UserId);

            var listed = AssignmentType.AssignmentTypesView(Host.SchoolId).Single(t => t.ShortDescription == "Homework");
            Assert.Equal("HW", listed.Code);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(AssignmentType.AssignmentTypesView(Host.SchoolId), t => t.ShortDescription == "Homework");
        }
    }
}
