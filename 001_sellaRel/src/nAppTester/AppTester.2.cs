/*
 * Reserves and releases a test database through the school's app tester provider. ReserveDataBase
 * returns the provider's int, and ReleaseDataBase passes a database number back.
 */
#region

using quateBex;

#endregion

namespace sellaRel.nAppTester
{
    public class AppTester
    {        

        public static int ReserveDataBase(int schoolId)
        {
            return ((quateBex.nDalInterfaces.IDbDataProviderForAppTester)DbProviderFactory.GetDbProvider(schoolId)).ReserveTestDataBase();
        }

        public static void ReleaseDataBase(int schoolId, int DataBaseNumber)
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForAppTester)DbProviderFactory.GetDbProvider(schoolId)).ReleaseTestDataBase(DataBaseNumber);
        }

    }
}
