/*
 * Holds one people-finder role group of a finder type, with its sort order, default task and flag
 * for being the default group. The group also carries the tasks under it. A single static call
 * loads all groups and all tasks in one DataSet and attaches each task to its group in memory.
 */
using sellaRel;
using System.Data;
using quateBex.nBusObjInterfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nDalInterfaces;

namespace sellaRel.nPeopleFinder
{
    [DataContract]
    public class RoleGroup : BaseObj, IRoleGroup
    {
        #region Properties

        [DataMember]
        [quateBex.DALColumn("pf_role_group_id")]
        public int RoleGroupId { get; set; }

        [DataMember]
        [quateBex.DALColumn("name")]
        public string Name { get; set; }

        [DataMember]
        [quateBex.DALColumn("pf_type_id")]
        public int PfTypeId { get; set; }

        [DataMember]
        [quateBex.DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Null when the group has no default task.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("default_pf_task_id")]
        public int? DefaultPfTaskId { get; set; }

        [DataMember]
        [quateBex.DALColumn("default_role_group_ind")]
        public bool IsDefaultRoleGroup { get; set; }
        #endregion

        #region Aggregates

        /// <summary>
        /// Filled only by RoleGroupTaskListGet; groups built any other way leave it null.
        /// </summary>
        [DataMember]
        public List<RoleGroupTask> RoleGroupTasks { get; set; }
        #endregion

        #region Constructors


        #endregion

        #region Methods

        #endregion

        #region    Static Methods

        /// <summary>
        /// Table 0 holds the groups and table 1 holds every task. Each group receives the tasks
        /// whose RoleGroupId equals its own. For example, tasks for groups 1, 1 and 2 with groups 1
        /// and 3 give group 1 two tasks and group 3 an empty list. Tasks whose group is not
        /// returned are dropped. Both lists are built before the DataSet is disposed.
        /// </summary>
        public static List<RoleGroup> RoleGroupTaskListGet(int schoolId, int loggedInUserId, int finderTypeId)
        {
            List<RoleGroup> list;

            using (DataSet ds = DbProviderFactory.GetDbProvider(schoolId).RoleGroupTaskListGet(finderTypeId, loggedInUserId))
            {
                list = sellaRel.cCBO.FillList<RoleGroup>(ds.Tables[0].CreateDataReader());
                List<RoleGroupTask> tasksList = sellaRel.cCBO.FillList<RoleGroupTask>(ds.Tables[1].CreateDataReader());

                foreach(RoleGroup roleGroup in list)
                { 
                    roleGroup.RoleGroupTasks = tasksList.FindAll(item => item.RoleGroupId == roleGroup.RoleGroupId);
                }
            }

            return list;
        }
        #endregion
    }
}
