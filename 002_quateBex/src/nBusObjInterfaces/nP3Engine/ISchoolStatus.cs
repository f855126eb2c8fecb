/*
 * Holds one front-end status value from cEnum on top of IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nP3Engine
{
    using clEnum;

    public interface ISchoolStatus : IBaseObj
    {
        cEnum.PodiumFrontEndStatuses PodiumFrontEndStatus { get; set; }
    }
}
