using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssignmentCenter
    {
        IDataReader AssignmentCenterGet(int loggedInUserId, int userId, int personaId, DateTime startDate, DateTime endDate, int dateFilter);
    }
}
