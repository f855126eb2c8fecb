/*
 * Represents one navigation task row for the portal: its target page, ordering, persona and role
 * lists and up to two levels of grouping. It loads lists of these for a user through the school's
 * database provider. Each loader sorts the returned list with TaskComparer before returning it, so
 * callers get tasks in ascending SortOrder. The group sort columns are carried along but play no
 * part in that ordering.
 */
using System;
using System.Collections.Generic;
using quateBex;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace sellaRel.nP3Engine
{
    [Serializable]
    [DataContract(Namespace = "")]
    [KnownType(typeof(Task))]
    public class Task 
    {
        [WebApiNotExposed]
        [DALColumn("task_id")]
        [DataMember]
        public int TaskId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("application_id")]
        public int ApplicationId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("task_type_id")]
        public int TaskTypeId { get; set; }

        /// <summary>
        /// DefaultValue only records metadata; it doesn't initialise the property, so these strings
        /// stay null unless the row mapping sets them.
        /// </summary>
        [DALColumn("TaskDesc")]
        [WebApiNotExposed]
        [DataMember]
        [DefaultValue("")]
        public string Description { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DALColumn("navigation_location")]
        [DataMember]
        [WebApiNotExposed]
        public int NavLocation { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("hash_string")]
        [DefaultValue("")]
        public string HashString { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("task_ref")]
        [DefaultValue("")]
        public string TaskRef { get; set; }

        /// <summary>
        /// Personas and Roles keep the CSV text as read; nothing in this class splits or checks
        /// them.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("trg_persona_csv")]
        [DefaultValue("")]
        public string Personas { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("parent_role_csv")]
        [DefaultValue("")]
        public string Roles { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("parent_task_id")]
        public int? ParentTaskId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L1TaskGroup")]
        [DefaultValue("")]
        public string L1Group { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L1_id")]
        public int? L1GroupId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L1_sort_order")]
        public int? L1GroupSort { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L2TaskGroup")]
        [DefaultValue("")]
        public string L2Group { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L2_id")]
        public int? L2GroupId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("L2_sort_order")]
        public int? L2GroupSort { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("custom_action")]
        public int CustomAction { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("url")]
        [DefaultValue("")]
        public string PageUrl { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("target")]
        public int PageTarget { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("insert_spacer_before")]
        public bool DividerBefore { get; set; }


        /// <summary>
        /// retrieving tasks
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="navLocation">Point of navigation, ie: main_nav, profile</param>
        /// <returns>task list</returns>
        public static List<Task> P3MasterTaskLoad(int schoolId, int userId, int navLocation)
        {

            cList<Task> temp = cCBO.FillList<Task>(DbProviderFactory.GetDbProvider(schoolId).P3MasterTaskLoad(userId, navLocation));
            // List.Sort is not stable, so tasks with equal SortOrder may come back in a different
            // order than the provider returned them.
            temp.Sort(new TaskComparer());
            return temp;
        }
        public static List<Task> P3MasterTaskLoad(int schoolId, int userId)
        {
            // This overload passes null where the other one passes a navigation location, then
            // sorts the same way.
            cList<Task> temp = cCBO.FillList<Task>(DbProviderFactory.GetDbProvider(schoolId).P3MasterTaskLoad(userId,null));
            temp.Sort(new TaskComparer());
            return temp;
        }



        /// <summary>
        /// retrieving tasks for a warehouse user
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>tasks list for a warehouse user</returns>
        public static List<Task> P3MasterTaskLoadForWhUser(int schoolId, int userId)
        {
            // Same flow for a warehouse user, through a separate provider query, also with a null
            // navigation location.
            cList<Task> temp = cCBO.FillList<Task>(DbProviderFactory.GetDbProvider(schoolId).P3MasterTaskLoadForWhUser(userId, null));
            temp.Sort(new TaskComparer());
            return temp;
        }

        public class TaskComparer : IComparer<Task>
        {
            /// <summary>
            /// Nulls sort first; otherwise the order is ascending SortOrder, so tasks with 3, 1, 2
            /// come out as 1, 2, 3, and equal values compare as 0.
            /// </summary>
            public int Compare(Task x, Task y)
            {
                if (x == null && y == null) return 0;
                if (x == null && y != null) return -1;
                if (y == null && x != null) return 1;
                if (x.SortOrder < y.SortOrder) return (-1);
                else if (x.SortOrder == y.SortOrder) return 0;
                else return (1);
            }
        }
    }
}
