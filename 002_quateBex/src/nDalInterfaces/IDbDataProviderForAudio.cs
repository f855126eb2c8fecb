/*
 * Declares audio-category list, detail, save and delete calls keyed by the logged-in user. The
 * paging arguments are nullable, and delete returns a reader rather than nothing.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAudio
    {
        IDataReader AudioCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AudioCategoryDetail(int loggedInUserId, int categoryId);
        int AudioCategorySave(int loggedInUserId, int categoryId, IAudioCategory category);
        IDataReader AudioCategoryDelete(int loggedInUserId, int categoryId);
    }
}
