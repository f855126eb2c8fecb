/*
 * Holds one task offered under a people-finder role group, with its label, hash string, sort order
 * and default flag.
 */
using sellaRel;
using quateBex.nBusObjInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nPeopleFinder;

namespace sellaRel.nPeopleFinder
{
    [DataContract]
    public class RoleGroupTask : BaseObj, IRoleGroupTask
    {
        #region Properties

        [DataMember]
        [quateBex.DALColumn("pf_task_id")]
        public int PfTaskId { get; set; }

        /// <summary>
        /// RoleGroup.RoleGroupTaskListGet matches this value against a group's RoleGroupId to place
        /// the task under its group.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("pf_role_group_id")]
        public int RoleGroupId { get; set; }

        [DataMember]
        [quateBex.DALColumn("task_id")]
        public int TaskId { get; set; }

        [DataMember]
        [quateBex.DALColumn("task_label")]
        public string TaskLabel { get; set; }

        [DataMember]
        [quateBex.DALColumn("hash_string")]
        public string HashString { get; set; }

        [DataMember]
        [quateBex.DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [quateBex.DALColumn("default_task_ind")]
        public bool IsDefaultTask { get; set; }
        #endregion
    }
}
