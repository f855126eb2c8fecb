/*
 * Describes a text category: its id and name, a preview address, UsedIn, public and security data,
 * a maximum image count, a caption flag, and size limits for standard, zoom and thumbnail images.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ITextCategory : IBaseObj
	{
		int group_id { get; set; }

		string group_name { get; set; }

		string PreviewUrl { get; set; }

		int UsedIn { get; set; }

		/// <summary>
		/// Most flags in this contract are nullable bools, so each can be null as well as true or
		/// false.
		/// </summary>
		bool? PublicGroupInd { get; set; }

		short IsPublic { get; set; }

		string SecurityRolesXml { get; set; }

		int? ImageMax { get; set; }

		bool? CaptionInd { get; set; }

		int? StandardMaxHeight { get; set; }

		int? StandardMaxWidth { get; set; }

		int? ZoomMaxHeight { get; set; }

		int? ZoomMaxWidth { get; set; }

		int? ThumbMaxHeight { get; set; }

		int? ThumbMaxWidth { get; set; }

		bool? ThumbInd { get; set; }

		bool? ZoomInd { get; set; }
	}
}
