/*
 * Hands out database providers from one shared static factory, which is created as a SQL-backed
 * factory on the first lookup. Tests can swap it with OverrideDbProviderFactoryForTesting, and
 * ResetDbProviderFactory clears it so the next lookup builds the default again.
 */
using quateBex.nDalInterfaces;

namespace sellaRel
{
    public abstract class DbProviderFactory
    {
        private static IDbProviderFactory _dataProviderFactory = null;

        /// <summary>
        /// Creates the default factory only when none is set, so an override installed earlier is
        /// kept.
        /// </summary>
        private static void GetDataProviderFactory()
        {
            if (_dataProviderFactory == null)
            {
                _dataProviderFactory = new quateBex.SqlDbProviderFactory();
            }            
        }

        /// <summary>
        /// Overrides the DbProviderFactory for unit testing.
        /// </summary>
        /// <param name="dbProviderFactory">DataProviderFactory to test with.</param>
        public static void OverrideDbProviderFactoryForTesting(IDbProviderFactory dbProviderFactory)
        {
            // Passing null here acts like a reset: the next lookup builds the default factory.
            _dataProviderFactory = dbProviderFactory;
        }

        public static IDbDataProvider GetDbProvider(int schoolId)
        {
            GetDataProviderFactory();
            return _dataProviderFactory.GetInstanceForSchool(schoolId);
        }

        public static IDbDataProvider GetDbProvider(string dbLoc)
        {
            GetDataProviderFactory();
            return _dataProviderFactory.GetInstanceForDBLocation(dbLoc);
        }

        public static IDbDataProvider GetDbProviderForSchoolName(string schoolName)
        {
            GetDataProviderFactory();
            return _dataProviderFactory.GetInstanceForSchool(schoolName);
        }

        public static void ResetDbProviderFactory()
        {
            _dataProviderFactory = null;
        }
    }
}
