/*
 * Reads, saves and deletes admissions tests and reads their sub-tests. Separate InUse queries for
 * tests and sub-tests return ints that callers can check before deleting.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAdmissionsTest
    {
        //Test
        IDataReader AdmissionsTestGet(int? testId);
        int AdmissionsTestSave(IAdmissionsTest test);
        int AdmissionsTestInUse(int testId);
        void AdmissionsTestDelete(int testId);

        //Sub test
        IDataReader AdmissionsSubTestGet(int testId);
        int AdmissionsSubTestInUse(int testId);
    }
}
