/*
 * Holds one saved task favorite for a user, with fields mapped from database columns. Its single
 * loader asks the school's P3 engine data provider for a user's favorites and converts the result
 * with cCBO.FillList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using quateBex;

namespace sellaRel.nP3Engine
{
    [KnownType(typeof(TaskFavorite))]
    [DataContract(Namespace = "")]
    public class TaskFavorite
    {
        #region "Data Members"

        [DataMember]
        [DALColumn("task_favorite_id")]
        [WebApiNotExposed]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("task_id")]
        [WebApiNotExposed]
        public int TaskId { get; set; }

        [DataMember]
        [DALColumn("favorite")]
        [WebApiNotExposed]
        public string Favorite { get; set; }

        [DataMember]
        [DALColumn("args")]
        [WebApiNotExposed]
        public string Args { get; set; }

        #endregion
        #region "Methods"

        /// <summary>
        /// No sorting is applied, so favorites come back in the order the provider yields them;
        /// schoolId picks the provider and user_id is the query input.
        /// </summary>
        public static List<TaskFavorite> GetTaskFavorites(int schoolId, int user_id)
        {
            IDbDataProviderForP3Engine dalDataProvider = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<TaskFavorite>(dalDataProvider.GetTaskFavorites(user_id));
        }

        #endregion

    }
}
