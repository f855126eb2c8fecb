namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAppTester
    {
        int ReserveTestDataBase();
        void ReleaseTestDataBase(int TestDataBaseNumber);
    }
}
