/*
 * Holds one role's access entry for a calendar: persona and role ids with their descriptions, a
 * sort order, and whether the role is selected. The static loader reads the entries for one preset
 * id from the provider and maps each row to an object. CalendarMgmt loads these in CalendarGet
 * and, on save, writes only RoleId and SelectedInd into its access XML.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;

using System.Runtime.Serialization;

    namespace sellaRel.nCalendar
    {
        [DataContract]
        public class CalendarMgmtAccess: BaseObj, ICalendarMgmtAccess
        {
            /// <summary>
            /// Get/Set PersonaDesc
            /// </summary>
            [DALColumn("persona_desc")]
            [DataMember]
            public string PersonaDesc { get; set; }
            /// <summary>
            /// Get/Set PersonaId
            /// </summary>
            [DALColumn("persona_id")]
            [DataMember]
            public int PersonaId { get; set; }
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
            /// Get/Set SortOrder
            /// </summary>
            [DataMember]
            [DALColumn("sort_order")]
            public int SortOrder { get; set; }
            /// <summary>
            /// Get/Set SelectedInd
            /// </summary>
            [DALColumn("selected_ind")]
            [DataMember]
            public bool SelectedInd { get; set; }

            /// <summary>
            /// Get list of CalendarMgmtAccess objects
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="presetId"></param>
            /// <returns></returns>
            public static List<CalendarMgmtAccess> CalendarMgmtAccessGet(int schoolId, int loggedInUserId, int presetId)
            {
                // The provider is found by school id, and the cast throws if it lacks the calendar
                // interface.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarMgmtAccessGet(loggedInUserId, presetId);

                // Each reader row becomes one object, and the cList is returned as the method's
                // List result.
                cList<CalendarMgmtAccess> accessList = cCBO.FillList<CalendarMgmtAccess>(reader);
                return accessList;
            }
        }
    }
