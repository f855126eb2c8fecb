using System.Collections.Generic;
using System.Linq;
using sellaRel.nFilterableView;
using sellaRel.nFilterableView.nMedical;
using sellaRel.nMedical;
using Xunit;

namespace sellaRel.Tests
{
    // A school's medical lookups, saved, listed and removed through the business objects.
    public class MedicalTests
    {
        [Fact]
        public void AllergyIsCreatedListedAndDeleted()
        {
            var allergy = new MedicalAllergy { school_id = Host.SchoolId, Active = true, Description = "Peanuts" };
            allergy.NotLoadedFromDb();
            int id = allergy.Create(Host.UserId);

            Assert.True(id > 0);
            var listed = MedicalAllergy.MedicalAllergyList(Host.SchoolId).Single(a => a.Id == id);
            Assert.Equal("Peanuts", listed.Description);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(MedicalAllergy.MedicalAllergyList(Host.SchoolId), a => a.Id == id);
        }

        // Notes are stored encrypted; French accents must read back as written.
        [Fact]
        public void AllergyNotesKeepTheirAccentsThroughEncryption()
        {
            var saved = new StudentMedicalAllergy { school_id = Host.SchoolId, StudentId = 501, NotesDecrypted = "Réaction sévère" };
            var loaded = new StudentMedicalAllergy { school_id = Host.SchoolId, StudentId = 501, NotesEncrypted = saved.NotesEncrypted };

            Assert.Equal("Réaction sévère", loaded.NotesDecrypted);
        }

        // The worklist export splits each medication into name, dose, times a day, frequency and
        // location; one with only the first three leaves the last two blank.
        [Fact]
        public void WorklistExportTakesAMedicationWithoutFrequencyOrLocation()
        {
            string file = MedicalWorklist.FileWriter.GetDataFile(Host.SchoolId, Host.UserId, new OneStudentWorklist());

            Assert.EndsWith("Ibuprofen,200,2,,", file);
        }

        private class OneStudentWorklist : MedicalWorklistDefinition
        {
            public override ViewResult GetListResult<T>(int schoolId, int viewerId, int? userId = null)
            {
                return new ViewResult { Results = new List<MedicalWorklist> { new MedicalWorklist { Medications = "Ibuprofen - 200 - 2 time(s) a day" } } };
            }
        }
    }
}
