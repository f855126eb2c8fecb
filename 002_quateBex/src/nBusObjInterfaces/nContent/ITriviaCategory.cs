/*
 * Describes a trivia category: its id and name, a preview address, UsedIn, and a public flag.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ITriviaCategory : IBaseObj
	{
		/// <summary>
		/// GroupId and group_id are separate properties, and each is set on its own.
		/// </summary>
		int GroupId { get; set; }

		int group_id { get; set; }

		string group_name { get; set; }

		string PreviewUrl { get; set; }

		int UsedIn { get; set; }

		bool PublicGroupInd { get; set; }
	}
}
