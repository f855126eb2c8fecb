/*
 * Links a schedule set to a role, with a publish date that may be null.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSchedule
{
    public interface IScheduleSetAccess : IBaseObj
    {
        int ScheduleSetId { get; set; }
        int RoleId { get; set; }
        DateTime? PublishDate { get; set; }
    }
}
