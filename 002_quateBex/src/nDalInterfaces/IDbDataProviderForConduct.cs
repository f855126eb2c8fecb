/*
 * Declares conduct data access for level setup, infraction and consequence definitions, infraction
 * reports and review lists. Saves and deletes take the business object and return an int, and
 * reads return open readers. Report lists take XML filter strings plus a start row and a row
 * count.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nConduct;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForConduct
    {
        //Setup
        IDataReader ConductSetupGet(int levelNum);
        int ConductSetupSave(IConductSetup conduct);

        //Infraction
        IDataReader ConductInfractionAccessGroupGet(int? infractionId, int? reportedInfractionId);
        IDataReader ConductInfractionList(int? levelNum, int? gradeLevel);        
        int ConductInfractionSave(IInfraction infraction);
        int ConductInfractionDelete(IInfraction infraction);

        //Consequence
        IDataReader ConsequenceList();        
        int ConsequenceSave(IConsequence consequence);
        int ConsequenceDelete(IConsequence consequence);
        IDataReader ConsequenceInfractionList(int? infractionId, int? reportedInfractionId);

        //Report Infractions
        IDataReader ConductInfractionTypeGet(string student, int viewerId);
        int ConductReportSave(IConductReport infraction);
        /// <summary>
        /// Returns an int, not a reader, and takes a lastModifiedUserId alongside the persona id.
        /// </summary>
        int ConductInfractionReportGet(int personaId, int lastModifiedUserId);
        /// <summary>
        /// fromDate and toDate are nullable while startNum and numRowsToReturn are required ints.
        /// statusXml and infractionTypeXml carry multi-value filters as XML.
        /// </summary>
        IDataReader ConductReportInfractionList(int viewerId, int viewerPersonaId, string statusXml, string infractionTypeXml, DateTime? fromDate, DateTime? toDate, string searchText, int startNum, int numRowsToReturn);
        IDataReader ReviewInfractionStudentList(int viewerId, DateTime startDate, DateTime endDate, int? levelNum, int? gradeId, int? infractionId, int statusInd);
        IDataReader InfractionDetailGet(int infractionId);
        IDataReader InfractionStudentDetail(int studentUserId, int viewerId, int viewerPersonaId, string schoolYearLabel, string search, DateTime? fromDate, DateTime? toDate, int? startNum);
        int ConductReportedInfractionUpdate(IConductReport infraction);
    }
}
