/*
 * Holds one pairing of a calendar filter id with a role id and role description, and loads the
 * list of such pairings for a user and preset in one school. The loader follows the same path as
 * the filter loader: it gets the school's provider, then a data reader, then passes the reader to
 * cCBO.FillList.
 */
using quateBex;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nCalendar
{
    public class CalendarMgmtFilterAccess : BaseObj, quateBex.nBusObjInterfaces.nCalendar.ICalendarMgmtFilterAccess
    {
        private int _FilterId;
        private string _RoleDesc;
        private int _RoleId;

        /// <summary>
        /// Links each row to the CalendarMgmtFilter with the same id, since both classes map the
        /// filter_id column.
        /// </summary>
        [DataMember]
        [DALColumn("filter_id")]
        public int FilterId
        {
            get { return _FilterId; }
            set { _FilterId = value; }
        }

        [DALColumn("role_desc")]
        [DataMember]
        public string RoleDesc
        {
            get { return _RoleDesc; }
            set { _RoleDesc = value; }
        }

        [DALColumn("role_id")]
        [DataMember]
        public int RoleId
        {
            get { return _RoleId; }
            set { _RoleId = value; }
        }

        public static List<CalendarMgmtFilterAccess> CalendarMgmtFilterAccessGet(int schoolId, int loggedInUserId,
            int presetId)
        {
            var db = (quateBex.nDalInterfaces.IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = db.CalendarMgmtFilterAccessGet(loggedInUserId, presetId);
            var filterAccess = cCBO.FillList<CalendarMgmtFilterAccess>(dr);
            return filterAccess;
        }
    }
}
