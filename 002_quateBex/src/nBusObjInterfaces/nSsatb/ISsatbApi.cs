/*
 * Checks and configures the integration per school, requests a token, and fetches folios and
 * applications as int results; request methods take an optional isRetry flag.
 */
namespace quateBex.nBusObjInterfaces.nSsatb
{
    public interface ISsatbApi : IBaseObj
    {
        bool IsInstalledAndEnabled(int schoolId);
        bool LoadIntegrationSettings(int schoolId, int loggedInUserId);
        void RequestAccessToken(int jobId, bool isRetry = false);
        int GetCompletedFolios(ISchoolRequest schoolRequest, bool isRetry = false);
        int GetStudentApplication(ISchoolStudent schoolStudent, bool isRetry = false);
    }
}
