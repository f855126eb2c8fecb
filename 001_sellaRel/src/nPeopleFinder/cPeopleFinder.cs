/*
 * Loads people-finder role groups with their tasks, and a user's saved finder selection, through
 * the data provider chosen by school id. RoleGroupTaskListGet asks the provider for one DataSet.
 * It fills RoleGroup objects from its first table and RoleGroupTask objects from its second, then
 * hands each group the tasks that carry its RoleGroupId. UserSelectionGet returns the user's
 * stored selection for a finder type, or a blank one stamped with that type and user. Saving a new
 * selection goes through CreateObject, which writes it with the provider and keeps the returned
 * id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Security;
/*Windows Authentication Objects*/
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
/*End Windows Authentication Objects*/
using sellaRel.nBlExceptions;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using clEnum.nParameters;
using quateBex.nDalInterfaces.nPeopleFinder;
using quateBex.nBusObjInterfaces.nPeopleFinder;

namespace sellaRel.nPeopleFinder
{
    /// <summary>
    /// A role group with its own columns plus the tasks attached to it; only RoleGroupTaskListGet
    /// fills RoleGroupTasks.
    /// </summary>
    [Serializable()]
    public class RoleGroup : BaseObj, IRoleGroup
    {
        #region class properties
        private int idRoleGroup;
        [DataMember]
        [DALColumn("pf_role_group_id")]
        public int RoleGroupId
        {
            get { return idRoleGroup; }
            set { idRoleGroup = value; }
        }

        private string sName;
        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        private int idPfType;
        [DataMember]
        [DALColumn("pf_type_id")]
        public int PfTypeId
        {
            get { return idPfType; }
            set { idPfType = value; }
        }

        /// <summary>
        /// Nullable because a group row may carry no sort order.
        /// </summary>
        private int? iSortOrder;
        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder
        {
            get { return iSortOrder; }
            set { iSortOrder = value; }
        }

        /// <summary>
        /// Nullable because a group need not name a default task.
        /// </summary>
        private int? idDefaultTask;
        [DataMember]
        [DALColumn("default_pf_task_id")]
        public int? DefaultPfTaskId
        {
            get { return idDefaultTask; }
            set { idDefaultTask = value; }
        }

        private bool bDefaultRoleGroup;
        [DataMember]
        [DALColumn("default_role_group_ind")]
        public bool IsDefaultRoleGroup
        {
            get { return bDefaultRoleGroup; }
            set { bDefaultRoleGroup = value; }
        }

        /// <summary>
        /// Has no DALColumn tag, unlike the other properties; RoleGroupTaskListGet assigns it after
        /// both lists are loaded.
        /// </summary>
        private List<RoleGroupTask> lstRoleGroupTasks;
        [DataMember]
        public List<RoleGroupTask> RoleGroupTasks
        {
            get { return lstRoleGroupTasks; }
            set { lstRoleGroupTasks = value; }
        }

        #endregion class properties

        #region static methods
        /// <summary>
        /// Gets Role and Task lists from the database
        /// </summary>
        /// <param name="schoolId">schoolId</param>
        /// <param name="loggedInUserId">loggedInUserId</param>
        /// <returns>List<RoleGroup></returns>
        public static List<RoleGroup> RoleGroupTaskListGet(int schoolId, int loggedInUserId, int finderTypeId)
        {
            // List Roles/Tasks
            List<RoleGroup> lstRoleGroups;
            List<RoleGroupTask> lstRoleGroupTasks;
            
            // The returned DataSet must hold groups in table 0 and tasks in table 1; if either
            // table is missing, the index access below throws.
            DataSet dsData = DbProviderFactory.GetDbProvider(schoolId).RoleGroupTaskListGet(finderTypeId, loggedInUserId);

            lstRoleGroups = cCBO.FillList<RoleGroup>(dsData.Tables[0].CreateDataReader());
            // Tasks are loaded as one flat list for all groups and split up in the loop below.
            lstRoleGroupTasks = cCBO.FillList<RoleGroupTask>(dsData.Tables[1].CreateDataReader());

            // FindAll gives each group a new list of its matching tasks, so a group with no tasks
            // gets an empty list rather than null. For example, groups 1 and 2 and tasks with
            // RoleGroupId 1, 1 and 3 leave group 1 with two tasks and group 2 with none, and the
            // task for 3 is attached nowhere. The work grows with groups times tasks.
            foreach (var group in lstRoleGroups)
            {
                // set Role/Task list
                group.RoleGroupTasks = lstRoleGroupTasks.FindAll(item => item.RoleGroupId == group.RoleGroupId);
            }
            return lstRoleGroups;
        }
        #endregion static methods
    }

    /// <summary>
    /// One task row, tied to its role group by RoleGroupId; RoleGroupTaskListGet uses that id to
    /// place it under a group.
    /// </summary>
    [Serializable()]
    public class RoleGroupTask : BaseObj, IRoleGroupTask
    {
        #region class properties
        private int idPfTask;
        [DataMember]
        [DALColumn("pf_task_id")]
        public int PfTaskId
        {
            get { return idPfTask; }
            set { idPfTask = value; }
        }

        private int idRoleGroup;
        [DataMember]
        [DALColumn("pf_role_group_id")]
        public int RoleGroupId
        {
            get { return idRoleGroup; }
            set { idRoleGroup = value; }
        }

        private int idTask;
        [DataMember]
        [DALColumn("task_id")]
        public int TaskId
        {
            get { return idTask; }
            set { idTask = value; }
        }

        private string sTaskLabel;
        [DataMember]
        [DALColumn("task_label")]
        public string TaskLabel
        {
            get { return sTaskLabel; }
            set { sTaskLabel = value; }
        }

        private string sHash;
        [DataMember]
        [DALColumn("hash_string")]
        public string HashString
        {
            get { return sHash; }
            set { sHash = value; }
        }

        private int? iSortOrder;
        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder
        {
            get { return iSortOrder; }
            set { iSortOrder = value; }
        }

        private bool bDefaultTask;
        [DataMember]
        [DALColumn("default_task_ind")]
        public bool IsDefaultTask
        {
            get { return bDefaultTask; }
            set { bDefaultTask = value; }
        }

        #endregion class properties
    }

    /// <summary>
    /// A user's saved finder choice of type, role group, task and search text; a null
    /// PfUserSelectionId means it has not been stored yet.
    /// </summary>
    [Serializable()]
    public class UserSelection : BaseObj, IUserSelection
    {
        #region class properties
        private int? idPfUserSelection;
        [DataMember]
        [DALColumn("pf_user_selection_id")]
        public int? PfUserSelectionId
        {
            get { return idPfUserSelection; }
            set { idPfUserSelection = value; }
        }

        private int idPfUser;
        [DataMember]
        [DALColumn("user_id")]
        public int PfUserId
        {
            get { return idPfUser; }
            set { idPfUser = value; }
        }

        private int idPfType;
        [DataMember]
        [DALColumn("pf_type_id")]
        public int PfTypeId
        {
            get { return idPfType; }
            set { idPfType = value; }
        }

        private int idPfRoleGroup;
        [DataMember]
        [DALColumn("pf_role_group_id")]
        public int PfRoleGroupId
        {
            get { return idPfRoleGroup; }
            set { idPfRoleGroup = value; }
        }

        private int idPfTask;
        [DataMember]
        [DALColumn("pf_task_id")]
        public int PfTaskId
        {
            get { return idPfTask; }
            set { idPfTask = value; }
        }

        private string sSearchString;
        [DataMember]
        [DALColumn("search_string")]
        public string SearchString
        {
            get { return sSearchString; }
            set { sSearchString = value; }
        }
        #endregion class properties

        #region static methods
        /// <summary>
        /// Never returns null: when no stored row comes back, a fresh object is built instead.
        /// </summary>
        public static UserSelection UserSelectionGet(int schoolId, int loggedInUserId, int pfTypeId)
        {
            UserSelection userSelection = cCBO.FillType<UserSelection>(DbProviderFactory.GetDbProvider(schoolId).UserSelectionGet(pfTypeId, loggedInUserId));
            // In the blank selection the role group and task ids stay 0, the search string stays
            // null and PfUserSelectionId stays null. school_id is not assigned here, so the caller
            // sets it before saving.
            if (userSelection == null)
            {
                userSelection = new UserSelection();
                userSelection.PfTypeId = pfTypeId;
                userSelection.PfUserId = loggedInUserId;
            }
            return userSelection;
        }


        /// <summary>
        /// school_id picks both the school written to the log and the provider that stores the row.
        /// The id the provider returns is kept on the object as well as returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "UserSelection.CreateObject", clEnum.cEnum.ActionType.BLL_CreateObject);
            
            // Insert User Selection
            PfUserSelectionId = DbProviderFactory.GetDbProvider((int)school_id).UserSelectionSave(this);
            return (int)PfUserSelectionId;
        }//end CreateObject()
        #endregion static methods
    }
}
