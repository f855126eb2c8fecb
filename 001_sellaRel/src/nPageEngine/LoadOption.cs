using quateBex;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nPageEngine
{
	[DataContract]
	[KnownType(typeof(LoadOption))]
	public class LoadOption
	{
		private int _contentId;
		private string _optionName;
		private int _optionId;
		private string _optionDescription;


		[quateBex.DALColumn("content_id")]
		[DataMember()]
		public int ContentId
		{
			get { return _contentId; }
			set { _contentId = value; }
		}

		[quateBex.DALColumn("option_name")]
		[DataMember()]
		public string OptionName
		{
			get { return _optionName; }
			set { _optionName = value; }
		}

		[quateBex.DALColumn("id")]
		[DataMember()]
		public int OptionId
		{
			get { return _optionId; }
			set { _optionId = value; }
		}

		[quateBex.DALColumn("description")]
		[DataMember()]
		public string OptionDescription
		{
			get { return _optionDescription; }
			set { _optionDescription = value; }
		}

		public LoadOption()
		{
		}

		public LoadOption(int contentId, string optionName, int optionId, string optionDescription)
		{
			this.ContentId = contentId;
			this.OptionName = optionName;
			this.OptionId = optionId;
			this.OptionDescription = optionDescription;
		}

		/// <summary>
		/// Gets a list of load option available for a content block. For example for a staff members block you would
		/// generally have multiple options like 'Staff Member' , which will allow you to choose a specific staff member
		/// from the database, 'Next Staff Member' , 'Random Staff Member' and 'Daily Staff Member'. These options determine
		/// what will be loaded into the content block.
		/// </summary>
		/// <param name="schoolId">The Id of the school, each school may have a different set of load options, since they may use different search criteria</param>
		/// <param name="loggedInUserId">The Id of the logged in user, this is needed to set up data permissions.</param>
		/// <param name="contentId">The Id of the content block you want to retrieve the load options for</param>
		/// <param name="siteId">The Id of the site, some block load differently depending on the site</param>
		/// <param name="detailPageFunctionType">The type code of the detail page, the detail page is the current page defaults to Id data type if not supplied, for Staff Member Detail it would be LinkParms.StaffDetail, for Staff List it would be LinkParms.StaffList</param>
		/// <param name="showallPageFunctionType">The type code of the 'View more' page of the page set, if a block does not have a set 'View more', it defaults to the same as the detail page type, for most fairly simple pages (Staff, News etc.) the detail and showall are the same. For more complex page sets (Categories) they can be different.</param>
		/// <param name="secondaryDetailPageFunctionType">The type code of a second level detail page of the page set, Generally this will be the results page you are viewing. For example in Staff this would be the Staff List.</param>
		public static List<LoadOption> BlockLoadOptionsGet(int schoolId, int loggedInUserId, int? contentId,
			int? siteId, int? detailPageFunctionType, int? showallPageFunctionType, int? secondaryDetailPageFunctionType)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "BlockLoadOptionsGet", clEnum.cEnum.ActionType.Read);
			System.Data.IDataReader dataReader = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).BlockLoadOptionsGet(loggedInUserId, contentId, siteId, detailPageFunctionType, showallPageFunctionType,  secondaryDetailPageFunctionType);
			var result = cCBO.FillList<LoadOption>(dataReader);
			return result;
		}

		/// <summary>
		/// Gets a list of load options that are valid for a page module
		/// </summary>
		/// <param name="schoolId">The Id of the school, each school may have a different set of load options available, options are dependant on pagefunctions which may vary by school, also each school may use different search criteria for their options.</param>
		/// <param name="loggedInUserId">The Id of the logged in user, this is needed to set up data permissions.</param>
		/// <param name="pageFunctionType">The type code of the current page the block resides upon,  usually the block will only be able to load options that are relevant to the current page, for example a staff member slide show block will only have one load option - Menu Pages, so it would only be able to lead in pages that are of Staff Member type.</param>
		/// <returns></returns>
		public static List<LoadOption> PageLoadOptionsGet(int schoolId, int loggedInUserId, int pageFunctionType)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "PageLoadOptionsGet", clEnum.cEnum.ActionType.Read);
			System.Data.IDataReader dataReader = ((quateBex.nDalInterfaces.IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).PageLoadOptionsGet(loggedInUserId, pageFunctionType);
			var result = cCBO.FillList<LoadOption>(dataReader);
			return result;
		}
	}
}
