/*
 * Exposes a school's front-end status as a PodiumFrontEndStatuses enum value.
 */
namespace quateBex.nBusObjInterfaces.nP3Engine
{
    public interface ISchoolStatus : IBaseObj
    {
        clEnum.cEnum.PodiumFrontEndStatuses PodiumFrontEndStatus { get; set; }
    }
}
