/*
 * Reads the schedule viewer types available to the logged-in user from the school's schedule
 * provider and maps each row onto ScheduleView by DALColumn name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data;

namespace sellaRel.nAcademics
{
    [DataContract(Namespace = "")]
    public class ScheduleView : BaseObj
    {

        /// <summary>
        /// Read from the viewer_type column as a plain integer, with no enum mapping in this class.
        /// </summary>
        [DataMember]
        [DALColumn("viewer_type")]
        public int ViewerType { get; set; }
        [DataMember]
        [DALColumn("view_id")]
        public int ViewId { get; set; }
        [DALColumn("schedule_owner")]
        [DataMember]
        public string ScheduleOwner { get; set; }
        [DataMember]
        [DALColumn("show_schedule_name")]
        public string ShowScheduleName { get; set; }

        /// <summary>
        /// showid is passed unchanged to the provider's ScheduleViewerType query, and the result
        /// keeps reader order.
        /// </summary>
        public static List<ScheduleView> ScheduleViewType(int schoolId, int loggedInUserId, int showid)
        {
            IDataReader rdr = ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId))
                .ScheduleViewerType(loggedInUserId, showid);
            cList<ScheduleView> fullList = cCBO.FillList<ScheduleView>(rdr);
            return fullList;
        }

    }
}
