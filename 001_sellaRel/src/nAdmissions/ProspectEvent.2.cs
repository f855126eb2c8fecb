/*
 * Holds one event record for a prospect instance, with its checklist item status and event type,
 * and reads, creates, updates and deletes it through the database provider picked by school id.
 * Both public ProspectEventGet overloads go through the private ProspectEventList, one for the
 * whole instance and one for a single key. Create and update log the action and stamp
 * last_modify_user_id before calling the provider. Delete only logs first.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets the data contract serializer handle the EventType class behind the IEventType
    /// property.
    /// </summary>
    [KnownType(typeof(EventType))]
    public class ProspectEvent : BaseObj, IProspectEvent
    {
        private int _prospectInstanceId;
        private int? _eventId;
        /// <summary>
        /// EventDate is a non-nullable DateTime, so an event built with new ProspectEvent() holds
        /// DateTime.MinValue until set.
        /// </summary>
        private DateTime _eventDate;
        private string _eventName;
        private bool? _registered;
        private bool? _attended;
        private string _comment;
        private int? _checklistItemId;
        private int? _checklistItemStatus;
        private string _checklistStatusDesc;
        private DateTime? _checklistItemStatusDate;
        private IEventType _eventType;

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId
        {
            get { return _prospectInstanceId; }
            set { _prospectInstanceId = value; }
        }

        [DataMember]
        [DALColumn("si_adm_prospect_event_id")]
        public int? EventId
        {
            get { return _eventId; }
            set { _eventId = value; }
        }

        [DataMember]
        [DALColumn("event_date")]
        public DateTime EventDate
        {
            get { return _eventDate; }
            set { _eventDate = value; }
        }

        [DataMember]
        [DALColumn("event_name")]
        public string EventName
        {
            get { return _eventName; }
            set { _eventName = value; }
        }

        /// <summary>
        /// Registered, Attended and Comment have DataMember but no DALColumn attribute, unlike
        /// every other scalar property here.
        /// </summary>
        [DataMember]
        public bool? Registered
        {
            get { return _registered; }
            set { _registered = value; }
        }

        [DataMember]
        public bool? Attended
        {
            get { return _attended; }
            set { _attended = value; }
        }

        [DataMember]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        [DataMember]
        [DALColumn("checklist_item_id")]
        public int? ChecklistItemId
        {
            get { return _checklistItemId; }
            set { _checklistItemId = value; }
        }

        [DataMember]
        [DALColumn("checklist_item_status")]
        public int? ChecklistItemStatus
        {
            get { return _checklistItemStatus; }
            set { _checklistItemStatus = value; }
        }

        [DataMember]
        [DALColumn("checklist_status_description")]
        public string ChecklistStatusDesc
        {
            get { return _checklistStatusDesc; }
            set { _checklistStatusDesc = value; }
        }

        [DataMember]
        [DALColumn("checklist_status_date")]
        public DateTime? ChecklistItemStatusDate
        {
            get { return _checklistItemStatusDate; }
            set { _checklistItemStatusDate = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(EventType))]
        public IEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Calls ProspectEventList with a null key, leaving the provider to filter by prospect
        /// instance only.
        /// </summary>
        public static List<ProspectEvent> ProspectEventGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            return ProspectEventList(schoolId, loggedInUserId, prospectInstanceId, null);
        }

        /// <summary>
        /// Never returns null: when the list is null or empty, a new ProspectEvent with default
        /// values comes back, so callers must check EventId, which is null there, rather than the
        /// reference. With more than one row, only the first is kept.
        /// </summary>
        public static ProspectEvent ProspectEventGet(int schoolId, int loggedInUserId, int prospectInstanceId, int pk)
        {
            List<ProspectEvent> list = ProspectEventList(schoolId, loggedInUserId, prospectInstanceId, pk);
            ProspectEvent prospectEvent = new ProspectEvent();
            if (list != null && list.Count > 0) prospectEvent = list[0];
            return prospectEvent;
        }

        /// <summary>
        /// Maps provider rows into ProspectEvent objects with cCBO.FillList. Whether pk is null or
        /// set is the only difference between the two public overloads.
        /// </summary>
        private static List<ProspectEvent> ProspectEventList(int schoolId, int loggedInUserId, int prospectInstanceId, int? pk)
        {
            return cCBO.FillList<ProspectEvent>(DbProviderFactory.GetDbProvider(schoolId).ProspectEventGet(prospectInstanceId, pk));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            int? returnValue = null;

            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectEvent.CreateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;

            // The provider's return value is the new key. EventId.Value throws
            // InvalidOperationException if it comes back null.
            EventId = DbProviderFactory.GetDbProvider((int)school_id).ProspectEventSave(this);

            returnValue = EventId.Value;

            return returnValue.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            int? returnValue = null;

            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectEvent.UpdateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;

            // The save's return value is ignored, and EventId, set when the event was loaded or
            // created, is returned instead.
            DbProviderFactory.GetDbProvider((int)school_id).ProspectEventSave(this);

            returnValue = EventId.Value;

            return returnValue.Value;
        }

        /// <summary>
        /// Logs and then deletes through the provider, passing the whole object and masterUserId.
        /// The result is always 0, whatever the provider did.
        /// </summary>
        protected override int DeleteObject(int masterUserId)
        {
            cLogger.LogBLAction((int)school_id, masterUserId, "ProspectEvent.DeleteObject", clEnum.cEnum.ActionType.Save);
            DbProviderFactory.GetDbProvider((int)school_id).ProspectEventDelete(this, masterUserId);

            return 0;
        }
    }
}
