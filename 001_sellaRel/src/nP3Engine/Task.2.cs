/*
 * Defines the task record that the P3 engine loads for a user, with each property bound to a
 * database column through DALColumn and kept out of the web API by WebApiNotExposed. The three
 * static loaders follow one path. Each resolves the school's data provider and casts it to the P3
 * engine interface. cCBO.FillList then builds Task objects from the provider's result, and
 * TaskComparer sorts them by SortOrder before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nP3Engine
{
    [KnownType(typeof(Task))]
    [DataContract(Namespace = "")]
    public class Task
    {

        #region "Data Members"

        [DataMember]
        [DALColumn("task_id")]
        [WebApiNotExposed]
        public int TaskId { get; set; }

        [DataMember]
        [DALColumn("application_id")]
        [WebApiNotExposed]
        public int ApplicationId { get; set; }

        [DataMember]
        [DALColumn("user_id")]
        [WebApiNotExposed]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("task_type_id")]
        [WebApiNotExposed]
        public int TaskTypeId { get; set; }

        /// <summary>
        /// DefaultValue("") is only metadata and does not assign the property, so a new Task has a
        /// null Description until something fills it.
        /// </summary>
        [DataMember]
        [DefaultValue("")]
        [DALColumn("TaskDesc")]
        [WebApiNotExposed]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        [WebApiNotExposed]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("navigation_location")]
        [WebApiNotExposed]
        public int NavLocation { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("hash_string")]
        [WebApiNotExposed]
        public string HashString { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("task_ref")]
        [WebApiNotExposed]
        public string TaskRef { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("trg_persona_csv")]
        [WebApiNotExposed]
        public string Personas { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("parent_role_csv")]
        [WebApiNotExposed]
        public string Roles { get; set; }

        /// <summary>
        /// Unlike the other ids, the parent id and the L1/L2 group ids and sort orders are
        /// nullable, so a task can leave them unset.
        /// </summary>
        [DataMember]
        [DALColumn("parent_task_id")]
        [WebApiNotExposed]
        public int? ParentTaskId { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("L1TaskGroup")]
        [WebApiNotExposed]
        public string L1Group { get; set; }

        [DataMember]
        [DALColumn("L1_id")]
        [WebApiNotExposed]
        public int? L1GroupId { get; set; }

        [DataMember]
        [DALColumn("L1_sort_order")]
        [WebApiNotExposed]
        public int? L1GroupSort { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("L2TaskGroup")]
        [WebApiNotExposed]
        public string L2Group { get; set; }

        [DataMember]
        [DALColumn("L2_id")]
        [WebApiNotExposed]
        public int? L2GroupId { get; set; }

        [DataMember]
        [DALColumn("L2_sort_order")]
        [WebApiNotExposed]
        public int? L2GroupSort { get; set; }

        [DataMember]
        [DALColumn("custom_action")]
        [WebApiNotExposed]
        public int CustomAction { get; set; }

        [DataMember]
        [DefaultValue("")]
        [DALColumn("url")]
        [WebApiNotExposed]
        public string PageUrl { get; set; }

        [DataMember]
        [DALColumn("target")]
        [WebApiNotExposed]
        public int PageTarget { get; set; }

        [DataMember]
        [DALColumn("insert_spacer_before")]
        [WebApiNotExposed]
        public bool DividerBefore { get; set; }

        #endregion
        #region "Methods"

        /// <summary>
        /// Orders tasks by SortOrder alone, ascending; no other field is used to break ties.
        /// </summary>
        public class TaskComparer : IComparer<Task>
        {
            public int Compare(Task x, Task y)
            {
                // Null tasks sort before any non-null task, and two nulls count as equal.
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                
                // For example, SortOrder 2 against 5 gives -1, so the task with 2 comes first;
                // equal values give 0.
                if (x.SortOrder < y.SortOrder)
                {
                    return -1;
                }
                else if (x.SortOrder == y.SortOrder)
                {
                    return 0;
                }
                else
                    return 1;
            }
        }

        /// <summary>
        /// schoolId only chooses which database provider is queried; userId and navLocation are
        /// passed to the provider's P3MasterTaskLoad.
        /// </summary>
        public static List<Task> P3MasterTaskLoad(int schoolId, int userId, int navLocation)
        {
            IDbDataProviderForP3Engine dalDataProvider = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            cList<Task> tasks = cCBO.FillList<Task>(dalDataProvider.P3MasterTaskLoad(userId, navLocation));
            // List.Sort is not stable, so tasks sharing a SortOrder may come back in any relative
            // order.
            tasks.Sort(new TaskComparer());
            return tasks;
        }

        /// <summary>
        /// Same as the overload above, but passes null as the navigation location to the provider.
        /// </summary>
        public static List<Task> P3MasterTaskLoad(int schoolId, int userId)
        {
            IDbDataProviderForP3Engine dalDataProvider = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            cList<Task> tasks = cCBO.FillList<Task>(dalDataProvider.P3MasterTaskLoad(userId, null));
            tasks.Sort(new TaskComparer());
            return tasks;
        }

        /// <summary>
        /// Used by UserContext for a WH master user who is not impersonating; it calls the
        /// provider's WH-specific query, also with a null location, and sorts the same way.
        /// </summary>
        public static List<Task> P3MasterTaskLoadForWhUser(int schoolId, int userId)
        {
            IDbDataProviderForP3Engine dalDataProvider = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            cList<Task> tasks = cCBO.FillList<Task>(dalDataProvider.P3MasterTaskLoadForWhUser(userId, null));
            tasks.Sort(new TaskComparer());
            return tasks;
        }

        #endregion

    }

}
