/*
 * Holds room records of a school building, each with scrubbed text fields, and loads, saves and
 * deletes them through the venue data provider for the room's school. RoomSave serves both create
 * and update, and its returned ID is written back to RoomId. BuildingRoom adds flags for building
 * edit screens, and BuildingOfferingType is a read-only list of ID and description pairs.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using clEnum;
using sellaRel.nGroups;
using sellaRel.nTools;
using sellaRel.nAuthorization;
using sellaRel.nUserManagement;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nVenue;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nVenue
{
    /// <summary>
    /// A room mapped column by column from the venue provider's readers and serialized in full as a
    /// data contract.
    /// </summary>
    [DataContract]
    public class Room : BaseObj, IRoom
    {
        /// <summary>
        /// Backing fields for the text properties; each is set only through a property setter that
        /// scrubs the value.
        /// </summary>
        private string _number;
        private string _name;
        private string _code;
        private string _capacity;
        private string _directions;
        private string _longDescription;
        private string _roomType;

        [DataMember]
        [DALColumn("building_id")]
        public int BuildingId { get; set; }

        [DataMember]
        [DALColumn("room_id")]
        public int? RoomId { get; set; }

        /// <summary>
        /// Every assignment goes through StringUtility.ScrubText, so what the property holds can
        /// differ from what was assigned; the same applies to the other text properties.
        /// </summary>
        [DataMember]
        [DALColumn("room_number")]
        public string Number
        {
            get { return _number; }
            set { _number = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("room_name")]
        public string Name
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("room_code")]
        public string Code
        {
            get { return _code; }
            set { _code = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Capacity is kept as text, so no numeric range is enforced here.
        /// </summary>
        [DataMember]
        [DALColumn("room_capacity")]
        public string Capacity
        {
            get { return _capacity; }
            set { _capacity = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("directions")]
        public string Directions
        {
            get { return _directions; }
            set { _directions = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription
        {
            get { return _longDescription; }
            set { _longDescription = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("level_num")]
        public int? Level { get; set; }

        [DataMember]
        [DALColumn("offering_type")]
        public cEnum.OfferingTypeEnum? OfferingType { get; set; }

        [DataMember]
        [DALColumn("offering_id")]
        public int? OfferingId { get; set; }

        [DataMember]
        [DALColumn("room_type")]
        public string RoomType
        {
            get { return _roomType; }
            set { _roomType = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("room_type_id")]
        public int? RoomTypeId { get; set; }

        /// <summary>
        /// Has no DALColumn mapping, so it is not tied to a reader column and is only carried for
        /// serialization.
        /// </summary>
        [DataMember]
        public List<GroupMember> Residents { get; set; }

        [DataMember]
        [DALColumn("room_enrollment")]
        public int RoomEnrollment { get; set; }

        /// <summary>
        /// Returns null when the provider gives no reader or FillType yields nothing. Otherwise
        /// RoomId is set from the argument, so the result always carries the requested ID.
        /// </summary>
        public static Room RoomGet(int schoolId, int roomId, int loggedInUserId)
        {
            Room room = null;

            IDataReader dr = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId))
                .RoomGet(roomId);

            if (dr != null)
            {
                room = cCBO.FillType<Room>(dr);

                if (room != null)
                {
                    room.RoomId = roomId;
                }
            }

            return room;
        }

        /// <summary>
        /// RoomId is set to 0 before the call, so RoomSave receives this room with a zero ID on
        /// create. The ID it returns becomes RoomId and is also the return value.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            RoomId = 0;
            RoomId = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(school_id.Value))
                .RoomSave(loggedInUserId, this);

            // Return status
            return RoomId.Value;
        }

        /// <summary>
        /// Uses the same RoomSave as create and stores the ID it returns, but returns 0 instead of
        /// the ID.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            RoomId = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(school_id.Value))
                .RoomSave(loggedInUserId, this);

            // Return status
            return 0;
        }

        /// <summary>
        /// The whole room is passed to the provider, so at least the fields the delete relies on
        /// must be filled; the return is always 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(school_id.Value)).RoomDelete(loggedInUserId, this);

            // Return status
            return 0;
        }

    }

    /// <summary>
    /// Room used when editing a building. MarkForDelete is serialized but has no column; InUse is
    /// read from in_use but has no DataMember, so it is not serialized.
    /// </summary>
    [DataContract]
    public class BuildingRoom : Room, IRoom
    {
        [DataMember]
        public bool? MarkForDelete { get; set; }

        [DALColumn("in_use")]
        public bool InUse { get; set; }
    }

    /// <summary>
    /// ID and description pair for the offering types a building can have.
    /// </summary>
    [DataContract]
    public class BuildingOfferingType
    {
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }

        /// <summary>
        /// Returns the whole list from the school's provider, with no filtering here.
        /// </summary>
        public static List<BuildingOfferingType> BuildingOfferingTypeList(int schoolId, int loggedInUserId)
        {
            IDataReader dr = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId))
                .BuildingOfferingTypeList();

            return cCBO.FillList<BuildingOfferingType>(dr);
        }
    }
}
