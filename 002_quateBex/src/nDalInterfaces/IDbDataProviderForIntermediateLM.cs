/*
 * Declares the data calls for saved list directories and searches: criteria, results, status,
 * export data and the fields kept for each saved search.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nIntermediateLM;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForIntermediateLM {
        IDataReader ListManagerDirectoryGet(int? directoryId, int? Id);
        IDataReader ListManagerListsGet(int directoryId);
        int ListManagerSave(IDirectory directory);
        IDataReader CriteriaListGet(int id, int? directoryId);
        int CriteriaFieldDataSave(string CriteriaXML, int lastModifyUserId, int? searchId);
        IDataReader CriteriaResultsGet(int? searchId, string criteriaXML);
        void ListManagerDelete(int savedSearchId);
        void ListManagerUpdateStatus(int savedSearchId, bool activeInd, int lastModifyUserId, string searchName);
        /// <summary>
        /// CriteriaFieldDataExportPop takes the same searchId and userId as this call and returns a
        /// string, so the two work as a pair keyed on search and user.
        /// </summary>
        void CriteriaFieldDataExportSave(int searchId, int userId, string criteriaXML);
        string CriteriaFieldDataExportPop(int searchId, int userId);
        IDataReader SavedSearchFieldGet(int searchId);
        void SavedSearchFieldSave(int searchId, string fieldXml, int lastModifyUserId);
    }
}
