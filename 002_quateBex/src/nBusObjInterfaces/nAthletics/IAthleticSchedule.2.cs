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
