/*
 * Holds one of a user's favourite tasks: the task it points to and the favourite text and argument
 * string stored with it. It also loads all of a user's favourites.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(TaskFavorite))]
    public class TaskFavorite
    {
        [DALColumn("task_favorite_id")]
        [DataMember]
        [WebApiNotExposed]
        public int Id { get; set; }

        [DALColumn("task_id")]
        [WebApiNotExposed]
        [DataMember]
        public int TaskId { get; set; }

        [DALColumn("favorite")]
        [DataMember]
        [WebApiNotExposed]
        public string Favorite { get; set; }

        [DALColumn("args")]
        [DataMember]
        [WebApiNotExposed]
        public string Args { get; set; }

        /// <summary>
        /// By supplying a user id, the user's favorite tasks will be loaded
        /// </summary>
        public static List<TaskFavorite> GetTaskFavorites(int schoolId, int user_id)
        {
            // The provider is picked by school and queried by user id; rows are mapped as
            // returned, with no sorting or filtering here.
            return cCBO.FillList<TaskFavorite>(DbProviderFactory.GetDbProvider(schoolId).GetTaskFavorites(user_id));
        }

    }
}
