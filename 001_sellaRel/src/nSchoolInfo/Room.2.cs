/*
 * Loads a school's rooms by logging the call, asking that school's database provider for a room
 * reader, filling a Room list from it, and then dropping rows whose building or room ID is zero or
 * negative. The properties carry DALColumn names for the columns they are read from.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;

namespace sellaRel.nSchoolInfo
{
    public class Room
    {
        #region Properties

        private int _room_id;
        [DALColumn("room_id")]
        public int RoomId
        {
            get { return _room_id; }
            set { _room_id = value; }
        }

        private string _room_name;
        [DALColumn("room_name")]
        public string RoomName
        {
            get { return _room_name; }
            set { _room_name = value; }
        }

        private string _room_number;
        [DALColumn("room_number")]
        public string RoomNumber
        {
            get { return _room_number; }
            set { _room_number = value; }
        }

        private int _building_id;
        [DALColumn("building_id")]
        public int BuildingId
        {
            get { return _building_id; }
            set { _building_id = value; }
        }

        private string _building_name;
        [DALColumn("building_name")]
        public string BuildingName
        {
            get { return _building_name; }
            set { _building_name = value; }
        }

        private string _fullname;
        /// <summary>
        /// FullName is read from the column "name", not from a column named after the property.
        /// </summary>
        [DALColumn("name")]
        public string FullName
        {
            get { return _fullname; }
            set { _fullname = value; } 
        }

        [DALColumn("building_room_id")]
        public int BuildingRoomId { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// The steps run in order: log, fetch, fill, filter. The returned list holds only rooms
        /// where both IDs are positive.
        /// </summary>
        public static List<Room> RoomGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RoomGet");
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).RoomGet();
            var rooms = cCBO.FillList<Room>(rdr);
            // remove the empty room placeholder
            for (var i = rooms.Count - 1; i >= 0; i--) 
            {
                // The loop walks backwards so that RemoveAt(i) shifts only items already checked;
                // a forward loop using the same index would skip the item that follows each
                // removal.
                Room room = rooms[i];
                // A row is kept only when both IDs are above zero. For example, BuildingId 4 with
                // RoomId 0 is removed, and so is BuildingId 0 with RoomId 12.
                if (room.BuildingId <= 0 || room.RoomId <= 0)
                {
                    rooms.RemoveAt(i);
                }
            }

            return rooms;
        }

        #endregion
    }
}
