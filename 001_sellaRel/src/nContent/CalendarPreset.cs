/*
 * Fetches the calendar presets for a user and preset id from the school's database provider and
 * maps each returned row to a CalendarPreset through cCBO.FillList. The class declares no columns
 * of its own and only supplies this loader.
 */
using System.Collections.Generic;
using quateBex;

// ReSharper disable once CheckNamespace

namespace sellaRel.nContent {
    // Presently, CalendarPreset and CalendarView are functionally identical.
    // There is somewhat of an increased semantic gain by using CalendarViewsGet to get preset Ids to put in CalendarPresetsGet,
    // but that incremental benefit is not enough to warrant significant added complexity.
    // If these two classes were ever to diverge in the future, though, then switching would quickly become necessary.

    #region Calendar Preset
    /// <summary>
    /// Represents a preset filter for the calendar.
    /// Basically, this is a list of categories that ought to be displayed on the calendar at once.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class CalendarPreset : BaseObj {
        /// <summary>
        /// Gets the calendar presets.
        /// </summary>
        /// <param name="schoolId">The school id (required).</param>
        /// <param name="loggedInUserId">The current logged-in user id (required).</param>
        /// <param name="presetId">The preset id (required).</param>
        /// <returns>List of CalendarPresets.</returns>
        public static List<CalendarPreset> CalendarPresetsGet(int schoolId, int loggedInUserId, int presetId) {
            var dr = DbProviderFactory.GetDbProvider(schoolId).CalendarPresetsGet(loggedInUserId, presetId);
            // The cast requires FillList to return a cList<CalendarPreset>; any other list type
            // throws InvalidCastException.
            var l = (cList<CalendarPreset>)cCBO.FillList<CalendarPreset>(dr);
            return l;
        }  
    }
    #endregion
}
