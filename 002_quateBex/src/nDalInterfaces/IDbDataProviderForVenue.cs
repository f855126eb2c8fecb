/*
 * Declares the building and room calls. It lists offering types and buildings, and reads, adds,
 * saves and deletes buildings and rooms, with each write returning an int.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Venue data calls
	/// </summary>
	public interface IDbDataProviderForVenue
	{
		#region Building
		
		IDataReader BuildingOfferingTypeList();
		IDataReader BuildingGet(int buildingId);
		IDataReader BuildingList();
		/// <summary>
		/// Add and save both take a dorm IOffering alongside the IBuilding, while delete takes only
		/// the building.
		/// </summary>
		int BuildingAdd(int loggedInUser, IBuilding building, IOffering dormOffering);
		int BuildingSave(int loggedInUser, IBuilding building, IOffering dormOffering);
		int BuildingDelete(int loggedInUser, IBuilding building);

		#endregion

		#region Room

		IDataReader RoomGet(int roomId);
		int RoomSave(int loggedInUser, IRoom room);
		int RoomDelete(int loggedInUser, IRoom room);

		#endregion

        int BuildingAdd(int loggedInUser, IBuilding building);

        /// <summary>
        /// Add and save are separate calls for buildings, but rooms have a single save.
        /// </summary>
        int BuildingSave(int loggedInUser, IBuilding building);
	}
}
