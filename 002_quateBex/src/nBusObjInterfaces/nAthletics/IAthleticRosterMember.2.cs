using System;

namespace quateBex.nBusObjInterfaces.nAthletics
{
    public interface IAthleticRosterMember
    {
        int TeamId { get; set; }
        int Id { get; set; }
        string Position { get; set; }
        string Accolades { get; set; }
        int JerseyNumber { get; set; }
        string LockerNumber { get; set; }
        string LockerCombination { get; set; }
        string Height { get; set; }
        bool PublishHeight { get; set; }
        string Weight { get; set; }
        bool PublishWeight { get; set; }
        bool ReturningLetterInd { get; set; }
        bool PublishName { get; set; }
        bool TeamCaptainInd { get; set; }
        string PhotosXml { get; set; }
        string MemberXml { get; set; }

        int DurationId { get; set; }

        DateTime DropChangeDate { get; set; }
        bool ChangeSections { get; set; }
        bool SchedulingError { get; set; }
    }
}
