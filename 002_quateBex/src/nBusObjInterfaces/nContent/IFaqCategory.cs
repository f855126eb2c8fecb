/*
 * Describes an FAQ category: its id and name, shared and public flags, a preview address, an
 * integer UsedIn, and its security roles as XML.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IFaqCategory : IBaseObj
	{

		int group_id { get; set; }


		string group_name { get; set; }


		bool SharedInd { get; set; }


		string PreviewUrl { get; set; }


		int UsedIn { get; set; }


		bool PublicGroupInd { get; set; }


		/// <summary>
		/// IsPublic is an int in this contract, not a short.
		/// </summary>
		int IsPublic { get; set; }


		string SecurityRolesXml { get; set; }
		
	}
}
