/*
 * Exposes two reads: one over a date range, and one for a section's assignments.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
#endregion
namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForDV {
        
        #region GENERAL
        IDataReader GetPresidentsinDateRange(DateTime StartDate, DateTime EndDate);
        #endregion

        #region Assignment

        /// <summary>
        /// Only sectionId, userId and viewerId must carry values. The XML filters are strings, and
        /// the sort, date bounds and persona are nullable.
        /// </summary>
        IDataReader AssignmentsForSectionGet(int sectionId, string assignmentTypeXml, string statusFilterXml, int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId);

        #endregion
    }
}
