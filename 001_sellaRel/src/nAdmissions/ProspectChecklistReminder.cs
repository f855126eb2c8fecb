/*
 * Holds one checklist reminder row, which pairs a prospect's checklist item with an admissions
 * officer, plus a flag that asks for it to be dismissed. ReminderGet maps the provider's rows for
 * a target date into reminders. ReminderGroupGet passes those reminders to
 * ProspectChecklistReminderGroup.BuildGroups to group them per officer. Saving dismisses the
 * reminder through the provider only when the flag is set.
 */
namespace sellaRel.nAdmissions
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Runtime.Serialization;

    using quateBex;
    using quateBex.nBusObjInterfaces.nAdmissions;
    using quateBex.nDalInterfaces;

    [DataContract]
    public class ProspectChecklistReminder : BaseObj, IProspectChecklistReminder
    {
        /// <summary>
        /// Gets or sets reminder dismiss Id.
        /// </summary>
        [DataMember]
        [DALColumn("reminder_dismiss_id")]
        public int? ReminderDismissId { get; set; }

        [DataMember]
        [DALColumn("prospect_user_id")]
        public int ProspectUserId { get; set; }

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("checklist_id")]
        public int ChecklistId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")]
        public int ChecklistItemId { get; set; }

        [DALColumn("checklist_item_description")]
        [DataMember]
        public string ChecklistItemDesc { get; set; }

        [DataMember]
        [DALColumn("prospect_user_name")]
        public string ProspectName { get; set; }

        [DALColumn("adm_officer_id")]
        [DataMember]
        public int? AdmOfficerId { get; set; }

        [DataMember]
        [DALColumn("adm_officer_name")]
        public string AdmOfficerName { get; set; }

        [DataMember]
        [DALColumn("reminder_type")]
        public string ReminderType { get; set; }

        /// <summary>
        /// This has no DALColumn, so the caller sets it before saving to request a dismissal.
        /// </summary>
        [DataMember]
        public bool DismissInd { get; set; }

        public static List<ProspectChecklistReminder> ReminderGet(int schoolId, int loggedInUserId, DateTime targetDate)
        {
            var results = 
                cCBO.FillList<ProspectChecklistReminder>(DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistReminderGet(targetDate));
            return results;
        }

        public static List<ProspectChecklistReminderGroup> ReminderGroupGet(int schoolId, int loggedInUserId, DateTime targetDate)
        {
            // When the provider returns no rows, BuildGroups produces an empty list.
            var reminders = ReminderGet(schoolId, loggedInUserId, targetDate);
            var reminderGroups = ProspectChecklistReminderGroup.BuildGroups(reminders);
            return reminderGroups;
        }

        /// <summary>
        /// This returns 0 whether or not a dismissal happened. school_id must be set when
        /// DismissInd is true.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (this.DismissInd)
            {
                DbProviderFactory.GetDbProvider(this.school_id.Value).ProspectChecklistReminderDismiss(this);
            }

            return 0;
        }
    }
}
