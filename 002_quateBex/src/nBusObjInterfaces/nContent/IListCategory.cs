/*
 * Describes the display settings of a list category: its id and name, description and caption
 * flags, a maximum image count, and nullable size limits for standard, thumbnail and zoom images,
 * plus a preview address, UsedIn, and public and security data.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IListCategory : IBaseObj
	{
		int group_id { get; set; }
		string group_name { get; set; }
		bool LongDescriptionInd { get; set; }
		bool BriefDescriptionInd { get; set; }

		bool CaptionInd { get; set; }


		int? ImageMax { get; set; }


		int? StandardMaxHeight { get; set; }


		int? StandardMaxWidth { get; set; }


		/// <summary>
		/// ThumbInd and ZoomInd are plain bools, while their height and width limits are nullable.
		/// </summary>
		bool ThumbInd { get; set; }


		int? ThumbMaxHeight { get; set; }


		int? ThumbMaxWidth { get; set; }


		bool ZoomInd { get; set; }


		int? ZoomMaxHeight { get; set; }


		int? ZoomMaxWidth { get; set; }


		string PreviewUrl { get; set; }


		int UsedIn { get; set; }


		bool PublicGroupInd { get; set; }


		short IsPublic { get; set; }


		string SecurityRolesXml { get; set; }


	}
}
