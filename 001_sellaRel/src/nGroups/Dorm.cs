/*
 * Lists the dorms for a school year with their leaders, rooms and residents, extending Building
 * with capacity, enrollment and open-spot counts. DormsGet reads one multi-result reader in a set
 * order: dorms, leaders, rooms, then residents. It attaches each row to its dorm by building id
 * and each resident to a room by room id. Residents whose room id is int.MinValue are gathered
 * into one added No Room entry per dorm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nVenue;
using quateBex;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using sellaRel.nTools;
using DDay.iCal;

namespace sellaRel.nGroups
{
    [DataContract]
    public class Dorm : Building
    {
        /// <summary>
        /// The three count setters store 0 in place of int.MinValue, so a count never reads back as
        /// int.MinValue.
        /// </summary>
        private int _buildingCapacity;
        private int _buildingEnrollment;
        private int _availableSpots;

        [DataMember]
        public List<GroupMember> Leaders { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("building_capacity")]
        [DataMember]
        public int BuildingCapacity
        {
            get { return _buildingCapacity; }
            set { if (value == int.MinValue) { _buildingCapacity = 0; } else { _buildingCapacity = value; } }
        } 

        [DALColumn("building_enrollment")]
        [DataMember]
        public int BuildingEnrollment
        {
            get {return _buildingEnrollment;}
            set {if (value == int.MinValue) { _buildingEnrollment = 0; } else { _buildingEnrollment = value; }}
        }   

        [DataMember]
        [DALColumn("available_spots")]
        public int AvailableSpots
        {
            get { return _availableSpots; }
            set { if (value == int.MinValue) { _availableSpots = 0; } else { _availableSpots = value; } }
        } 

        /// <summary>
        /// Returns an empty list when the first set has no dorms, and the leader, room and resident
        /// sets are then never read. Leaders and rooms whose building id matches no dorm are
        /// dropped.
        /// </summary>
        public static List<Dorm> DormsGet(int schoolId, string schoolYear, string filter, int userId, int levelNum)
        {
            List<Dorm> result = new List<Dorm>();
            using (var reader = ((IDbDataProviderForDorm)DbProviderFactory.GetDbProvider(schoolId)).DormsGet(schoolYear, filter, userId, levelNum))
            {
                result = cCBO.FillList<Dorm>(reader);

                if (result.Count > 0)
                {
                    reader.NextResult();

                    List<GroupMember> leaders = cCBO.FillList<GroupMember>(reader);
                    foreach (GroupMember leader in leaders)
                    {
                        Dorm dorm = result.FirstOrDefault(d => d.BuildingId == leader.BuildingId);
                        if (dorm != null)
                        {
                            if (dorm.Leaders == null) { dorm.Leaders = new List<GroupMember>(); }
                            dorm.Leaders.Add(leader);
                        }
                    }

                    reader.NextResult();

                    // Rooms are held until the residents set is read, since each room's resident
                    // list is built from it by room id. Each matched room gets a fresh Residents
                    // list, which is empty if nobody lives there.
                    List<BuildingRoom> rooms = cCBO.FillList<BuildingRoom>(reader);
                    reader.NextResult();

                    List<GroupMember> residents = cCBO.FillList<GroupMember>(reader);
                    foreach (BuildingRoom room in rooms)
                    {
                        Dorm dorm = result.FirstOrDefault(d => d.BuildingId == room.BuildingId);
                        if (dorm != null)
                        {
                            if (dorm.Rooms == null) { dorm.Rooms = new List<BuildingRoom>(); }
                            dorm.Rooms.Add(room);
                               
                            room.Residents = new List<GroupMember>();
                            room.Residents.AddRange(residents.Where(r => r.RoomId == room.RoomId));
                        }
                    }

                    //retrieves residents without a room and creates a No Room entry for them
                    var unAssigned = new List<GroupMember>();
                    List<int> unAssignedBuildingIds = new List<int>();
                    // Residents whose room id is int.MinValue count as having no room and are
                    // grouped below.
                    unAssigned.AddRange(residents.Where(r => r.RoomId == int.MinValue));

                    if (unAssigned.Count > 0)
                    {
                        var building_id = 0;
                        // building_id remembers the last dorm handled and unAssignedBuildingIds
                        // every building id already seen, so each dorm gets at most one No Room
                        // entry holding all of its unassigned residents. For unassigned residents
                        // in buildings 5, 5, 7, 5, the first 5 builds an entry with all three
                        // building-5 residents, 7 builds its own, and the later 5s are skipped. An
                        // id with no matching dorm is still recorded, so it is not looked up
                        // again.
                        foreach (GroupMember res in unAssigned)
                        {
                            if (res.BuildingId != building_id)
                            {
                                if (!unAssignedBuildingIds.Contains(res.BuildingId))
                                {
                                    unAssignedBuildingIds.Add(res.BuildingId);

                                    Dorm dorm = result.FirstOrDefault(d => d.BuildingId == res.BuildingId);
                                    if (dorm != null)
                                    {
                                        building_id = dorm.BuildingId.Value;
                                        var residentsRoom = new BuildingRoom();
                                        residentsRoom.BuildingId = building_id;
                                        // The No Room entry uses room id 0 and the text No Room
                                        // for both name and number, and it is appended after the
                                        // dorm's real rooms.
                                        residentsRoom.RoomId = 0;
                                        residentsRoom.Name = "No Room";
                                        residentsRoom.Number = "No Room";

                                        residentsRoom.Residents = new List<GroupMember>();
                                        residentsRoom.Residents.AddRange(unAssigned.Where(r => r.BuildingId == building_id));

                                        if (dorm.Rooms == null) { dorm.Rooms = new List<BuildingRoom>(); }
                                        dorm.Rooms.Add(residentsRoom);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
