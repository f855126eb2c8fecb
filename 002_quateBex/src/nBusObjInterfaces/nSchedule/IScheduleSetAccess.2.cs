using System;

namespace quateBex.nBusObjInterfaces.nSchedule {
    /// <summary>
    /// Represents schedule_set_access
    /// </summary>
    public interface IScheduleSetAccess:IBaseObj {
        /// <summary>
        /// int, not null
        /// </summary>
        int ScheduleSetId { get; set; }
        /// <summary>
        /// int, not null
        /// </summary>
        int RoleId { get; set; }
        /// <summary>
        /// datetime, nullable
        /// </summary>
        DateTime? PublishDate { get; set; }
    }
}
