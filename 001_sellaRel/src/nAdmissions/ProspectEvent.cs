using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using sellaRel.nTools;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;


namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Class ProspectEvent
    /// Used for processing Prospect Event information
    /// </summary>

    [KnownType(typeof(EventType))]
    [DataContract]
    public class ProspectEvent : BaseObj, IProspectEvent
    {
        #region models

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("si_adm_prospect_event_id")]
        public int? EventId { get; set; }

        [DataMember]
        [DALColumn("event_date")]
        public DateTime EventDate { get; set; }

        [DataMember]
        [DALColumn("event_name")] 
        public string EventName { get; set; }

        [DataMember]
        public bool? Registered { get; set; }

        [DataMember]
        public bool? Attended { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")] 
        public int? ChecklistItemId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_status")] 
        public int? ChecklistItemStatus { get; set; }

        [DataMember]
        [DALColumn("checklist_status_description")] 
        public string ChecklistStatusDesc { get; set; }

        [DataMember]
        [DALColumn("checklist_status_date")] 
        public DateTime? ChecklistItemStatusDate { get; set; }

        [DataMember]
        [DALSubInfo(typeof(EventType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IEventType EventType { get; set; }
        #endregion

        /// <summary>
        /// Retrieve a list of all Events for a specific Entity
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <returns></returns>
        public static List<ProspectEvent> ProspectEventGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            return ProspectEventList(schoolId, loggedInUserId, prospectInstanceId);
        }

        /// <summary>
        /// Retrieve a specific Event for a specific Entity
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <param name="pk">the object id</param>
        /// <returns></returns>
        public static ProspectEvent ProspectEventGet(int schoolId, int loggedInUserId, int prospectInstanceId, int pk)
        {
            List<ProspectEvent> clEvents = ProspectEventList(schoolId, loggedInUserId, prospectInstanceId, pk);
            ProspectEvent anObjType = new ProspectEvent();

            if (clEvents != null && clEvents.Count > 0)
                anObjType = clEvents[0];

            return anObjType;
        }

        private static List<ProspectEvent> ProspectEventList(int schoolId, int loggedInUserId, int prospectInstanceId, int? pk = null)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectEvent/ClassProspectEventList");

            var tbl = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<ProspectEvent>(tbl.ProspectEventGet(prospectInstanceId, pk));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectEvent/CreateObject");
            base.last_modify_user_id = loggedInUserId;

            //  no need to put inside a transaction as insert just has one table
            EventId = DbProviderFactory.GetDbProvider((int)this.school_id).ProspectEventSave(this);

            return this.EventId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectEvent/UpdateObject");
            base.last_modify_user_id = loggedInUserId;

            //  no need to put inside a transaction as update just has one table
            DbProviderFactory.GetDbProvider((int)this.school_id).ProspectEventSave(this);

            return this.EventId.Value;
        }

        protected override int DeleteObject(int masterUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectEvent/DeleteObject");

            // note, can be deleted without any additional info
            DbProviderFactory.GetDbProvider((int)this.school_id).ProspectEventDelete(this, masterUserId);

            return 0;
        }
    }
}
