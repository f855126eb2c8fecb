/*
 * Reads checklist reminders for a target date from the provider and groups them by admissions
 * officer. ReminderGroupGet calls ReminderGet and passes the rows to BuildGroups. BuildGroups
 * buckets the rows by the pair of officer id and officer name, and stamps every group with the
 * count of distinct prospect-instance and checklist-item pairs across all rows. Saving a reminder
 * calls the provider's dismiss method only when DismissInd is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using clEnum;


namespace sellaRel.nAdmissions
{
    public class ProspectChecklistReminder : BaseObj, IProspectChecklistReminder
    {
        private int? _reminderDismissId;
        private int _prospectUserId;
        private int _prospectInstanceId;
        private int _checklistId;
        private int _checklistItemId;
        private string _checklistItemDesc;
        private string _prospectName;
        private int? _admOfficerId;
        private string _admOfficerName;
        private string _reminderType;
        private bool _dismissInd;

        [DALColumn("reminder_dismiss_id")]
        [DataMember]
        public int? ReminderDismissId
        {
            get
            {
                return _reminderDismissId;
            }
            set
            {
                _reminderDismissId = value;
            }
        }

        [DataMember]
        [DALColumn("prospect_user_id")]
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

        [DataMember]
        [DALColumn("checklist_id")]
        public int ChecklistId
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

        [DALColumn("checklist_item_id")]
        [DataMember]
        public int ChecklistItemId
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

        [DataMember]
        [DALColumn("prospect_user_name")]
        public string ProspectName
        {
            get
            {
                return _prospectName;
            }
            set
            {
                _prospectName = value;
            }
        }

        [DataMember]
        [DALColumn("adm_officer_id")]
        public int? AdmOfficerId
        {
            get
            {
                return _admOfficerId;
            }
            set
            {
                _admOfficerId = value;
            }
        }

        [DALColumn("adm_officer_name")]
        [DataMember]
        public string AdmOfficerName
        {
            get
            {
                return _admOfficerName;
            }
            set
            {
                _admOfficerName = value;
            }
        }

        [DataMember]
        [DALColumn("reminder_type")]
        public string ReminderType
        {
            get
            {
                return _reminderType;
            }
            set
            {
                _reminderType = value;
            }
        }

        /// <summary>
        /// This flag has no DALColumn, so it is not filled from the query rows; a caller sets it
        /// before saving to request the dismiss.
        /// </summary>
        [DataMember]
        public bool DismissInd
        {
            get
            {
                return _dismissInd;
            }
            set
            {
                _dismissInd = value;
            }
        }

        /// <summary>
        /// targetDate is the only value passed to the provider; the rows are mapped onto reminders
        /// by their DALColumn names.
        /// </summary>
        public static List<ProspectChecklistReminder> ReminderGet(int schoolId, int loggedInUserId, DateTime targetDate)
        {
            List<ProspectChecklistReminder> reminders = cCBO.FillList<ProspectChecklistReminder>(((IDbDataProviderForProspectChecklist)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistReminderGet(targetDate));
            return reminders;
        }

        /// <summary>
        /// The result is empty, never null, when the provider returns no rows, because BuildGroups
        /// returns an empty list in that case.
        /// </summary>
        public static List<ProspectChecklistReminderGroup> ReminderGroupGet(int schoolId, int loggedInUserId, DateTime targetDate)
        {
            var reminders = ProspectChecklistReminder.ReminderGet(schoolId, loggedInUserId, targetDate);
            var reminderGroups = ProspectChecklistReminderGroup.BuildGroups(reminders);
            return reminderGroups;
        }

        /// <summary>
        /// The action is always logged, but the database is touched only when DismissInd is true; a
        /// reminder saved with the flag false changes nothing.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectChecklistReminder.UpdateObject", cEnum.ActionType.Update);

            if (DismissInd)
            {
                //item was marked dismiss update table
                ((IDbDataProviderForProspectChecklist)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectChecklistReminderDismiss(this);
            }
            // Returns 0 on both paths, whatever the dismiss call did.
            return 0;

        }

    }


    /// <summary>
    /// Holds the reminders for one officer, plus a count of distinct reminders that is shared by
    /// all groups.
    /// </summary>
    public class ProspectChecklistReminderGroup
    {
        private int _totalUniqueReminders;
        private int? _admOfficerId;
        private string _admOfficerName;
        private List<ProspectChecklistReminder> _reminders;

        /// <summary>
        /// Reminders starts as an empty list, so BuildGroups can call AddRange on it directly.
        /// </summary>
        public ProspectChecklistReminderGroup()
        {
            Reminders = new List<ProspectChecklistReminder>();
        }

        [DataMember]
        public int TotalUniqueReminders
        {
            get
            {
                return _totalUniqueReminders;
            }
            set
            {
                _totalUniqueReminders = value;
            }
        }

        [DataMember]
        public int? AdmOfficerId
        {
            get
            {
                return _admOfficerId;
            }
            set
            {
                _admOfficerId = value;
            }
        }

        [DataMember]
        public string AdmOfficerName
        {
            get
            {
                return _admOfficerName;
            }
            set
            {
                _admOfficerName = value;
            }
        }

        [DataMember]
        public List<ProspectChecklistReminder> Reminders
        {
            get
            {
                return _reminders;
            }
            set
            {
                _reminders = value;
            }
        }

        /// <summary>
        /// Returns an empty list for null or empty input; otherwise it returns one group per
        /// distinct officer id and name pair.
        /// </summary>
        public static List<ProspectChecklistReminderGroup> BuildGroups(List<ProspectChecklistReminder> reminders)
        {
            List<ProspectChecklistReminderGroup> prClGroups = new List<ProspectChecklistReminderGroup>();
            if (reminders != null && reminders.Count > 0)
            {
                // The key holds both id and name, so the same id with two different names makes
                // two groups, and rows with a null officer id form a group of their own. Groups
                // come out in the order their first row appears.
                var groups = from r in reminders
                             group r by new { r.AdmOfficerId, r.AdmOfficerName };

                //find total number of unique reminders considering two or more could be assign to the same person
                int uniqueReminders = (from r in reminders
                                       select new { r.ProspectInstanceId, r.ChecklistItemId }
                        ).Distinct().Count();

                int totalReminderAssigned = 0;
                // Reminders (instance 1, item 4, officer A), (1, 4, officer B) and (2, 4, officer
                // A) give group A two reminders and group B one, and both groups get
                // TotalUniqueReminders 2.
                foreach (var rg in groups)
                {
                    var prClGroup = new ProspectChecklistReminderGroup() { AdmOfficerId = rg.Key.AdmOfficerId, AdmOfficerName = rg.Key.AdmOfficerName };
                    prClGroup.Reminders.AddRange(rg);
                    totalReminderAssigned += prClGroup.Reminders.Count;
                    prClGroups.Add(prClGroup);
                }
                
                //set total unique reminders to all the groups
                prClGroups.ForEach(g => g.TotalUniqueReminders = uniqueReminders);
            }
            // Every group carries the same total, so adding TotalUniqueReminders across groups
            // counts it more than once; read it from any one group.
            return prClGroups;
        }
    }
}
