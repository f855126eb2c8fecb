/*
 * Covers trivia categories, trivia items and their photos. Category calls take loose field values,
 * items take question and answers as XML, and photos are keyed by file name for deletion. List
 * paging is optional through nullable row and page counts.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForTrivia
    {
        //Trivia Category
        IDataReader TriviaCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader TriviaCategoryView(int groupId);
        /// <summary>
        /// Category fields are passed individually, with a nullable groupId, instead of as an
        /// object. Every column to persist must be supplied on each call.
        /// </summary>
        int TriviaCategorySave(int? groupId, string description, int usedIn, bool photoInd,
                               string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId);
        void TriviaCategoryDelete(int SchoolId, int groupId, int lastModifyUserId);
        //Trivia Item
        DataSet TriviaItemsViewPC(int schoolId, int groupId, int loggedInUserId);
        void TriviaItemDelete(int id, int group_id, int loggedInUserId, bool need_approval, int option);
        /// <summary>
        /// Publish and expire dates and the modifying user are nullable. Groups and answers both
        /// arrive as XML strings.
        /// </summary>
        int TriviaItemSave(int id, string select_groups_xml, string question, string answers_xml, int? last_modify_user_id, DateTime? date_publish, DateTime? date_expire);
        //Trivia Item Photo
        int TriviaItemPhotoSave(int pk, int photoId, int imageContextId, string orientation, int sortOrder,
                                     string largeFileName, string caption, int? largeWidth, int? largeHeight);
        /// <summary>
        /// Photos are removed by large file name alone, with no item or photo id.
        /// </summary>
        void TriviaItemPhotoDelete(string large_file_name);

		void TriviaCategoryDelete(int groupId, int lastModifyUserId);

		DataSet TriviaItemsViewPC(int groupId, int loggedInUserId);
    }
}
