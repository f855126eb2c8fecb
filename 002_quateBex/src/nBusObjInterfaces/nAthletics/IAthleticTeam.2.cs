/*
 * Extends ISection with a sport level id and an accolades string.
 */
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nBusObjInterfaces.nAthletics
{
    public interface IAthleticTeam : ISection
    {
        int SportLevelId { get; set; }
        string Accolades { get; set; }
    }
}
