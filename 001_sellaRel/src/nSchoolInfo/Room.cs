/*
 * Reads the school's rooms with their building details and returns only the rows that have both a
 * positive room id and a positive building id.
 */
using nTools = sellaRel.nTools;
using System;
using System.Collections.Generic;
using quateBex;
using sellaRel.nBlExceptions;
using System.Web;
using System.Data;
using clEnum;
using System.Security.Cryptography;
using timeZ = System.TimeZoneInfo;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [DataContract()]
    public class Room
    {
        #region properties

        [DALColumn("room_id")]
        [DataMember]
        public int RoomId { get; set; }

        [DataMember]
        [DALColumn("room_name")]
        public string RoomName { get; set; }

        [DataMember]
        [DALColumn("room_number")]
        public string RoomNumber { get; set; }

        [DALColumn("building_id")]
        [DataMember]
        public int BuildingId { get; set; }

        [DataMember]
		[DALColumn("building_name")]
		public string BuildingName { get; set; }

        [DALColumn("name")]
        [DataMember]
		public string FullName { get; set; }

        [DataMember]
        [DALColumn("building_room_id")]
        public int BuildingRoomId { get; set; }
        #endregion

        #region static

        public static List<Room> RoomGet(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).RoomGet();
            cList<Room> sections = cCBO.FillList<Room>(reader);

            // Walking from the end means RemoveAt never shifts rows that have not been checked
            // yet. A room with RoomId 12 but BuildingId 0, for example, is dropped.
            for (int i = sections.Count - 1; i >= 0; i--)
            {
                Room room = sections[i];
                if (room.BuildingId <= 0 || room.RoomId <= 0)
                {
                    sections.RemoveAt(i);
                }
            }

            // The filtered cList is returned as a List<Room>, so callers see only rooms whose ids
            // are both set.
            return sections;
        }

        #endregion
    }
}
