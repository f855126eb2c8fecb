/*
 * Reads and saves SmartSso settings, lists exports, and generates one for a user and role.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissions.SmartTuition;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForSmartTuition
    {
        DataSet SmartSsoSettingsGet();
	    void SmartSsoSettingsSave(ISmartSso smartSso);
        IDataReader SmartSsoExportListGet();
        IDataReader SmartSsoExportGenerate(int loggedInUserId, int roleId);
    }
}
