/*
 * Describes a form category: its id and name, intro text, an optional notification type, private
 * and public multiple-submission settings held as integers, a preview address, and public
 * settings.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IFormContentCategory : IBaseObj
	{
		int group_id { get; set; }

		string group_name { get; set; }

		string FormIntro { get; set; }

		/// <summary>
		/// This id is nullable, so a form may have no notification type.
		/// </summary>
		int? InquiryFormNotificationTypeId { get; set; }

		int MultSubPrivate { get; set; }

		int MultSubPublic { get; set; }

		string PreviewUrl { get; set; }

		int UsedIn { get; set; }

		bool PublicGroupInd { get; set; }

		short IsPublic { get; set; }
	}
}
