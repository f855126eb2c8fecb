using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// This class is used when there is a need to view a history of prospect status changes.
    /// </summary>
    [DataContract]
    public class ProspectStatusHistory : BaseObj, IProspectStatusHistory
    {
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId { get; set; }

        [DALColumn("checklist_id")]
        [DataMember]
        public int ChecklistId { get; set; }

        [DALColumn("status_type_id")]
        [DataMember]
        public int? StatusTypeId { get; set; }

        [DALColumn("status_date")]
        [DataMember]
        public DateTime? StatusDate { get; set; }

        [DALColumn("type")]
        [DataMember]
        public int Type { get; set; }

        [DALColumn("status")]
        [DataMember]
        public string StatusDesc { get; set; }

        /// <summary>
        /// Gets a list of prospect status changed for the specified prospect or for all of the prospects the logged in user has access to.
        /// </summary>
        /// <param name="schoolId">School ID number</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="UserId">User ID number of the logged in user.</param>
        /// <param name="ProspectInstanceId">Optional. Prospect instance id.  If null then all of the users this user can see will be returned.</param>
        /// <returns>List of prospect status changes</returns>
        public static List<ProspectStatusHistory> ProspectStatusHistoryGet(int schoolId, int loggedInUserId, int UserId, int? ProspectInstanceId)
        {
            List<ProspectStatusHistory> our_list = cCBO.FillList<ProspectStatusHistory>(DbProviderFactory.GetDbProvider(schoolId).ProspectStatusHistoryGet(UserId, ProspectInstanceId));

            return our_list;
        }

    }
}
