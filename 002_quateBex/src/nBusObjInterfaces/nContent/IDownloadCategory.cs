/*
 * Describes a download category: its id and name, a long description, shared and public flags, a
 * preview address, an integer UsedIn, and its security roles as one XML string.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IDownloadCategory : IBaseObj
	{
		int group_id { get; set; }

		string group_name { get; set; }

		string LongDescription { get; set; }

		bool SharedInd { get; set; }

		string PreviewUrl { get; set; }

		int UsedIn { get; set; }

		bool PublicGroupInd { get; set; }

		short IsPublic { get; set; }

		string SecurityRolesXml { get; set; }
	}
}
