/*
 * Manages affinity categories and their members: paged category listing, detail, save, delete,
 * sort order and membership updates. Sort orders and member lists arrive as XML strings.
 * AffinityBioSave returns a reader, so callers can read rows back from that write.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAffinity
    {
        IDataReader AffinityCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AffinityCategoryDetail(int loggedInUserId, int categoryId);
        int AffinityCategorySave(int loggedInUserId, int categoryId, IAffinityCategory category);
        void AffinityCategoryDelete(int loggedInUserId, int categoryId);
        IDataReader AffinityManageGet(int groupId, int dateFilter);
        void SaveAffinitySortOrder(int loggedInUserId, int categoryId, string xml);
        void SaveAffinityMember(int loggedInUserId, int groupId, string affinityXml);
        IDataReader AffinityBioSave(int loggedInUserId, IAffinity affinity);
        void AffinityItemDelete(int loggedInUserId, int id, int groupId);
        IDataReader AffinityGet(int groupid);
    }
}
