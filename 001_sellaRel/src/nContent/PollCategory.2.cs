/*
 * Maps a poll category row onto the shared group item. group_id and group_name are renamed to the
 * id and description columns, and to GroupId and GroupName in serialized output. It adds preview,
 * usage, visibility and paging columns. PollCategoryList logs a READ and maps each row the poll
 * provider returns for the search text and the optional page size and page number.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class PollCategory : sellaRel.nCommon.GroupItem, IPollCategory
    {
        private string _PreviewUrl;
        private int _UsedIn;
        private bool _PublicGroupInd;
        private int _max_page_num;
        private int _total_rows;

        [DataMember(Name = "GroupId"), DALColumn("id")]
        public override int group_id { get => base.group_id; set => base.group_id = value; }

        [DataMember(Name = "GroupName"), DALColumn("description")]
        public override string group_name { get => base.group_name; set => base.group_name = value; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get => _PreviewUrl; set => _PreviewUrl = value; }
        
        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get => _UsedIn; set => _UsedIn = value; }
        
        [DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd { get => _PublicGroupInd; set => _PublicGroupInd = value; }

        /// <summary>
        /// MaxPageNum and TotalRows are mapped like any other column, so every category in a
        /// returned page carries its own copy of these values.
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get => _max_page_num; set => _max_page_num = value; }

        [DataMember]
        [DALColumn("total_rows")]
        public int TotalRows { get => _total_rows; set => _total_rows = value; }

        public static List<PollCategory> PollCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {

            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "PollCategory.PollCategoryList", clEnum.cEnum.ActionType.READ);

            var dbProvider = (IDbDataProviderForPoll)DbProviderFactory.GetDbProvider(schoolId);

            List<PollCategory> pollCatList = cCBO.FillList<PollCategory>(dbProvider.PollCategoryList(loggedInUserId, search, rowsPerPage, pageNumber));

            return pollCatList;

        }
    }
}
