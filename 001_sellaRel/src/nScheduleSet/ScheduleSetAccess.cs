/*
 * Represents one role's access to a schedule set, with the role and an optional publish date. It
 * reads and saves these rows through the schedule data provider chosen by school id.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data.SqlClient;
using clEnum;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nSchedule;


namespace sellaRel.nScheduleSet
{
    public class ScheduleSetAccess : BaseObj, IScheduleSetAccess
    {
        [DataMember]
        public Int32 ScheduleSetId { get; set; }

        [DALColumn("role_description")]
        [DataMember]
        public String RoleDescription { get; set; }

        [DataMember]
        [DALColumn("role_id")]
        public Int32 RoleId { get; set; }

        [DALColumn("publish_date")]
        [DataMember]
        public DateTime? PublishDate { get; set; }

        public static List<ScheduleSetAccess> ScheduleSetAccessList(Int32 schoolId, Int32 scheduleSetId)
        {
            var dp = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            var results = dp.ScheduleSetAccessList(scheduleSetId);
            // The provider's rows are turned into objects by cCBO.FillList. ScheduleSetId carries
            // no DALColumn tag, unlike the other fields.
            return cCBO.FillList<ScheduleSetAccess>(results);

        }

        protected override Int32 UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ScheduleSetAccess.UpdateObject", cEnum.ActionType.Update);

            var dp = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider((int)school_id);
            dp.ScheduleSetSaveAccess(this);
            // The whole object goes to ScheduleSetSaveAccess, and 0 is returned whatever the save
            // did, so callers get no key back.
            return 0;
        }
    }
}
