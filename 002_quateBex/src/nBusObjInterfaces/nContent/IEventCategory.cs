/*
 * Describes an event calendar category: its id and name, selection and primary flags, filter and
 * display settings, public settings, iCal export and import settings with feed refresh status,
 * security roles, paging counts, and icon and sort data.
 */
namespace quateBex.nBusObjInterfaces.nContent
{
	public interface IEventCategory : IBaseObj
	{
		int group_id { get; set; }

		int context_value { get; set; }

		string group_name { get; set; }
		string group { get; set; }
		bool selected { get; set; }
		/// <summary>
		/// primary and primary_ind are two separate flags on the same object.
		/// </summary>
		bool primary { get; set; }


		bool primary_ind { get; set; }


		bool allow_filter { get; set; }


		string PreviewUrl { get; set; }


		int UsedIn { get; set; }


		bool CommCalInd { get; set; }


		short IsPublic { get; set; }


		bool BriefDescriptionInd { get; set; }


		bool LongDescriptionInd { get; set; }


		bool ICalInd { get; set; }


		string ICalImportURL { get; set; }


		bool ICalImportInd { get; set; }


		string FeedRefreshStatus { get; set; }


		/// <summary>
		/// FeedRefreshDate is nullable, so it may be null.
		/// </summary>
		System.DateTime? FeedRefreshDate { get; set; }


		string FeedRefreshName { get; set; }


		/// <summary>
		/// EventsCount has only a getter, so callers can read it but cannot set it through this
		/// interface.
		/// </summary>
		int EventsCount { get; }


		string SecurityRolesXml { get; set; }


		bool CustomCalendarInd { get; set; }


		/// <summary>
		/// MaxPageNum and TotalRows are short, so neither can go above 32767.
		/// </summary>
		short MaxPageNum { get; set; }


		short TotalRows { get; set; }


		string icon { get; set; }


		int? sort_order { get; set; }


		string uploadedIcon { get; set; }
	}
}
