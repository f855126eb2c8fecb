/*
 * Describes the display settings of a link category: its id and name, a long description, minimum
 * and maximum image counts, and size limits for standard, zoom and thumbnail images, plus a
 * preview address, UsedIn, and public and security data.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ILinkCategory : IBaseObj
	{

		int group_id { get; set; }


		string group_name { get; set; }


		string LongDescription { get; set; }


		bool LongDescriptionInd { get; set; }


		int? ImageMin { get; set; }


		int? ImageMax { get; set; }


		int? StandardMaxHeight { get; set; }


		int? StandardMaxWidth { get; set; }


		/// <summary>
		/// Zoom and Thumb are plain bools, while the size limits under each one are nullable.
		/// </summary>
		bool Zoom { get; set; }


		int? ZoomMaxHeight { get; set; }


		int? ZoomMaxWidth { get; set; }


		bool Thumb { get; set; }


		int? ThumbMaxHeight { get; set; }


		int? ThumbMaxWidth { get; set; }


		string PreviewUrl { get; set; }


		int UsedIn { get; set; }


		/// <summary>
		/// PublicGroupInd is bool? here, so it can be null as well as true or false.
		/// </summary>
		bool? PublicGroupInd { get; set; }


		short IsPublic { get; set; }


		string SecurityRolesXml { get; set; }
	}
}
