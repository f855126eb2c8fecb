/*
 * Loads the calendar presets for one preset id: the school's data provider, cast to its calendar
 * interface, yields a reader that cCBO turns into a typed list.
 */
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Data;

namespace sellaRel.nContent
{
    public class CalendarPreset : BaseObj
    {
        #region Public Static Methods
        public static List<CalendarPreset> CalendarPresetsGet(int schoolId, int loggedInUserId, int presetId)
        {
            // No action is logged before this read.
            IDataReader lDataReader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarPresetsGet(loggedInUserId, presetId);
            cList<CalendarPreset> lCalendarPreset = cCBO.FillList<CalendarPreset>(lDataReader);

            return lCalendarPreset;
        }
        #endregion
    }
}
