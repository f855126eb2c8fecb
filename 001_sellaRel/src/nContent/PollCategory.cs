/*
 * Poll categories as group items: maps the shared group id and name onto this data's id and
 * description columns, and loads a searchable, paged list of them through the school's provider.
 */
using System.Collections.Generic;
using quateBex;
using System.Data.SqlClient;
using System.Data;
using nCommon = sellaRel.nCommon;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class PollCategory : nCommon.GroupItem, IPollCategory
    {
        #region Properties
		/// <summary>
		/// Overridden only to attach the column mapping and the GroupId contract name; the value
		/// itself is stored by the base class.
		/// </summary>
		[DataMember(Name = "GroupId")]
		[DALColumn("id")]
		public override int group_id
		{
			get { return base.group_id; }
			set { base.group_id = value; }
		}

		[DataMember(Name = "GroupName")]
		[DALColumn("description")]
		public override string group_name
		{
			get { return base.group_name; }
			set { base.group_name = value; }
		}

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

		[DataMember]
		[DALColumn("max_page_num")]
		public int MaxPageNum { get; set; }

		[DataMember]
		[DALColumn("total_rows")]
		public int TotalRows { get; set; }

		#endregion

		#region APIs

		/// <summary>
		/// search, rowsPerPage and pageNumber go to the provider as given, nulls included; each
		/// returned row carries MaxPageNum and TotalRows for paging.
		/// </summary>
		public static List<PollCategory> PollCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
		{
			IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).PollCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
			List<PollCategory> result = cCBO.FillList<PollCategory>(reader);

			return result;
		}

		#endregion
	}
}
