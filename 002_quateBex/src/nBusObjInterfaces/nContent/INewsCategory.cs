/*
 * Describes the settings of a news category: its id and name, description and RSS flags, comment
 * settings, photo and caption flags, image counts and size limits, a preview address, UsedIn,
 * public and security data, and Facebook settings.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface INewsCategory : IBaseObj
	{
		int group_id { get; set; }

		string group_name { get; set; }

		bool DescriptionInd { get; set; }

		bool BriefInd { get; set; }

		bool RssInd { get; set; }

		/// <summary>
		/// CommentType is short? and CommentApprovalInd is int?, so both can be null.
		/// </summary>
		short? CommentType { get; set; }

		int? CommentApprovalInd { get; set; }

		bool CaptionInd { get; set; }

		bool PhotoLongInd { get; set; }

		/// <summary>
		/// ImageMax and ImageMin are nullable, so either limit can be left unset.
		/// </summary>
		int? ImageMax { get; set; }


		int? ImageMin { get; set; }


		int? StandardMaxHeight { get; set; }


		int? StandardMaxWidth { get; set; }


		bool ZoomInd { get; set; }


		int? ZoomMaxHeight { get; set; }


		int? ZoomMaxWidth { get; set; }


		bool ThumbInd { get; set; }


		int? ThumbMaxHeight { get; set; }


		int? ThumbMaxWidth { get; set; }


		string PreviewUrl { get; set; }


		int UsedIn { get; set; }


		bool PublicGroupInd { get; set; }


		short IsPublic { get; set; }


		string SecurityRolesXml { get; set; }


		/// <summary>
		/// FbConnectInd is a short, not a bool, while DispFbProfPhoto is a bool.
		/// </summary>
		short FbConnectInd { get; set; }


		bool DispFbProfPhoto { get; set; }


		int FacebookAppId { get; set; }
	}
}
