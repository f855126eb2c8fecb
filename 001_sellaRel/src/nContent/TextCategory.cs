/*
 * Text categories as group items with publishing, security-role and image-size settings. The
 * static methods load either a paged list or one category's detail through the school's provider.
 * CreateObject and UpdateObject both save through TextCategorySave and take its result as the new
 * group_id. Most image settings are nullable, so they can hold null instead of 0.
 */
using System;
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
	[DataContract]
	public class TextCategory : nCommon.GroupItem, ITextCategory
	{
		#region Properties

		/// <summary>
		/// Unlike PollCategory, this override is an auto-property with its own storage, so setting
		/// it does not update base.group_id. It carries two column mappings, id and pk.
		/// </summary>
		[DataMember]
		[DALColumn("id")]
        [DALColumn("pk")]
        public override int group_id { get; set; }

		[DataMember]
		[DALColumn("description")]
		public override string group_name { get; set; }

		[DataMember]
		[DALColumn("used_in")]
		public int UsedIn { get; set; }

		[DataMember]
		[DALColumn("preview_url")]
		public string PreviewUrl { get; set; }

		[DataMember]
		[DALColumn("public_group_ind")]
		public bool? PublicGroupInd { get; set; }

		[DataMember]
		[DALColumn("is_public")]
		public short IsPublic { get; set; }

		[DataMember]
		[DALColumn("security_roles")]
		public string SecurityRolesXml { get; set; }

        /// <summary>
        /// Marked DBNotExposed, unlike the other members, so it travels over WCF but is not a data
        /// column.
        /// </summary>
        [DataMember]
        [DBNotExposed]
        public bool FromApp { get; set; }

		[DataMember]
		[DALColumn("max_page_num")]
		public int MaxPageNum { get; set; }

		[DataMember]
		[DALColumn("total_rows")]
		public int TotalRows { get; set; }

		[DataMember]
		[DALColumn("image_max")]
		public int? ImageMax { get; set; }

		[DataMember]
		[DALColumn("caption_ind")]
		public bool? CaptionInd { get; set; }

		[DataMember]
		[DALColumn("standard_max_height")]
		public int? StandardMaxHeight { get; set; }

		[DataMember]
		[DALColumn("standard_max_width")]
		public int? StandardMaxWidth { get; set; }

		[DataMember]
		[DALColumn("zoom_max_height")]
		public int? ZoomMaxHeight { get; set; }

		[DataMember]
		[DALColumn("zoom_max_width")]
		public int? ZoomMaxWidth { get; set; }

		[DataMember]
		[DALColumn("thumb_max_height")]
		public int? ThumbMaxHeight { get; set; }

		[DataMember]
		[DALColumn("thumb_max_width")]
		public int? ThumbMaxWidth { get; set; }

		[DataMember]
		[DALColumn("thumb")]
		public bool? ThumbInd { get; set; }

		[DataMember]
		[DALColumn("zoom")]
		public bool? ZoomInd { get; set; }

		#endregion

		#region APIs

		public static List<TextCategory> TextCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
		{
			IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).TextCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
			List<TextCategory> result = cCBO.FillList<TextCategory>(reader);

			return result;
		}

		public static TextCategory TextCategoryDetail(int schoolId, int loggedInUserId, int Id, int contentId)
		{
			IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).TextCategoryDetail(loggedInUserId, Id, contentId);

			return cCBO.FillType<TextCategory>(reader);
		}
		#endregion

        #region cBO overrites
        /// <summary>
        /// group_id is forced to 0 before the save, so the provider sees a new category whatever id
        /// the object held; the returned id is then stored and returned.
        /// </summary>
        protected override int CreateObject(Int32 loggedInUserId)
        {
            this.group_id = 0;
            this.group_id = DbProviderFactory.GetDbProvider((Int32)this.school_id).TextCategorySave(loggedInUserId, this);
            return this.group_id;
        }

        /// <summary>
        /// Sends the current group_id, then overwrites it with the value the provider returns.
        /// </summary>
        protected override int UpdateObject(Int32 loggedInUserId)
        {

            this.group_id = DbProviderFactory.GetDbProvider((Int32)this.school_id).TextCategorySave(loggedInUserId, this);
            return this.group_id;
        }
        #endregion
    }
}
