using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nCustomFields;
using sellaRel.nSchoolInfo;
using Xunit;

namespace sellaRel.Tests
{
    // Job 17: a school's settings, saved and read back through the business objects.
    public class SchoolSettingsTests
    {
        [Fact]
        public void NavSettingsAreSavedAndReadBack()
        {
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
            var e = Assert.Throws<cBLException>(() => new NavSettings { ShowScoreboard = 0 }.NavSettingsSave(Host.UserId));
            Assert.Equal(ExceptionCode.ILLEGAL_ACTION, e.ExceptionCode);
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

            table.BuildValueXml();
            Assert.Equal("<values><value table_value_id=\"10017\" value_name=\"Red\" value_abbreviation=\"R\" status=\"1\" sort_order=\"1\" />"
                + "<value table_value_id=\"10018\" value_name=\"Blue\" value_abbreviation=\"B\" status=\"0\" sort_order=\"2\" base_table_value_id=\"10001\" /></values>", table.ValuesXml);

            table.BuildValueXml(true);
            Assert.Equal("<values><value table_value_id=\"10017\" /><value table_value_id=\"10018\" /></values>", table.ValuesXml);
        }
    }
}
