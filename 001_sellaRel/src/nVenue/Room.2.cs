/*
 * Models the rooms of a school building and the offering types a building can have, with load,
 * save and delete through the school's venue provider. Room maps each property to a column, and
 * its string setters trim input and store null for null or empty text. Create and update both go
 * through RoomSave and keep the id it returns. BuildingRoom adds delete and in-use flags, and
 * BuildingOfferingType lists offering types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nVenue;
using clEnum;


namespace sellaRel.nVenue
{
	[DataContract]
	public class Room : BaseObj, IRoom
	{
		#region "PROPERTIES"

		private int _buildingId;
		[DALColumn("building_id")]
		[DataMember]
		public int BuildingId
		{
			get { return (this._buildingId); }
			set { this.MakeDirty(); this._buildingId = value; }
		}




		private int? _roomId;
		[DataMember]
		[DALColumn("room_id")]
		public int? RoomId
		{
			get { return (this._roomId); }
			set { this.MakeDirty(); this._roomId = value; }
		}
 
		private string _number;
		[DALColumn("room_number")]
		[DataMember]
		public string Number
		{
			get { return (this._number); }
			// Whitespace-only input is not empty, so "  " is trimmed and stored as an empty string
			// rather than null, while " 101 " becomes "101".
			set { this.MakeDirty(); this._number = (!string.IsNullOrEmpty(value) ?  value.Trim() : null); }
		}
 
		private string _name;
		[DataMember]
		[DALColumn("room_name")]
		public string Name
		{
			get { return (this._name); }
			set { this.MakeDirty(); this._name = ( !string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}
 
		private string _code;
		[DataMember]
		[DALColumn("room_code")]
		public string Code
		{
			get { return (this._code); }
			set { this.MakeDirty(); this._code = (!string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}
 
		/// <summary>
		/// Held as text, so capacity gets the same trim rule as the other strings and is not
		/// checked as a number.
		/// </summary>
		private string _capacity;
		[DALColumn("room_capacity")]
		[DataMember]
		public string Capacity
		{
			get { return (this._capacity); }
			set { this.MakeDirty(); this._capacity = (!string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}
 
		private string _directions;
		[DataMember]
		[DALColumn("directions")]
		public string Directions
		{
			get { return (this._directions); }
			set { this.MakeDirty(); this._directions = (!string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}
 
		private string _longDescription;
		[DALColumn("long_description")]
		[DataMember]
		public string LongDescription
		{
			get { return (this._longDescription); }
			set { this.MakeDirty(); this._longDescription = (!string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}
 
		private int? _level;
		[DALColumn("level_num")]
		[DataMember]
		public int? Level
		{
			get { return (this._level); }
			set { this.MakeDirty(); this._level = value; }
		}

		private int? _offeringType;
		[DataMember]
		[DALColumn("offering_type")]
		public int? OfferingType
		{
			get { return (this._offeringType); }
			set { this.MakeDirty(); this._offeringType = value; }
		}

		private int? _offeringId;
		[DALColumn("offering_id")]
		[DataMember]
		public int? OfferingId
		{
			get { return (this._offeringId); }
			set { this.MakeDirty(); this._offeringId = value; }
		}

		private string _roomType;
		[DALColumn("room_type")]
		[DataMember]
		public string RoomType 
		{
			get { return (this._roomType); }
			set { this.MakeDirty(); this._roomType = ( !string.IsNullOrEmpty(value) ? value.Trim() : null); }
		}

		private int? _roomTypeId;
		[DALColumn("room_type_id")]
		[DataMember]
		public int? RoomTypeId 
		{
			get { return (this._roomTypeId); }
			set { this.MakeDirty(); this._roomTypeId = value; }
		}

		#endregion


		
		/// <summary>
		/// Returns null when the provider gives no reader or FillType yields no room.
		/// </summary>
		public static Room RoomGet(int schoolId, int roomId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "Room.RoomGet");

			Room room = null;

			System.Data.IDataReader dr = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId)).RoomGet(roomId);
			if (dr != null)
			{
				room = cCBO.FillType<Room>(dr);
				if (room != null)
				{
					// The requested roomId is written over whatever id the fill set, so a returned
					// room always carries the id that was asked for.
					room.RoomId = roomId;
				}
			}

			return room;
		}
		
		
		
		
		#region "Save/Delete Stuff"
		
		
		
		/// <summary>
		/// Sets RoomId to 0 before saving, so RoomSave receives this room with a zero id, then
		/// keeps the id RoomSave returns. The method itself always returns 0.
		/// </summary>
		protected override int CreateObject(int loggedInUserId)
		{
			this.RoomId = 0;

			// school_id must have a value here, because .Value throws InvalidOperationException on
			// null, and the same holds for update and delete.
			cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Room.CreateObject", cEnum.ActionType.Write);
			this.RoomId = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).RoomSave(loggedInUserId, this);


			return 0;
		}


		protected override int UpdateObject(int loggedInUserId)
		{
			cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Room.UpdateObject", cEnum.ActionType.Write);
			// Makes the same RoomSave call as create and again stores its return value as RoomId.
			this.RoomId = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).RoomSave(loggedInUserId, this);
			return 0;
		}


		protected override int DeleteObject(int loggedInUserId)
		{
			cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Room.DeleteObject", cEnum.ActionType.Write);
			((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).RoomDelete(loggedInUserId, this);
			return 0;
		}
		
		
		
		#endregion
	}




	[DataContract]
	public class BuildingRoom : Room
	{
		/// <summary>
		/// MarkForDelete has no DALColumn, so it is serialized with the room but not mapped to a
		/// column. InUse is mapped to in_use, but without DataMember it is left out of the data
		/// contract.
		/// </summary>
		private bool? _markForDelete;
		private bool _inuse;
		[DataMember]
		public bool? MarkForDelete
		{
			get { return (this._markForDelete); }
			set { this.MakeDirty(); this._markForDelete = value; }
		}
		[DALColumn("in_use")]
		public bool InUse
		{
			get { return (this._inuse); }
			set { this.MakeDirty(); this._inuse = value; }
		}
	}


    [DataContract]
    public class BuildingOfferingType : BaseObj
    {
        private int? _id;
        [DALColumn("id")]
        [DataMember]
        public int? Id
        {
            get { return (this._id); }
            set { this._id = value; }
        }

        private string _Description;
        [DataMember]
        [DALColumn("description")]
        public string Description
        {
            get { return (this._Description); }
            set { this._Description = value; }
        }

       /// <summary>
       /// Fills one BuildingOfferingType for each row the venue provider returns, reading the id
       /// and description columns.
       /// </summary>
       public static List<BuildingOfferingType> BuildingOfferingTypeList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BuildingOfferingType.BuildingOfferingTypeList");

            return cCBO.FillList<BuildingOfferingType>(((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId)).BuildingOfferingTypeList());
        }
 
   }
}
