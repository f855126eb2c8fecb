/*
 * Tests school settings business objects: navigation settings, school and grade levels, a school
 * address, and custom fields with their value tables. Most tests save through the object, read
 * back through a static getter for Host.SchoolId and compare fields, and a delete is confirmed by
 * a null lookup or a missing list entry. The last test runs UserDefinedTable.BuildValueXml on an
 * in-memory table and checks both of its output forms.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nCustomFields;
using sellaRel.nSchoolInfo;
using Xunit;

namespace sellaRel.Tests
{
    // A school's settings, saved and read back through the business objects.
    public class SchoolSettingsTests
    {
        [Fact]
        public void NavSettingsAreSavedAndReadBack()
        {
            // ShowAttendance 0 must read back as 0, and ShowFeaturedContent, which is never set,
            // must read back as null.
            var nav = new NavSettings { school_id = Host.SchoolId, ShowScoreboard = 1, PhotoDefaultView = 3, ShowAttendance = 0 };
            nav.NavSettingsSave(Host.UserId);

            var read = NavSettings.NavSettingsGet(Host.SchoolId, Host.UserId);
            Assert.Equal(1, read.ShowScoreboard);
            Assert.Equal(3, read.PhotoDefaultView);
            Assert.Equal(0, read.ShowAttendance);
            Assert.Null(read.ShowFeaturedContent);
        }

        [Fact]
        public void NavSettingsWithoutASchoolAreRefused()
        {
            // With no school_id set, the save is refused with ILLEGAL_ACTION.
            var e = Assert.Throws<cBLException>(() => new NavSettings { ShowScoreboard = 0 }.NavSettingsSave(Host.UserId));
            Assert.Equal(ExceptionCode.ILLEGAL_ACTION, e.ExceptionCode);
        }

        // A new school level reads back by the id that its save hands back; a grade level of it reads back by its own id until it is deleted.
        [Fact]
        public void SchoolLevelAndGradeLevelReadBackByIdAndTheGradeLevelIsDeleted()
        {
            var level = new SchoolLevelDetail { school_id = Host.SchoolId, Name = "Middle School", Abbreviation = "MS", SortOrder = 2, RecordFinalGrades = true };
            level.NotLoadedFromDb();
            level.Create(Host.UserId);

            // Create fills level.ID, which is read through .Value, so the save must leave it
            // non-null.
            var readLevel = SchoolLevelDetail.SchoolLevelGet(Host.SchoolId, Host.UserId, level.ID.Value);
            Assert.Equal("Middle School", readLevel.Name);
            Assert.Equal("MS", readLevel.Abbreviation);
            Assert.True(readLevel.RecordFinalGrades);

            var grade = new GradeLevelDetail { school_id = Host.SchoolId, SchoolLevelID = level.ID.Value, Greeting = "Seventh graders", SortOrder = 7, GradeLevelNameId = 10170 };
            grade.NotLoadedFromDb();
            // GradeLevelDetail's Create returns the new id. SchoolLevelID ties the grade to the
            // level created just above.
            int gradeId = grade.Create(Host.UserId);

            var readGrade = GradeLevelDetail.GradeLevelGet(Host.SchoolId, Host.UserId, gradeId);
            Assert.Equal(level.ID, readGrade.SchoolLevelID);
            Assert.Equal("Seventh graders", readGrade.Greeting);

            // Only the grade level is deleted; the school level stays.
            readGrade.Delete(Host.UserId);
            Assert.Null(GradeLevelDetail.GradeLevelGet(Host.SchoolId, Host.UserId, gradeId));
        }

        // After a save, a change to the third address line alone is saved too.
        [Fact]
        public void ThirdAddressLineAloneIsSaved()
        {
            var address = new SchoolAddress { school_id = Host.SchoolId, SchoolLevelId = 10300, AddressLine1 = "1 Elm Street", City = "Springfield", Country = "Canada" };
            // Update alone writes the address here, with no NotLoadedFromDb or Create step, and
            // the read is keyed by school level 10300.
            address.Update(Host.UserId);
            address.AddressLine3 = "Building C";
            address.Update(Host.UserId);

            Assert.Equal("Building C", SchoolAddress.SchoolAddressGet(Host.SchoolId, Host.UserId, 10300).AddressLine3);
        }

        [Fact]
        public void CustomFieldIsSavedListedAndDeleted()
        {
            var field = new UserDefinedField { school_id = Host.SchoolId, FieldName = "Locker number", DataTypeId = (int)UserDefinedField.FieldDataTypes.Number,
                LocationIndexId = (int)UserDefinedField.LocationIndices.GeneralInformation, Active = true, Required = true, Table = new UserDefinedTable() };
            field.NotLoadedFromDb();
            field.Create(Host.UserId);

            // The field is found by FieldName with Single, so a second field named Locker number
            // at the school would make the test throw.
            var listed = UserDefinedField.UserDefinedFieldList(Host.SchoolId, Host.UserId).Single(f => f.FieldName == "Locker number");
            Assert.True(listed.FieldId > 0);
            Assert.Equal((int)UserDefinedField.FieldDataTypes.Number, listed.DataTypeId);
            Assert.True(listed.Required);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(UserDefinedField.UserDefinedFieldList(Host.SchoolId, Host.UserId), f => f.FieldName == "Locker number");
        }

        [Fact]
        public void CustomTableValuesTravelAsXmlInFullOrAsIdsForCleanUp()
        {
            var table = new UserDefinedTable
            {
                Values = new List<UserDefinedTableValue>
                {
                    new UserDefinedTableValue { TableValueId = 10017, ValueName = " Red ", ValueAbbreviation = "R", Active = true, Sort = 1 },
                    new UserDefinedTableValue { TableValueId = 10018, ValueName = "Blue", ValueAbbreviation = "B", Sort = 2, BaseTableValueId = 10001 }
                }
            };

            // In the full form, ValueName is trimmed (" Red " becomes Red), Active maps to status
            // 1 or 0, and base_table_value_id appears only for the value that has one.
            table.BuildValueXml();
            Assert.Equal("<values><value table_value_id=\"10017\" value_name=\"Red\" value_abbreviation=\"R\" status=\"1\" sort_order=\"1\" />"
                + "<value table_value_id=\"10018\" value_name=\"Blue\" value_abbreviation=\"B\" status=\"0\" sort_order=\"2\" base_table_value_id=\"10001\" /></values>", table.ValuesXml);

            // With true, only each table_value_id is written, and ValuesXml is replaced, not
            // appended to.
            table.BuildValueXml(true);
            Assert.Equal("<values><value table_value_id=\"10017\" /><value table_value_id=\"10018\" /></values>", table.ValuesXml);
        }
    }
}
