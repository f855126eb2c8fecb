/*
 * Maps quiz question categories onto the shared group item: group_id and group_name are filled
 * from the id and description columns, and display and paging fields are added. Static methods
 * load a paged list or a single category. Instance methods create, update or delete a category
 * through the school's provider. Create and Update use the same save call and differ only in the
 * id they send: null for a new record, or the given group id for an existing one.
 */
using System.Collections.Generic;
using System.Data;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel;
using quateBex;
using sellaRel.nBlExceptions;

namespace sellaRel.nContent
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class TriviaCategory : GroupItem, ITriviaCategory
    {
        /// <summary>
        /// group_id is filled from the id column and kept out of the web API, while GroupId below
        /// has no column mapping of its own.
        /// </summary>
        [DALColumn("id")]
        [quateBex.WebApiNotExposed]
        public override int group_id { get => base.group_id; set => base.group_id = value; }

        [DALColumn("description")]
        public override string group_name { get => base.group_name; set => base.group_name = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int GroupId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("answer_max")]
        public int AnswerMax { get; set; }

        [DALColumn("photoInd")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PhotoInd { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DALColumn("public_group_ind")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// MaxPageNum and TotalRows are read from each row of the paged list.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalRows { get; set; }

        /// <summary>
        /// Get the List of Categories Avaliable for the logged in user
        /// </summary>
        public static List<TriviaCategory> TriviaCategoryList(int schoolId, int loggedInUserId, 
            string search, int? rowsPerPage, int? pageNumber)
        {

            // Search text, page size and page number are passed to the provider as given, nulls
            // included.
            IDataReader listReader = DbProviderFactory.GetDbProvider(schoolId).TriviaCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            List<TriviaCategory> list = cCBO.FillList<TriviaCategory>(listReader);
            return list;
        }

        /// <summary>
        /// Get a TriviCategory
        /// </summary>
        public static TriviaCategory TriviaCategoryView(int schoolId, int groupId)
        {
            // The new instance is replaced by FillType's result, so the returned object comes
            // entirely from the reader.
            TriviaCategory category = new TriviaCategory();
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).TriviaCategoryView(groupId);
            category = cCBO.FillType<TriviaCategory>(reader);
            return category;
        }

        /// <summary>
        /// Passes null as the id so the save creates a record, ignoring the groupId argument, and
        /// returns the id the provider reports.
        /// </summary>
        public int Create(int school_id, int groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId)
        {
            return DbProviderFactory.GetDbProvider(school_id).TriviaCategorySave(null, description, usedIn, photoInd, previewUrl, answerMax, publicGroupInd, lastModifyUserId);
        }

        public int Update(int school_id, int groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId)
        {
            // A school id of zero or less throws ModelNotValid before any provider is opened.
            if (school_id > 0)
            {
                return DbProviderFactory.GetDbProvider(school_id).TriviaCategorySave(groupId, description, usedIn, photoInd, previewUrl, answerMax, publicGroupInd, lastModifyUserId);
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.ModelNotValid);
            }
        }

        /// <summary>
        /// Removes the category by groupId and records the user; the id is not range-checked here.
        /// </summary>
        public void Delete(int SchoolId, int groupId, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(SchoolId).TriviaCategoryDelete(groupId, lastModifyUserId);
        }
    }
}
