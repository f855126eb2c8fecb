/*
 * Groups checklist reminders by admissions officer and counts the distinct reminders across all
 * officers. BuildGroups creates one group per distinct officer id and name pair, in the order the
 * rows first appear. It then gives every group the same overall unique total.
 */
namespace sellaRel.nAdmissions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProspectChecklistReminderGroup
    {
        [DataMember]
        public int TotalUniqueReminders { get; set; }

        [DataMember]
        public int? AdmOfficerId { get; set; }

        [DataMember]
        public string AdmOfficerName { get; set; }

        [DataMember]
        public List<ProspectChecklistReminder> Reminders { get; set; }

        public ProspectChecklistReminderGroup()
        {
            this.Reminders = new List<ProspectChecklistReminder>();
        }

        /// <summary>
        /// A null or empty input returns an empty list.
        /// </summary>
        public static List<ProspectChecklistReminderGroup> BuildGroups(List<ProspectChecklistReminder> reminders)
        {
            var result = new List<ProspectChecklistReminderGroup>();
            if (reminders != null && reminders.Count > 0)
            {
                // The key pairs the id with the name, so the same officer id under two different
                // names yields two groups. Rows with a null id group together when their names
                // match.
                var officers =
                    reminders.GroupBy(r => new { r.AdmOfficerId, r.AdmOfficerName });

                int totalCount = 0;
                foreach (var officer in officers)
                {
                    var officerGroup = new ProspectChecklistReminderGroup
                                           {
                                               AdmOfficerId = officer.Key.AdmOfficerId,
                                               AdmOfficerName = officer.Key.AdmOfficerName
                                           };
                    officerGroup.Reminders.AddRange(officer);
                    totalCount += officerGroup.Reminders.Count;
                    result.Add(officerGroup);
                }

                // The enter count is for the number of row since multiple officers can have the same
                // checklist items we need to figure out the totoal number of unique reminders
                // for this time period
                var uniqueReminders = reminders.Select(r => new {r.ProspectInstanceId, r.ChecklistItemId}).Distinct().Count();
                // Every group gets the same total. For example, two officers who each have a
                // reminder for instance 5, item 9, give two rows but a total of 1.
                result.ForEach(g => g.TotalUniqueReminders = uniqueReminders);
            }

            return result;
        }
    }
}
