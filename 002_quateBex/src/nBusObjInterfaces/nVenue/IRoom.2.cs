/*
 * Declares a room on IBaseObj that is tied to a building through BuildingId and described by
 * number, name, directions, long description and code.
 */
namespace quateBex.nBusObjInterfaces.nVenue {
    public interface IRoom : IBaseObj {
        int? RoomId { get; set; }
        int BuildingId { get; set; }
        string Number { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Capacity is a string, so this type does not enforce a numeric value, and callers must
        /// parse it before doing arithmetic.
        /// </summary>
        string Capacity { get; set; }
        string Directions { get; set; }
        string LongDescription { get; set; }
        int? OfferingType { get; set; }
        int? OfferingId { get; set; }
        int? Level { get; set; }
        string RoomType { get; set; }
        int? RoomTypeId { get; set; }
        string Code { get; set; }
        
    }
}
