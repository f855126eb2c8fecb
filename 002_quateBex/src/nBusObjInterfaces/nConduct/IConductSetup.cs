/*
 * Holds a level number, a points flag and the last modifying user id.
 */

namespace quateBex.nBusObjInterfaces.nConduct
{
    public interface IConductSetup : IBaseObj
    {
        int LevelNum { get; set; }
        bool UsePointsInd { get; set; }
        int LastModifiedUserId { get; set; }
    }
}
