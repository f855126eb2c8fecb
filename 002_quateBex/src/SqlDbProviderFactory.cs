/*
 * Hands out database providers for the data-access layer. Each method forwards to one overload of
 * cSqlDataProvider.Instance and returns its result, so a caller can pick a database by school id,
 * school name, location string, or no school at all.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace quateBex
{
    /// <summary>
    /// The ExcludeFromCodeCoverage attribute leaves this class out of code-coverage results.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SqlDbProviderFactory : IDbProviderFactory
    {

        public IDbDataProvider GetInstanceForSchool(int schoolId)
        {
            return cSqlDataProvider.Instance(schoolId);
        }

        public IDbDataProvider GetInstanceForDBLocation(string dbLoc)
        {
            return cSqlDataProvider.Instance(dbLoc);
        }

        public IDbDataProvider GetInstanceForSchool(string schoolname)
        {
            return cSqlDataProvider.Instance(schoolname, false);
        }

        public IDbDataProvider GetInstanceForNoSchool()
        {
            return cSqlDataProvider.Instance();
        }

    }

}
