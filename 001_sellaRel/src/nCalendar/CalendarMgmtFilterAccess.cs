/*
 * Links a calendar filter, by FilterId, to a role given by id and description. The static loader
 * returns these rows for one preset id, and CalendarMgmt.CalendarGet attaches them to the loaded
 * calendar. On save, CalendarMgmt writes only its Access and Filters lists into XML, so these
 * entries are not sent back.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;

    namespace sellaRel.nCalendar
    {
        [DataContract]
        public class CalendarMgmtFilterAccess: BaseObj, ICalendarMgmtFilterAccess
        {
            /// <summary>
            /// Get/Set FilterId
            /// </summary>
            [DALColumn("filter_id")]
            [DataMember]
            public int FilterId { get; set; }
            
            /// <summary>
            /// Get/Set RoleDesc
            /// </summary>
            [DataMember]
            [DALColumn("role_desc")]
            public string RoleDesc { get; set; }
            /// <summary>
            /// Get/Set RoleId
            /// </summary>
            [DALColumn("role_id")]
            [DataMember]
            public int RoleId { get; set; }
            /// <summary>
            /// Get list of CalendarMgmtFilterAccess objects
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="presetId"></param>
            /// <returns></returns>
            public static List<CalendarMgmtFilterAccess> CalendarMgmtFilterAccessGet(int schoolId, int loggedInUserId, int presetId)
            {
                // Uses the same provider lookup and row mapping as the other loaders, with
                // presetId as the query key.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarMgmtFilterAccessGet(loggedInUserId, presetId);

                cList<CalendarMgmtFilterAccess> filterAccessList = cCBO.FillList<CalendarMgmtFilterAccess>(reader);
                return filterAccessList;
            }
        }
    }
