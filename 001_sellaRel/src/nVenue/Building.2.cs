/*
 * Holds a building with its building types and rooms. The list and single reads pull several
 * result sets from one provider reader and attach types and rooms to their building by BuildingId.
 * Before each add or save, GenerateLevelXml turns Rooms into RoomListXml, which the provider
 * receives along with the building. After a save, rooms flagged MarkForDelete are deleted one by
 * one through their own Delete. The scalar property setters call MakeDirty; the list properties
 * and RoomListXml do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using clEnum;
using quateBex;

namespace sellaRel.nVenue
{
    [KnownType(typeof(Room))]
    [DataContract]
    public class Building : BaseObj, quateBex.nBusObjInterfaces.nVenue.IBuilding
    {
        #region Properties

        /// <summary>
        /// The setter marks the object dirty even when the value does not change; CreateObject sets
        /// it to 0 and then to the id returned by the insert.
        /// </summary>
        private int? _buildingId;
        [DataMember]
        [DALColumn("building_id")]
        public int? BuildingId
        {
            get { return _buildingId; }
            set
            {
                this.MakeDirty();
                _buildingId = value;
            }
        }

        private string _buildingName;
        [DALColumn("name")]
        [DALColumn("building_name")]
        [DataMember]
        public string BuildingName
        {
            get { return _buildingName; }
            set
            {
                this.MakeDirty();
                // Trims the value; null or empty becomes null, while a whitespace-only value such
                // as "   " passes the check and is stored as an empty string.
                _buildingName = !string.IsNullOrEmpty(value) ? value.Trim() : null;
            }
        }

        private int _offeringType;
        [DALColumn("offering_type")]
        [DataMember]
        public int OfferingType
        {
            get { return _offeringType; }
            set
            {
                this.MakeDirty();
                _offeringType = value;
            }
        }

        //A building may be used for various room types (ex: Cafeteria, library, etc...)
        private List<cEnum.BuildingType> _buildingTypes;
        /// <summary>
        /// Stays null until a type is added, so a building with no type rows has null rather than
        /// an empty list.
        /// </summary>
        [DataMember]
        public List<cEnum.BuildingType> BuildingTypes
        {
            get { return _buildingTypes; }
            set { _buildingTypes = value; }
        }

        /// <summary>
        /// Also stays null when no rooms are read or given, and GenerateLevelXml and UpdateObject
        /// test for that.
        /// </summary>
        private List<BuildingRoom> _rooms;
        [DataMember]
        public List<BuildingRoom> Rooms
        {
            get { return _rooms; }
            set { _rooms = value; }
        }

        /// <summary>
        /// Overwritten by GenerateLevelXml on every create and update, so any value set by hand is
        /// replaced before the provider sees it.
        /// </summary>
        private string _roomListXml;
        public string RoomListXml
        {
            get { return _roomListXml; }
            set { _roomListXml = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Null Rooms produces an empty string. Otherwise the output is a &lt;setting&gt; element
        /// with one &lt;item&gt; per room, and each attribute is written only when its value is
        /// set. Example: a room with RoomId 12, Number "101" and Level 2 gives
        /// &lt;setting&gt;&lt;item room_id="12" room_number="101" level_num="2"
        /// /&gt;&lt;/setting&gt;. An empty list gives &lt;setting /&gt;.
        /// </summary>
        public void GenerateLevelXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
            if (Rooms != null)
            {
                XmlWriterSettings rws = new XmlWriterSettings();
                // With CheckCharacters on, a room value containing a character not allowed in XML
                // makes the writer throw ArgumentException instead of writing it.
                rws.CheckCharacters = true;
                rws.CloseOutput = true;
                rws.OmitXmlDeclaration = true;
                using (XmlWriter xw = XmlWriter.Create(sb, rws))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement("setting");
                    foreach (var item in Rooms)
                    {
                        xw.WriteStartElement("item");
                        if (item.RoomId.HasValue)
                            xw.WriteAttributeString("room_id", item.RoomId.ToString());
                        if (!string.IsNullOrEmpty(item.Number))
                            xw.WriteAttributeString("room_number", item.Number);
                        if (!string.IsNullOrEmpty(item.Name))
                            xw.WriteAttributeString("room_name", item.Name);
                        if (!string.IsNullOrEmpty(item.Code))
                            xw.WriteAttributeString("room_code", item.Code);
                        if (!string.IsNullOrEmpty(item.Capacity))
                            xw.WriteAttributeString("room_capacity", item.Capacity);
                        if (!string.IsNullOrEmpty(item.Directions))
                            xw.WriteAttributeString("directions", item.Directions);
                        if (item.Level.HasValue)
                            xw.WriteAttributeString("level_num", item.Level.ToString());
                        if (item.OfferingId.HasValue)
                            xw.WriteAttributeString("offering_id", item.OfferingId.ToString());
                        if (item.RoomTypeId.HasValue)
                            xw.WriteAttributeString("room_type_id", item.RoomTypeId.ToString());
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                }
            }
            // Runs even when Rooms is null, so RoomListXml is then reset to an empty string.
            this.RoomListXml = sb.ToString();
        }

        #endregion

        #region Collection get

        /// <summary>
        /// The reader's result sets are consumed in order: buildings, then type rows, then room
        /// rows. Each NextResult must stay in step with the provider's output. Every type row is
        /// attached without looking at Enabled, unlike BuildingGet. Type or room rows whose
        /// BuildingId matches no building are dropped.
        /// </summary>
        public static List<Building> BuildingList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Building.BuildingList", clEnum.cEnum.ActionType.READ);

            List<Building> ret = null;
            using (var dr = DbProviderFactory.GetDbProvider(schoolId).BuildingList())
            {
                ret = cCBO.FillList<Building>(dr, false);

                // Fill the Types
                dr.NextResult();
                var types = cCBO.FillList<BuildingTypeResult>(dr, false);

                Building bld;
                foreach (var buildingType in types)
                {
                    // Matching is a linear search for each row. BuildingId is nullable, so a
                    // building read with a null id never receives types or rooms.
                    bld = ret.FirstOrDefault(b => b.BuildingId == buildingType.BuildingId);
                    if (bld != null)
                    { 
                        if (bld.BuildingTypes == null)
                            bld.BuildingTypes = new List<cEnum.BuildingType>();
                        bld.BuildingTypes.Add((cEnum.BuildingType)buildingType.BuildingType);
                    }
                }

                // Fill the Rooms
                dr.NextResult();
                var rooms = cCBO.FillList<BuildingRoom>(dr, false);
                foreach (var room in rooms)
                {
                    bld = ret.FirstOrDefault(b => b.BuildingId == room.BuildingId);
                    if (bld != null)
                    { 
                    if (bld.Rooms == null)
                        bld.Rooms = new List<BuildingRoom>();
                        bld.Rooms.Add(room);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the first result set is empty; the later result sets are then never
        /// read. Only the first building row is used. Types are kept only when Enabled is true, so
        /// rows with false or null are skipped.
        /// </summary>
        public static Building BuildingGet(int schoolId, int buildingId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Building.BuildingGet", clEnum.cEnum.ActionType.READ);

            Building ret = null;
            using (var dr = DbProviderFactory.GetDbProvider(schoolId).BuildingGet(buildingId))
            {
                var list = cCBO.FillList<Building>(dr, false);
                if (list != null && list.Count > 0)
                { 
                    ret = list.First();
                    // Fill the Types
                    dr.NextResult();
                    var types = cCBO.FillList<BuildingTypeResult>(dr, false);
                    foreach (var typeRes in types)
                    {
                        if (typeRes.Enabled.HasValue && typeRes.Enabled.Value) // Only add if this buildingType is enabled for this building.
                        {
                            if (ret.BuildingTypes == null)
                                ret.BuildingTypes = new List<cEnum.BuildingType>();
                            ret.BuildingTypes.Add((cEnum.BuildingType)typeRes.BuildingType);
                        }
                    }

                    //Skip 3
                    dr.NextResult(); dr.NextResult(); dr.NextResult();

                    // Rooms come from the fifth result set, reached by skipping three result sets
                    // after the types. If the provider changes its result order, this reads the
                    // wrong rows.
                    List<BuildingRoom> roomlist = cCBO.FillList<BuildingRoom>(dr, false);
                    foreach (var rm in roomlist)
                    {
                        if (ret.Rooms == null)
                            ret.Rooms = new List<BuildingRoom>();
                        // Every room gets the requested buildingId, whatever its row held, so the
                        // rooms match the building they are attached to.
                        rm.BuildingId = buildingId;
                        ret.Rooms.Add(rm);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Row holder for the type result set; BuildingList ignores Enabled, and BuildingGet uses
        /// it to filter.
        /// </summary>
        private class BuildingTypeResult
        {
            private int _buildingId;
            [DataMember]
            [DALColumn("building_id")]
            public int BuildingId
            {
                get { return _buildingId; }
                set { _buildingId = value; }
            }

            private int _buildingType;
            [DataMember]
            [DALColumn("building_type")]
            public int BuildingType
            {
                get { return _buildingType; }
                set { _buildingType = value; }
            }

            private Boolean? _enabled;
            [DataMember]
            [DALColumn("enabled")]
            public Boolean? Enabled
            {
                get { return _enabled; }
                set { _enabled = value; }
            }
        }
        #endregion

        #region Object journaling methods

        /// <summary>
        /// The method builds RoomListXml, inserts the building and stores the returned id in
        /// BuildingId. When rooms are present it then calls UpdateObject, which saves the building
        /// again with that id and deletes rooms marked for deletion. It returns 0, not the new id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            BuildingId = 0;
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Building.CreateObject", clEnum.cEnum.ActionType.SAVE);

            // Instert the building level.
            GenerateLevelXml();
            this.BuildingId = DbProviderFactory.GetDbProvider(school_id.Value).BuildingAdd(loggedInUserId, this);

            //Update the rooms if included and not nulll after the building has been inserted.
            if (this.Rooms != null && this.Rooms.Count > 0)
                this.UpdateObject(loggedInUserId);

            return 0;
        }

        /// <summary>
        /// The building and its room XML are saved first. Only then are rooms flagged MarkForDelete
        /// deleted one at a time. Rooms whose flag is false or null reach the database only through
        /// RoomListXml.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Building.UpdateObject", clEnum.cEnum.ActionType.SAVE);

            // Update the building level.
            GenerateLevelXml();
            DbProviderFactory.GetDbProvider(school_id.Value).BuildingSave(loggedInUserId, this);

            if (this.Rooms != null)
            {
                foreach (var item in this.Rooms)
                {
                    //Only delete rooms that were unlinked from the building
                    if (item.MarkForDelete.HasValue && item.MarkForDelete.Value)
                    {
                        // Copies the building's school_id onto the room before calling its own
                        // Delete.
                        item.school_id = school_id.Value;
                        item.Delete(loggedInUserId);
                        continue;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Issues a single BuildingDelete call with no room-level deletes here, and returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Building.DeleteObject", clEnum.cEnum.ActionType.SAVE);

            //rooms should only be deleted if a building is also deleted.
            DbProviderFactory.GetDbProvider(school_id.Value).BuildingDelete(loggedInUserId, this);

            return 0;
        }

        #endregion
    }
}
