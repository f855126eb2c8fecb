/*
 * Builds a prospect's checklist from one provider call that returns steps, items and uploads as
 * three tables in that order. ProspectCheckListGet attaches each upload to its item by item id,
 * then gives every step the items that carry its step id, and copies the checklist id, name and
 * prospect user id from the first step row. ProspectChecklistItem is one flat item row. Its
 * UpdateObject sets the requested, completed and waived dates to match the StepInd text, adds each
 * cleared column to FieldsToNull, and then passes the item to the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using sellaRel.nUserManagement;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The KnownType entries name the concrete classes behind the interface-typed members, so a
    /// DataContractSerializer can rebuild them.
    /// </summary>
    [KnownType(typeof(CheckList))]
    [KnownType(typeof(User))]
    [KnownType(typeof(ProspectChecklistStep))]
    public class ProspectCheckList : BaseObj, IProspectCheckList
    {
        private ICheckList _checkList;
        private int _prospectUserId;
        private IUser _admOfficerUser;
        private List<ProspectChecklistStep> _prospectChecklistStep;

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the concrete type name with the object, so
        /// the interface-typed value can be read back as a CheckList.
        /// </summary>
        [DALSubInfo(typeof(CheckList))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        public ICheckList CheckList
        {
            get
            {
                return _checkList;
            }
            set
            {
                _checkList = value;
            }
        }

        [DALColumn("prospect_user_id")]
        [DataMember]
        public int ProspectUserId
        {
            get
            {
                return _prospectUserId;
            }
            set
            {
                _prospectUserId = value;
            }
        }

        /// <summary>
        /// ProspectCheckListGet never sets this property, so on objects built there it stays unset.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [IncludeProperty("firstname,lastname")]
        [DALSubInfo(typeof(User))]
        public IUser AdmOfficerUser
        {
            get
            {
                return _admOfficerUser;
            }
            set
            {
                _admOfficerUser = value;
            }
        }

        /// <summary>
        /// Filled from the first result table; ProspectCheckListGet replaces each step's
        /// ProspectChecklistItem list while grouping the items.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(ProspectChecklistStep))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<ProspectChecklistStep> ProspectChecklistStep
        {
            get
            {
                return _prospectChecklistStep;
            }
            set
            {
                _prospectChecklistStep = value;
            }
        }


        /// <summary>
        /// Returns a new object on each call; prospectInstanceId and publishInd go straight to the
        /// provider, which must return at least three tables.
        /// </summary>
        public static ProspectCheckList ProspectCheckListGet(int schoolId,int loggedInUserId,int prospectInstanceId,int? publishInd)
        {
            ProspectCheckList c = new ProspectCheckList();

            // The tables are read by position (0 steps, 1 items, 2 uploads), so if the provider
            // changed their order, rows would be filled into the wrong types.
            var ds = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistGet(prospectInstanceId, publishInd);
            c.ProspectChecklistStep = cCBO.FillList<ProspectChecklistStep>(ds.Tables[0].CreateDataReader());
            var items = cCBO.FillList<ProspectChecklistItem>(ds.Tables[1].CreateDataReader());
            var uploads = cCBO.FillList<ProspectChecklistUpload>(ds.Tables[2].CreateDataReader());
          
            // CheckList is always created, so callers get a non-null CheckList even when there are
            // no steps; its id and name then stay at their defaults.
            c.CheckList = new CheckList();
            if (c.ProspectChecklistStep != null && c.ProspectChecklistStep.Count > 0)
            {
                // Only the first step row is read for these header values, and later rows are not
                // compared with it.
                c.CheckList.CheckListId = c.ProspectChecklistStep[0].ChecklistId;
                c.CheckList.Name = c.ProspectChecklistStep[0].ChecklistName;
                c.ProspectUserId = c.ProspectChecklistStep[0].ProspectUserId;
            }

            // Uploads are linked only when at least one exists; every item's ChecklistItemId must
            // then have a value, because .Value on a null id throws.
            if (uploads != null && uploads.Count > 0)
            {
                foreach (var item in items)
                {
                    // Find returns the first match, so if two uploads both carry ChecklistItemId
                    // 12, only the first is attached to item 12; items without a match are left as
                    // FillList built them.
                    var up = uploads.Find(u => u.ChecklistItemId == item.ChecklistItemId.Value);
                    if (up != null)
                        item.ProspectChecklistUpload = up;
                }
            }

            // Each step gets a fresh list of the items whose CheckListStepId equals its
            // ChecklistStepId. Items with step ids 3, 3 and 5 give step 3 two items and step 5
            // one; an item whose step id matches no step is dropped from the result.
            foreach (var step in c.ProspectChecklistStep)
            {
                 step.ProspectChecklistItem = new List<ProspectChecklistItem>();
                 step.ProspectChecklistItem.AddRange(items.Where(i => i.CheckListStepId == step.ChecklistStepId));
            }

            return c;
        }

        /// <summary>
        /// Unlike ProspectCheckListGet, this passes the whole provider result to FillList instead
        /// of a reader over one table, and returns the flat item list without grouping.
        /// </summary>
        public static List<ProspectChecklistItem> ProspectDataCollectionPkItems(int schoolId, int loggedInUserId, int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk)
        {
            var ds = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectDataCollectionPkItems(prospectInstanceId, dataCollectionTypeId, dataCollectionPk);
            return cCBO.FillList<ProspectChecklistItem>(ds);

        }

        /// <summary>
        /// The action is logged before the provider call, so the log entry exists even if the
        /// change then fails; officerId may be null and is passed on unchanged.
        /// </summary>
        public static void ProspectChecklistChange(int schoolId, int loggedInUserId, int prospectInstanceId, int checklistId, int? officerId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectChecklist.ChangeObject", cEnum.ActionType.Update);
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistChange(prospectInstanceId, checklistId, loggedInUserId, officerId);
        }
    }

    /// <summary>
    /// One checklist item row. Its three status dates are kept consistent with StepInd by
    /// UpdateObject when the item is saved.
    /// </summary>
    [KnownType(typeof(ProspectChecklistUpload))]
    public class ProspectChecklistItem : BaseObj, IProspectChecklistItem
    {
        private int _prospectInstanceId;
        private int _checkListStepId;
        private int _userId;
        private int? _checklistItemId;
        private string _checklistItemDesc;
        private string _checklistName;
        private int? _checklistId;
        private DateTime? _dateDue;
        private DateTime? _dateCompleted;
        private DateTime? _dateRequested;
        private DateTime? _dateWaived;
        private int? _requiredInd;
        private int? _stepCompletedInd;
        private string _stepInd;
        private string _comment;
        private int? _dataCollectionPk;
        private int? _dataCollectionPkStatus;
        private int? _dataCollectionTypeId;
        private int _publishInd;
        private string _publishDescription;
        private string _publishLink;
        private string _publishFile;
        private bool _allowUpload;
        private IProspectChecklistUpload _prospectChecklistUpload;

        /// <summary>
        /// Every instance starts with _useFieldsToNull set; UpdateObject sets it again before
        /// saving.
        /// </summary>
        public ProspectChecklistItem()
        {
            _useFieldsToNull = true;
        }

        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId
        {
            get
            {
                return _prospectInstanceId;
            }
            set
            {
                _prospectInstanceId = value;
            }
        }


        [DALColumn("checklist_step_id")]
        [DataMember]
        public int CheckListStepId 
        {
            get
            {
                return _checkListStepId;
            }
            set
            {
                _checkListStepId = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this property carries no DALColumn attribute.
        /// </summary>
        [DataMember]
        public int UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }

        [DataMember]
        [DALColumn("checklist_item_id")]
        public int? ChecklistItemId
        {
            get
            {
                return _checklistItemId;
            }
            set
            {
                _checklistItemId = value;
            }
        }

        [DALColumn("checklist_item_description")]
        [DataMember]
        public string ChecklistItemDesc
        {
            get
            {
                return _checklistItemDesc;
            }
            set
            {
                _checklistItemDesc = value;
            }
        }

        [DALColumn("checklist_name")]
        [DataMember]
        public string ChecklistName
        {
            get
            {
                return _checklistName;
            }
            set
            {
                _checklistName = value;
            }
        }

        [DataMember]
        [DALColumn("checklist_id")]
        public int? ChecklistId
        {
            get
            {
                return _checklistId;
            }
            set
            {
                _checklistId = value;
            }
        }

        [DALColumn("date_due")]
        [DBColumn("date_due")]
        [DataMember]
        public DateTime? DateDue
        {
            get
            {
                return _dateDue;
            }
            set
            {
                _dateDue = value;
            }
        }

        [DALColumn("date_completed")]
        [DataMember]
        public DateTime? DateCompleted
        {
            get
            {
                return _dateCompleted;
            }
            set
            {
                _dateCompleted = value;
            }
        }

        [DALColumn("date_requested")]
        [DataMember]
        public DateTime? DateRequested
        {
            get
            {
                return _dateRequested;
            }
            set
            {
                _dateRequested = value;
            }
        }

        [DALColumn("date_waived")]
        [DataMember]
        public DateTime? DateWaived
        {
            get
            {
                return _dateWaived;
            }
            set
            {
                _dateWaived = value;
            }
        }

        [DALColumn("required_ind")]
        [DataMember]
        public int? RequiredInd
        {
            get
            {
                return _requiredInd;
            }
            set
            {
                _requiredInd = value;
            }
        }

        [DataMember]
        [DALColumn("step_completed")]
        public int? StepCompletedInd
        {
            get
            {
                return _stepCompletedInd;
            }
            set
            {
                _stepCompletedInd = value;
            }
        }


        /// <summary>
        /// UpdateObject compares this text exactly and case-sensitively against five values. Any
        /// other value, including null or "completed" in lower case, falls to the branch that
        /// clears all three dates.
        /// </summary>
        [DataMember]
        [DALColumn("step_ind")]
        public string StepInd
        {
            get
            {
                return _stepInd;
            }
            set
            {
                _stepInd = value;
            }
        }


        [DataMember]
        [DALColumn("comment")]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
               
            }
        }

        [DataMember]
        [DALColumn("data_collection_pk")]
        public int? DataCollectionPk
        {
            get
            {
                return _dataCollectionPk;
            }
            set
            {
                _dataCollectionPk = value;
            }
        }


        [DALColumn("data_collection_pk_status")]
        [DataMember]
        public int? DataCollectionPkStatus
        {
            get
            {
                return _dataCollectionPkStatus;
            }
            set
            {
                _dataCollectionPkStatus = value;
            }
        }

        [DataMember]
        [DALColumn("data_collection_type_id")]
        public int? DataCollectionTypeId
        {
            get
            {
                return _dataCollectionTypeId;
            }
            set
            {
                _dataCollectionTypeId = value;
            }
        }

        [DALColumn("publish")]
        [DataMember]
        public int PublishInd
        {
            get
            {
                return _publishInd;
            }
            set
            {
                _publishInd = value;
            }
        }

        [DALColumn("publish_description")]
        [DataMember]
        public string PublishDescription
        {
            get
            {
                return _publishDescription;
            }
            set
            {
                _publishDescription = value;
            }
        }

        [DALColumn("publish_link")]
        [DataMember]
        public string PublishLink
        {
            get
            {
                return _publishLink;
            }
            set
            {
                _publishLink = value;
            }
        }

        [DataMember]
        [DALColumn("publish_file")]
        public string PublishFile
        {
            get
            {
                return _publishFile;
            }
            set
            {
                _publishFile = value;
            }
        }

        [DataMember]
        [DALColumn("allow_upload")]
        public bool AllowUpload
        {
            get
            {
                return _allowUpload;
            }
            set
            {
                _allowUpload = value;
            }
        }

        [DALSubInfo(typeof(ProspectChecklistUpload))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IProspectChecklistUpload ProspectChecklistUpload
        {
            get
            {
                return _prospectChecklistUpload;
            }
            set
            {
                _prospectChecklistUpload = value;
            }
        }

        /// <summary>
        /// Logs, records the modifying user, adjusts the dates for StepInd, and returns whatever
        /// int the provider's update gives back.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // school_id must have a value here and again in the provider lookup below, because
            // .Value on a null throws.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectChecklistItem.UpdateObject", cEnum.ActionType.Update);
            _useFieldsToNull = true;
            last_modify_user_id = loggedInUserId;

            switch(StepInd)
            {
                case "Completed":
                    // Keeps an existing completion date, or else uses today's date at midnight
                    // local time; DateRequested is left alone. If an item with only DateWaived set
                    // is saved as "Completed", it ends with DateCompleted today, DateWaived null
                    // and "date_waived" in FieldsToNull.
                    DateCompleted = DateCompleted ?? DateTime.Now.Date;
                    DateWaived = null;
                    FieldsToNull.Add("date_waived");
                    break;
                case "Waived":
                    // The mirror of the Completed case: keeps or sets the waived date, clears the
                    // completion date, and leaves DateRequested as it is.
                    DateWaived = DateWaived ?? DateTime.Now.Date;
                    DateCompleted = null;
                    FieldsToNull.Add("date_completed");
                    break;
                // These three states share one rule: keep or set the requested date and clear both
                // end dates.
                case "Requested":
                case "Started":
                case "Scheduled":
                    DateRequested = DateRequested ?? DateTime.Now.Date;
                    DateCompleted = null;
                    DateWaived = null;
                    FieldsToNull.Add("date_completed");
                    FieldsToNull.Add("date_waived");
                    break;
                // Any unmatched StepInd resets the item, clearing all three dates and listing all
                // three columns in FieldsToNull.
                default:
                    DateRequested = null;
                    DateCompleted = null;
                    DateWaived = null;
                    FieldsToNull.Add("date_waived");
                    FieldsToNull.Add("date_completed");
                    FieldsToNull.Add("date_requested");
                    break;
            }
            // The provider gets this object after the date changes above, so it sees the adjusted
            // values and the filled FieldsToNull.
            return ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectChecklistItemUpdate(this);
        }
    }
}
