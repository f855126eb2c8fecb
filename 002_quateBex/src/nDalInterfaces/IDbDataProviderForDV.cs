/*
 * Read-only calls for the DV schema: presidents within a date range, and a section's assignments.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'DV'
    /// </summary>
    public interface IDbDataProviderForDV
    {
        IDataReader GetPresidentsinDateRange(DateTime StartDate, DateTime EndDate);

        /// <summary>
        /// Assignment types and status filters arrive as XML strings; the sort, date range and
        /// persona filters are nullable.
        /// </summary>
        IDataReader AssignmentsForSectionGet(int sectionId, string assignmentTypeXml, string statusFilterXml, int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId);
    }
}
