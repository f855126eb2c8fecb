/*
 * Bundles a team with a nullable publish flag and its schedule, transportation, official and
 * win-loss data, each passed as an XML string.
 */
namespace quateBex.nBusObjInterfaces.nAthletics
{
    public interface IAthleticSchedule : IBaseObj
    {
        IAthleticTeam AthleticTeam { get; set; }
        bool? PublishSchedule { get; set; }
        int ScheduleId { get; set; }
        string ScheduleXml { get; set; }
        string TransportationXml { get; set; }
        string OfficialXml { get; set; }
        string WinLossXml { get; set; }
    }
}
