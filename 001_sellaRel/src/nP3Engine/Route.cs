/*
 * Route maps rows that pair a task with an API controller and route, and both static methods load
 * them for one user through the per-school data provider and cCBO.FillList. TaskDesc is filled
 * from the database but has no DataMember, so it is left out of serialized output.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Route))]
    public class Route
    {

        [DataMember]
        [DALColumn(ColumnName = "task_id")]
        [WebApiNotExposed]
        public int TaskId { get; set; }

        [DALColumn(ColumnName = "TaskDesc")]
        [WebApiNotExposed]
        public string TaskDesc { get; set; }

        [DataMember]
        [DALColumn(ColumnName = "api_route_id")]
        [WebApiNotExposed]
        public int ApiRouteId { get; set; }

        [DataMember]
        [DALColumn(ColumnName = "controller")]
        [WebApiNotExposed]
        public string Controller { get; set; }

        /// <summary>
        /// The property is named Action but is filled from the "route" column.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        [DALColumn(ColumnName = "route")]
        public string Action { get; set; }

        public static List<Route> GetApiRoutesForUser(int schoolId, int userId)
        {
            var dp = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            var lst = cCBO.FillList<Route>(dp.GetApiRoutesForUser(userId));
            return lst;
        }

        /// <summary>
        /// Same steps as GetApiRoutesForUser, but through the provider's WhUser query.
        /// </summary>
        public static List<Route> GetApiRoutesForWhUser(int schoolId, int userId)
        {
            var dp = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            var lst = cCBO.FillList<Route>(dp.GetApiRoutesForWhUser(userId));
            return lst;
        }
    }
}
