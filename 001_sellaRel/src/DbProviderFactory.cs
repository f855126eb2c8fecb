/*
 * Hands out the data provider for a school, chosen by school ID, school name or database location,
 * from one shared provider factory. The factory is created lazily as a SqlDbProviderFactory on
 * first use, unless a test has put in its own factory, which stays until ResetDbProviderFactory
 * clears it.
 */
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel
{
    /// <summary>
    /// Only static members, so every caller in the process shares one factory.
    /// </summary>
    public abstract class DbProviderFactory
    {
        private static IDbProviderFactory _dataProviderFactory;

        /// <summary>
        /// Creates the SQL factory only when none is set, so an override installed earlier is kept.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static void GetDataProviderFactory()
        {
            // Only instantiate if not yet set.
            if (_dataProviderFactory == null)
            {
                _dataProviderFactory = new SqlDbProviderFactory();
            }
        }

        /// <summary>
        /// The replacement stays in force for every later call until ResetDbProviderFactory runs.
        /// </summary>
        public static void OverrideDbProviderFactoryForTesting(IDbProviderFactory dbProviderFactory)
        {
            _dataProviderFactory = dbProviderFactory;
        }

        public static IDbDataProvider GetDbProvider(int schoolId)
        {
            // Instantiate data provider factory.
            GetDataProviderFactory();

            // Retrieve our data provider for specified institution.
            return _dataProviderFactory.GetInstanceForSchool(schoolId);
        }

        /// <summary>
        /// The school's provider seen as one of the data interfaces it implements.
        /// </summary>
        public static T GetDbProvider<T>(int schoolId) where T : class
        {
            return (T)(object)GetDbProvider(schoolId);
        }

        /// <summary>
        /// Same lazy setup, but the provider is picked by database location instead of school.
        /// </summary>
        public static IDbDataProvider GetDbProvider(string dbLoc)
        {
            // Instantiate data provider factory.
            GetDataProviderFactory();

            // Retrieve our data provider for specified institution.
            return _dataProviderFactory.GetInstanceForDBLocation(dbLoc);
        }

        public static IDbDataProvider GetDbProviderForSchoolName(string schoolName)
        {
            // Instantiate data provider factory.
            GetDataProviderFactory();

            // Retrieve our data provider for specified institution.
            return _dataProviderFactory.GetInstanceForSchool(schoolName);
        }

        /// <summary>
        /// After this, the next GetDbProvider call builds a fresh SqlDbProviderFactory.
        /// </summary>
        public static void ResetDbProviderFactory()
        {
            _dataProviderFactory = null;
        }
    }
}
