/*
 * Lists the saved schedule snapshots for a school year and level, each with the terms it covers.
 * One provider call returns two result sets, snapshot rows first and term rows second. Each term
 * is attached to its snapshot by matching the term's SnapshotId to the snapshot's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex.nDalInterfaces;
using quateBex;
using quateBex.nBusObjInterfaces.nSchedule;
using System.Runtime.Serialization;
using sellaRel.nTools;

namespace sellaRel.nSchedule
{
    [DataContract()]
    public class ScheduleSnapshotSummary : quateBex.nBusObjInterfaces.nSchedule.IScheduleSnapshotSummary
    {
        #region "Item Properties"

        [DALColumn("id"), DataMember()]
        public int Id { get; set; }
        private string _name;
        [DALColumn("name"), DataMember()]
        public string Name
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }
        private string _description;
        [DALColumn("description"), DataMember()]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }
        private string _created_by;
        [DALColumn("created_by"), DataMember()]
        public string CreatedBy
        {
            get { return _created_by; }
            set { _created_by = StringUtility.ScrubText(value); }
        }
        [DALColumn("insert_date"), DataMember()]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// This is a public field, not a property, and it has no DALColumn. It is filled only by
        /// the grouping step in ScheduleSnapshotSummaryList and stays null for a snapshot with no
        /// term rows.
        /// </summary>
        [DataMember()]
        public List<Term> Terms;

        #endregion

        #region "Retrieval Methods"
        
        public static List<ScheduleSnapshotSummary> ScheduleSnapshotSummaryList(int schoolId, string schoolYearLabel, int schoolLevelId,
            int loggedInUserId)
        {
            List<ScheduleSnapshotSummary> result;

            var provider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            using (IDataReader reader = provider.ScheduleSnapshotSummaryList(loggedInUserId, schoolYearLabel, schoolLevelId))
            {
                result = reader.FillList<ScheduleSnapshotSummary>();
                reader.NextResult();
                var terms = reader.FillList<Term>();
                // For example, snapshots 7 and 9 with term rows for 7, 7 and 9 end up with two
                // terms on 7 and one on 9. A term row whose snapshot id is not in the first result
                // set is dropped. Each lookup scans the whole snapshot list.
                foreach (var term in terms)
                {
                    var item = result.FirstOrDefault(s => s.Id == term.SnapshotId);
                    if (item != null)
                    {
                        if (item.Terms == null)
                            item.Terms = new List<Term>();
                        item.Terms.Add(term);
                    }
                }
            }

            return result;
        }

        #endregion

        #region "Sub Classes"

        [DataContract()]
        public class Term
        {
            #region "Item Properties"

            /// <summary>
            /// Used only for grouping and has no DataMember, so a serialized term shows just Id,
            /// read from duration_id, and Name.
            /// </summary>
            [DALColumn("schedule_snapshot_id")]
            public int SnapshotId { get; set; }
            [DALColumn("duration_id"), DataMember()]
            public int Id { get; set; }
            private string _name;
            [DALColumn("name"), DataMember()]
            public string Name
            {
                get { return _name; }
                set { _name = StringUtility.ScrubText(value); }
            }

            #endregion
        }

        #endregion
    }
}
