/*
 * Loads, lists and saves campus buildings through the venue data provider chosen by school id. The
 * two loaders read one multi-result data reader in a fixed order: first buildings, then building
 * usage rows, then rooms. Each row is attached to its building by id, and the single-building load
 * also reads a dorm offering. Saving goes through the BaseObj create, update and delete overrides,
 * which pass the building and its dorm offering to the provider and then delete any rooms marked
 * for removal. RoomListXml turns the room list into XML attributes for the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using System.Runtime.Serialization;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Data.SqlTypes;
using sellaRel.nTools;
using sellaRel.nGroups;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nGroups;


namespace sellaRel.nVenue
{
    /// <summary>
    /// Represents a building.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Room))]
    public class Building : BaseObj, IBuilding
    {
        /// <summary>
        /// Backing field for BuildingName, so every assignment passes through
        /// StringUtility.ScrubText and the stored name is always the scrubbed form.
        /// </summary>
        private string _buildingName;

        /// <summary>
        /// The id of the building.
        /// </summary>
        [DataMember]
        [DALColumn("building_id")]
        public int? BuildingId { get; set; }

        /// <summary>
        /// The name of the building.
        /// </summary>
        [DataMember]
        [DALColumn("name")]
        [DALColumn("building_name")]
        public string BuildingName
        {
            get { return _buildingName; }
            set { _buildingName = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// The type of the building.
        /// </summary>
        /// 
        [DataMember]
        [DALColumn("offering_type")]
        public cEnum.OfferingTypeEnum OfferingType { get; set; }


        /// <summary>
        /// The building usage types to which this building is assigned.
        /// </summary>
        [DataMember]
        public List<cEnum.BuildingType> BuildingTypes { get; set; }

        /// <summary>
        /// The rooms in this building.
        /// </summary>
        [DataMember]
        public List<BuildingRoom> Rooms { get; set; }

        /// <summary>
        /// Creates a list of BuildingRoom as XML recognized by the database.
        /// </summary>
        public string RoomListXml
        {
            // Each room becomes one item in the ToXml output, with setting passed as the tag. An
            // attribute is written only when its value is present, so null ids and null or empty
            // strings are left out rather than written empty. A room with only Number 101 and
            // Capacity 20 set yields just room_number and room_capacity.
            get
            {
                if (Rooms != null)
                {
                    return Rooms.ToXml("setting", (writer, item) =>
                    {
                        if (item.RoomId != null)
                            writer.WriteAttributeString("room_id", item.RoomId.ToString());
                        if (!String.IsNullOrEmpty(item.Number))
                            writer.WriteAttributeString("room_number", item.Number);
                        if (!String.IsNullOrEmpty(item.Name))
                            writer.WriteAttributeString("room_name", item.Name);
                        if (!String.IsNullOrEmpty(item.Code))
                            writer.WriteAttributeString("room_code", item.Code);
                        if (!String.IsNullOrEmpty(item.Capacity))
                            writer.WriteAttributeString("room_capacity", item.Capacity);
                        if (!String.IsNullOrEmpty(item.Directions))
                            writer.WriteAttributeString("directions", item.Directions);
                        if (item.Level != null)
                            writer.WriteAttributeString("level_num", item.Level.ToString());
                        if (item.OfferingId != null)
                            writer.WriteAttributeString("offering_id", item.OfferingId.ToString());
                        if (item.RoomTypeId != null)
                            writer.WriteAttributeString("room_type_id", item.RoomTypeId.ToString());
                    });
                }

                // A null room list gives an empty string, while an empty list still goes through
                // ToXml.
                return "";
            }
        }

        /// <summary>
        /// Offering to be added or updated for dorms only.
        /// </summary>
        [DataMember]
        public Offering DormOffering { get; set; }

        #region Static Methods

        /// <summary>
        /// Gets a list of all active buildings in a school.
        /// </summary>
        /// <param name="schoolId">Database identifier of the school context.</param>
        /// <param name="loggedInUserId">Database identifier of the logged in user.</param>
        /// <returns></returns>
        public static List<Building> BuildingList(int schoolId, int loggedInUserId)
        {
            // Result sets must be read in provider order: buildings, then building usage rows,
            // then rooms. Each NextResult moves past the set just filled.
            List<Building> buildings = null;
            using (var reader = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId)).BuildingList())
            {
                buildings = cCBO.FillList<Building>(reader, false);

                reader.NextResult();

                var buildingTypeResults = cCBO.FillList<BuildingTypeResult>(reader, false);
                // Every usage row is kept without checking Enabled, and rows whose building id
                // matches no building are dropped. BuildingTypes stays null, not empty, for a
                // building with no rows. The lookup scans the whole list for each row, so the cost
                // grows with buildings times rows.
                foreach (var buildingType in buildingTypeResults)
                { 
                    var building = buildings.FirstOrDefault(b => b.BuildingId == buildingType.BuildingId);
                    if (building != null)
                    {
                        if (building.BuildingTypes == null)
                            building.BuildingTypes = new List<cEnum.BuildingType>();

                        building.BuildingTypes.Add((cEnum.BuildingType)buildingType.BuildingType);
                    }
                }

                reader.NextResult();
                var rooms = cCBO.FillList<BuildingRoom>(reader);
                // Rooms are attached the same way, by their own BuildingId, and a building with no
                // rooms keeps Rooms null.
                foreach (var room in rooms)
                {
                    var building = buildings.FirstOrDefault(b => b.BuildingId == room.BuildingId);
                    if (building != null)
                    {
                        if (building.Rooms == null)
                            building.Rooms = new List<BuildingRoom>();

                        building.Rooms.Add(room);
                    }
                }
            }

            return buildings;
        }

        /// <summary>
        /// Retrieves the building with all of its associated list data.
        /// </summary>
        /// <param name="schoolId">Database identifier of the school context.</param>
        /// <param name="buildingId">Database identifier of the building.</param>
        /// <returns></returns>
        public static Building BuildingGet(int schoolId, int buildingId, int loggedInUserId)
        {
            // Returns null when the first result set is empty, and in that case none of the later
            // sets are read.
            Building building = null;
            using (var reader = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(schoolId)).BuildingGet(buildingId))
            {
                var result = cCBO.FillList<Building>(reader, false);
                if (result.Count > 0)
                {
                    building = result.First();

                    reader.NextResult();

                    var buildingTypes = cCBO.FillList<BuildingTypeResult>(reader, false);
                    foreach (var buildingType in buildingTypes)
                    {
                        // Unlike BuildingList, only usage rows with Enabled true are kept; rows
                        // with false or null are skipped.
                        if (buildingType.Enabled == true)
                        {
                            if (building.BuildingTypes == null)
                                building.BuildingTypes = new List<cEnum.BuildingType>();

                            building.BuildingTypes.Add((cEnum.BuildingType)buildingType.BuildingType);
                        }
                    }

                    // These three calls move from the usage set past the third and fourth result
                    // sets, which are not used here, to the room set in fifth place.
                    reader.NextResult();
                    reader.NextResult();
                    reader.NextResult();

                    var rooms = cCBO.FillList<BuildingRoom>(reader, false);
                    foreach (var room in rooms)
                    {
                        if (building.Rooms == null)
                            building.Rooms = new List<BuildingRoom>();

                        // Each room is stamped with the requested building id, so its link to the
                        // building does not depend on what the row held.
                        room.BuildingId = buildingId;
                        building.Rooms.Add(room);
                    }

                    // A sixth result set, if present, holds the dorm offering, and it is read only
                    // when the building has the Dorm usage type.
                    if (reader.NextResult())
                    {
                        if (building.BuildingTypes != null && building.BuildingTypes.Any(buildingType => buildingType == cEnum.BuildingType.Dorm))
                            building.DormOffering = cCBO.FillType<Offering>(reader);
                    }
                }
            }

            return building;
        }

        #endregion

        #region save methods

        protected override int CreateObject(int loggedInUserId)
        {
            // BuildingId is reset before the add and then takes the new id the provider returns,
            // which is also what this method returns.
            BuildingId = 0;
            BuildingId = ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).BuildingAdd(loggedInUserId, this, DormOffering);
            
            // A new building with rooms is saved a second time through UpdateObject, which also
            // removes any rooms already marked for delete. Without rooms, the add alone is used.
            if (Rooms != null && Rooms.Count > 0)
                UpdateObject(loggedInUserId);

            return BuildingId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).BuildingSave(loggedInUserId, this, DormOffering);

            // After the building save, only rooms whose MarkForDelete is true are deleted here,
            // each first given the building's school id. Other rooms are not touched by this loop.
            if (Rooms != null)
            {
                foreach (var room in Rooms)
                {
                    if (room.MarkForDelete != null && room.MarkForDelete.Value == true)
                    {
                        room.school_id = school_id.Value;
                        room.Delete(loggedInUserId);
                    }
                }
            }

            // Update and delete always return 0, unlike create, which returns the building id.
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForVenue)DbProviderFactory.GetDbProvider(this.school_id.Value)).BuildingDelete(loggedInUserId, this);
            return 0;
        }

        #endregion

        #region classes

        /// <summary>
        /// Row shape for the building usage result set: one row per building and usage type, with
        /// Enabled read only by BuildingGet.
        /// </summary>
        [DataContract]
        private class BuildingTypeResult
        {
            [DALColumn("building_id")]
            [DataMember]
            public int BuildingId { get; set; }

            [DALColumn("building_type")]
            [DataMember]
            public int BuildingType { get; set; }

            [DALColumn("enabled")]
            [DataMember]
            public bool? Enabled { get; set; }
        }

        #endregion
    }
}
