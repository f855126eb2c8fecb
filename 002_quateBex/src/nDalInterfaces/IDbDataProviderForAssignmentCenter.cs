/*
 * Declares one read that returns an open IDataReader of assignment-center rows for a user, persona
 * and date range.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssignmentCenter
    {
        IDataReader AssignmentCenterGet(int loggedInUserId, int userId, int personaId, DateTime startDate, DateTime endDate, int dateFilter);
    }
}
