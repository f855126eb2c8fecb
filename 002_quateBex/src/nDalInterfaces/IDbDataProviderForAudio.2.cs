/*
 * Lists the data calls for audio categories: a paged, searchable list, a detail read, a save that
 * returns an int, and a delete that returns a reader.
 */
#region Namespace/USING directives
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nContent;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForAudio {
        #region AudioCategory
        /// <summary>
        /// rowsPerPage and pageNumber are nullable, so paging may be left unset.
        /// </summary>
        IDataReader AudioCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader AudioCategoryDetail(int loggedInUserId, int categoryId);
        int AudioCategorySave(int loggedInUserId, int categoryId, IAudioCategory category);
        IDataReader AudioCategoryDelete(int loggedInUserId, int categoryId);
        #endregion
	}
}
