using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAdmProcessFile
    {
        IDataReader ProspectChecklistFilesGet();
        IDataReader ProspectChecklistFilesDetailGet(int prospectInstanceId);
        IDataReader ProspectChecklistFilesProcess(int prospectInstanceId, int loggedInUserId, string filesXml);
    }
}
