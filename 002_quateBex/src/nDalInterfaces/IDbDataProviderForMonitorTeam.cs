/*
 * Declares list, save and delete calls for monitor teams, and the removal of one member from a
 * team.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nMonitorTeam;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMonitorTeam {
        DataSet MonitorTeamList(int categoryId);
        int MonitorTeamSave(int loggedInUser, IMonitorTeam mt);
        void MonitorTeamDelete(IMonitorTeam mt);
        void MonitorTeamMemberDelete(int monitorTeamId, int memberId, int loggedInUserId);
    }
}
