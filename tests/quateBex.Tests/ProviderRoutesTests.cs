using System.Configuration;
using System.Data;
using Xunit;

namespace quateBex.Tests
{
    // cSqlDataProvider.Instance as the program's DbProviderFactory calls it, with the host's
    // configuration (no school_config_ind, no school map). Every test here asks for school 12 first,
    // as the host does.
    public class ProviderRoutesTests
    {
        private static string ConnectionStringOf(string name)
        {
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }

        [Fact]
        public void EachSchoolIdGetsAProviderWithItsIdOnTheDefaultDatabaseExceptZeroAnd999()
        {
            var school = cSqlDataProvider.Instance(12);

            Assert.Same(school, cSqlDataProvider.Instance(12));
            Assert.Same(school, cSqlDataProvider.Instance());
            Assert.Equal(40, cSqlDataProvider.Instance(40).SchoolId);
            Assert.Equal(13, cSqlDataProvider.Instance("West Academy", false).SchoolId);
            Assert.Equal(ConnectionStringOf("School"), cSqlDataProvider.Instance(40).Database.Database.ConnectionString);

            var system = cSqlDataProvider.Instance(999);
            Assert.Same(system, cSqlDataProvider.Instance(0));
            Assert.NotSame(school, system);
        }

        [Fact]
        public void ALocationHasItsOwnProviderOnItsOwnDatabaseWithNoSchool()
        {
            var school = cSqlDataProvider.Instance(12);
            var west = cSqlDataProvider.Instance("West");

            Assert.Same(west, cSqlDataProvider.Instance("West"));
            Assert.NotSame(school, west);
            Assert.Equal(ConnectionStringOf("West"), west.Database.Database.ConnectionString);

            school.MyContactsAdd(10501, 10502);
            west.MyContactsAdd(10501, 10503);
            Assert.Equal(new[] { 12, 10502 }, FirstContact(school.MyContactsGet(10501, null, false)));
            Assert.Equal(new[] { 0, 10503 }, FirstContact(west.MyContactsGet(10501, null, false)));
        }

        // The school id the provider sent with the row, and the contact saved, of the only row read.
        private static int[] FirstContact(IDataReader reader)
        {
            using (reader)
            {
                Assert.True(reader.Read());
                var row = new[] { (int)reader["school_id"], (int)reader["contact_user_id"] };
                Assert.False(reader.Read());
                return row;
            }
        }
    }
}
