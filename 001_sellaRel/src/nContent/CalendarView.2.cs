/*
 * Holds a saved calendar view for web clients: view_id lives in the base object's internal_id, and
 * personal is worked out from user_id instead of being stored. CalendarViewsGet logs a read, then
 * builds the list from the school's calendar provider.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using clEnum;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class CalendarView : BaseObj
    {
        private string _title;
        private int _user_id;

        /// <summary>
        /// "Calendar ID"
        /// </summary>
        [quateBex.DALColumn("preset_id")]
        [DataMember]
        public int view_id
        {
            get
            {
                // A new object with no internal_id reports 0 instead of failing on the cast.
                if (this.internal_id != null)
                {
                    return (int)this.internal_id;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.internal_id = value;
            }
        }

        [DataMember]
        [quateBex.DALColumn("calendar")]
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// get. Determined by user ID.
        /// but is exposed for jQuery to read.
        /// </summary>
        [DBNotExposed]
        [DataMember]
        public bool personal {
            get
            {
                // Any non-zero owner counts as personal: user_id 0 gives false, user_id 42 gives
                // true.
                return (_user_id == 0) ? false : true;
            }
            set
            {
                // The flag can only change through user_id; assigning it always throws.
                throw new NotSupportedException("Set user_id instead");
            }
        }

        [WebApiNotExposed]
        public int user_id
        {
            get
            {
                return _user_id;
            }
            set
            {
                _user_id = value;
            }
        }

        public static List<CalendarView> CalendarViewsGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "CalendarViewsGet", cEnum.ActionType.Read);

            // The provider is chosen per school, and the list holds whatever views it returns for
            // the logged-in user.
            IDbDataProviderForCalendar provider = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
            var reader = provider.CalendarViewsGet(loggedInUserId);
            return cCBO.FillList<CalendarView>(reader);
        }
    }
}
