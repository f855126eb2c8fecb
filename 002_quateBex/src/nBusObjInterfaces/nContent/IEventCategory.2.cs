/*
 * Defines a get/set property contract for an event category record inheriting IBaseObj, mixing
 * snake_case and PascalCase names, with display flags, iCal import settings, feed refresh status,
 * security roles as one XML string and paging counts. It carries no behavior, so implementers
 * supply storage and any rules between fields.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IEventCategory : IBaseObj
    {
        int group_id { get; set; }

        int context_value { get; set; }

        string group_name { get; set; }

        string group { get; set; }

        bool selected { get; set; }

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

        DateTime? FeedRefreshDate { get; set; }

        string FeedRefreshName { get; set; }

        /// <summary>
        /// The only get-only member here, so callers can read the count but cannot assign it
        /// through this interface.
        /// </summary>
        int EventsCount { get; }

        string SecurityRolesXml { get; set; }

        bool CustomCalendarInd { get; set; }

        short MaxPageNum { get; set; }

        /// <summary>
        /// Total records
        /// </summary>
        short TotalRows { get; set; }

        string icon { get; set; }

        /// <summary>
        /// Get/Sets Comm Cal category sort order.
        /// Default sort order = To Be Added (i.e. null or DBNull.value) 
        /// </summary>
        int? sort_order { get; set; }

        string uploadedIcon { get; set; }
    }
}
