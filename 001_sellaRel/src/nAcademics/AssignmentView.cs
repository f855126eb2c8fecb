/*
 * Loads a user's assignment view presets from the school's database provider and maps each row
 * onto this contract by its DALColumn names. AssignmentViewMenuGet returns all of a user's presets
 * and AssignmentViewGet returns one preset by id. Both pick the provider by schoolId and cast it
 * to the assignment interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using clEnum;
using sellaRel.nAlumni;

namespace sellaRel.nAcademics
{
    [DataContract]
    public class AssignmentView : BaseObj
    {
        [DALColumn("preset_id")]
		[DataMember]
		public Int32 PresetId { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        public Int32 UserId { get; set; }

        [DataMember]
        [DALColumn("calendar")]
        public Int32 PresetName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public Int32 SortOrder { get; set; }

        /// <summary>
        /// Read from an integer column, so stored values must match the ViewByOptions numbers
        /// below, 0 through 3.
        /// </summary>
        [DataMember]
        [DALColumn("default_assign_viewby")]
        public ViewByOptions DefaultViewBy { get; set; }

        [DataMember]
        [DALColumn("default_assign_groupby")]
        public GroupByOptions DefaultGroupBy { get; set; }


        /// <summary>
        /// The explicit numbers must match the values read from default_assign_groupby, so
        /// renumbering a member changes how stored presets are read.
        /// </summary>
        public enum GroupByOptions
        {
            Assignment = 1,
            Course = 2
        }

        public enum ViewByOptions
        {
            Assigned = 0,
            Pending = 1,
            Due = 2,
            LongRunning = 3
        }

        public static List<AssignmentView> AssignmentViewMenuGet(Int32 schoolId, Int32 userId)
        {
            return cCBO.FillList<AssignmentView>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId))
                .AssignmentViewMenuGet(userId));
        }

        public static AssignmentView AssignmentViewGet(Int32 schoolId, Int32 userId, Int32 presetId)
        {
            return cCBO.FillType<AssignmentView>(
                ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId))
                    .AssignmentViewGet(userId, presetId));
        }

    }
}
