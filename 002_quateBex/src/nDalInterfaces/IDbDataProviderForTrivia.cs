/*
 * Declares the trivia calls. It covers listing, viewing, saving and deleting categories, reading a
 * category's items as a DataSet, saving and deleting items, and saving and deleting item photos.
 */
using System.Data;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Trivia data calls
	/// </summary>
	public interface IDbDataProviderForTrivia
	{
		IDataReader TriviaCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
		IDataReader TriviaCategoryView(int groupId);
        /// <summary>
        /// groupId is nullable, so a category can be saved without an existing id. The save returns
        /// an int.
        /// </summary>
        int TriviaCategorySave(int? groupId, string description, int usedIn, bool photoInd,
            string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId);
		void TriviaCategoryDelete(int groupId, int lastModifyUserId);
		DataSet TriviaItemsViewPC(int groupId, int loggedInUserId);
		void TriviaItemDelete(int id, int group_id, int loggedInUserId, bool need_approval, int option);
		/// <summary>
		/// last_modify_user_id and both dates are nullable, so the publish and expire dates can be
		/// left unset.
		/// </summary>
		int TriviaItemSave(int id, string select_groups_xml, string question, string answers_xml,
            int? last_modify_user_id, System.DateTime? date_publish, System.DateTime? date_expire);
		int TriviaItemPhotoSave(int pk, int photoId, int imageContextId, string orientation,
			int sortOrder, string largeFileName, string caption, int? largeWidth, int? largeHeight);
		/// <summary>
		/// Photo deletion is keyed only by the large file name, with no item or photo id.
		/// </summary>
		void TriviaItemPhotoDelete(string large_file_name);
	}
}
