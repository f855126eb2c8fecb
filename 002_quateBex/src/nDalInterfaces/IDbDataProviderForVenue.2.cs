/*
 * Reads and writes buildings and the rooms in them, and lists building offering types. Writes take
 * the acting user and the whole IBuilding or IRoom, and return an int.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nVenue;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForVenue
    {
        // Building offering type
        IDataReader BuildingOfferingTypeList();

        // Building
        IDataReader BuildingGet(int buildingId);
        IDataReader BuildingList();
        int BuildingAdd(int loggedInUser, IBuilding building);
        /// <summary>
        /// Add and save are separate calls for buildings, but rooms have a single save.
        /// </summary>
        int BuildingSave(int loggedInUser, IBuilding building);
        /// <summary>
        /// Delete takes the full object, not an id.
        /// </summary>
        int BuildingDelete(int loggedInUser, IBuilding building);
        
        // Room
        IDataReader RoomGet(int roomId);
        int RoomSave(int loggedInUser, IRoom room);
        int RoomDelete(int loggedInUser, IRoom room);

    }
}
