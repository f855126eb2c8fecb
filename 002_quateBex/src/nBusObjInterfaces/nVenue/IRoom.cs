/*
 * Contract for one room, tied to a building by a required BuildingId, while RoomId, offering type,
 * offering id, level and room type id stay nullable. Capacity is kept as text rather than a
 * number.
 */
using clEnum;

namespace quateBex.nBusObjInterfaces.nVenue
{
    public interface IRoom : IBaseObj
    {
        int? RoomId { get; set; }
        int BuildingId { get; set; }
        string Number { get; set; }
        string Name { get; set; }
        string Capacity { get; set; }
        string Directions { get; set; }
        string LongDescription { get; set; }
        cEnum.OfferingTypeEnum? OfferingType { get; set; }
        int? OfferingId { get; set; }
        int? Level { get; set; }
        string RoomType { get; set; }
        int? RoomTypeId { get; set; }
        string Code { get; set; }
    }
}
