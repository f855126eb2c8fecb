/*
 * Lists video categories by a search string with nullable paging, and reads, saves and deletes
 * one. Save returns an int and delete returns a reader.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Video data calls
	/// </summary>
	public interface IDbDataProviderForVideo
	{
		IDataReader VideoCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
		IDataReader VideoCategoryDetail(int loggedInUserId, int categoryId);
		int VideoCategorySave(int loggedInUserId, int categoryId, IVideoCategory category);
		IDataReader VideoCategoryDelete(int loggedInUserId, int categoryId);
	}
}
