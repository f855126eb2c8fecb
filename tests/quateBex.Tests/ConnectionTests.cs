/*
 * Checks cConnection against the connection strings read directly from the test's application
 * configuration, by location name, by school id, by school name and through SchoolMap.
 */
using System.Configuration;
using clConn.nConn;
using Xunit;

namespace quateBex.Tests
{
    // clConn.nConn: which database a location or a school opens, and its read-only copy.
    public class ConnectionTests
    {
        private static string ConnectionStringOf(string name)
        {
            // For a name missing from connectionStrings the indexer gives null and this line
            // throws, so every name used below must be in the configuration.
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }

        [Theory]
        [InlineData("West", "West_readonly")]
        [InlineData("School", "School")]
        public void ALocationReadsFromItsReadOnlyCopyWhenItHasOne(string location, string readFrom)
        {
            var connection = new cConnection(location);

            Assert.Equal(location, connection.dbName);
            Assert.Equal(ConnectionStringOf(location), connection.DBConnectionString);
            // School has no read-only copy, so it reads from its own connection string.
            Assert.Equal(ConnectionStringOf(readFrom), connection.DBReadOnly.Database.ConnectionString);
        }

        [Fact]
        public void ASchoolFindsItsDatabaseByItsSettingItsNameOrItsMap()
        {
            Assert.Equal("West", new cConnection(13).dbName);
            Assert.Equal(ConnectionStringOf("West"), new cConnection(13).DBConnectionString);
            Assert.Equal(ConnectionStringOf("School"), new cConnection(12).DBConnectionString);

            // "west academy" in lower case still finds school 13, and an unknown name gives 0
            // rather than an exception.
            Assert.Equal(13, cConnection.GetIdForSchoolName("west academy"));
            Assert.Equal(0, cConnection.GetIdForSchoolName("Nowhere School"));

            Assert.Equal(14, SchoolMap.SchoolIdGet("https://East.Example/page"));
            Assert.Equal("West", cConnection.GetDbForSchoolIdByMap(14));
            // School 14 is found only through the map: GetDbForSchoolId gives "" for it, while the
            // map gives West.
            Assert.Equal("", cConnection.GetDbForSchoolId(14));
        }
    }
}
