/*
 * Building on IBaseObj with a nullable id, a name, an offering type, a list of cEnum building
 * types, and room data as XML text.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nVenue {
    public interface IBuilding : IBaseObj {
        int? BuildingId { get; set; }
        string BuildingName { get; set; }
        int OfferingType { get; set; }
        List<cEnum.BuildingType> BuildingTypes { get; set; }
        string RoomListXml { get; set;}
    }
}
