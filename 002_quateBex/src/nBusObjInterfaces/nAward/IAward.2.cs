using System;

namespace quateBex.nBusObjInterfaces.nAward
{
    public interface IAward : IBaseObj
    {
        int AwardUserDurationId { get; set; }
        int StudentUserId { get; set; }
        int AwardTypeId { get; set; }
        int DurationId { get; set; }
        int SectionId { get; set; }
        DateTime DateReceived { get; set; }
        string LongDescription { get; set; }
    }
}
