/*
 * Contract for a building: a nullable id, a name, an offering type, a list of building types and a
 * read-only XML string of rooms.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nVenue
{
    public interface IBuilding : IBaseObj
    {
        int? BuildingId { get; set; }
        string BuildingName { get; set; }
        cEnum.OfferingTypeEnum OfferingType { get; set; }
        List<cEnum.BuildingType> BuildingTypes { get; set; }
        string RoomListXml { get; }
    }
}
