/*
 * Reads, saves and deletes the connection records attached to a prospect instance through the
 * database provider. Create and update both call ProspectConnectionsSave. Create stores the
 * returned value as the new ConnectionsId, while update returns the id already held. Deletion goes
 * through static methods that take ids, not through an instance.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nBlExceptions;

namespace sellaRel.nAdmissions
{
    [System.Runtime.Serialization.KnownType(typeof(ConnectionsType))]
    [System.Runtime.Serialization.KnownType(typeof(SpecialRelType))]
    [System.Runtime.Serialization.DataContract()]
    [System.Runtime.Serialization.KnownType(typeof(ConnectionsRelType))]
    public class ProspectConnections : BaseObj, IProspectConnections
    {
        #region IProspectConnections Members
        /// <summary>
        /// Either the "pk" or the "prospect_connections_id" column fills this id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [DALColumn("pk")]
        [DALColumn("prospect_connections_id")]
        public int? ConnectionsId { get; set; }

        [System.Runtime.Serialization.DataMember]        
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [DALColumn("maiden_name")]
        [System.Runtime.Serialization.DataMember]
        public string MaidenName { get; set; }

        [DALColumn("dates_attended")]
        [System.Runtime.Serialization.DataMember]
        public string DatesAttended { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Comment { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALSubInfo(typeof(ConnectionsType))]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public IConnectionsType ConnectionsType { get; set; }

        [DALSubInfo(typeof(ConnectionsRelType))]
        [System.Runtime.Serialization.DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public IConnectionsRelType ConnectionsRelType { get; set; }

        [DALSubInfo(typeof(SpecialRelType))]
        [System.Runtime.Serialization.DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public ISpecialRelType SpecialRelType { get; set; }

        #endregion

        /// <summary>
        /// The nullable pk is passed to the provider unchanged, and the rows are mapped into a
        /// list.
        /// </summary>
        public static List<ProspectConnections> ProspectConnectionsGet(int schoolId, int loggedInUserId, int prospectInstanceId, int? pk)
        {
                return cCBO.FillList<ProspectConnections>(DbProviderFactory.GetDbProvider(schoolId).ProspectConnectionsGet(prospectInstanceId, pk));

            
        }

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            // The value returned by the save becomes this record's id, and the method then returns
            // it.
            this.ConnectionsId = DbProviderFactory.GetDbProvider((int)school_id).ProspectConnectionsSave(this);
            return (int)this.ConnectionsId;

            
        }

        /// <summary>
        /// The logged-in user id is passed along with the connection id to the provider's delete.
        /// </summary>
        public static void ProspectConnectionsDelete(int schoolId, int loggedInUserId, int connectionsId)
        {
            DbProviderFactory.GetDbProvider((int)schoolId).ProspectConnectionsDelete(connectionsId, loggedInUserId);
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // The save result is not used here, and the id returned is the one the instance
            // already holds.
            this.last_modify_user_id = loggedInUserId;
            int retVal = DbProviderFactory.GetDbProvider((int)school_id).ProspectConnectionsSave(this);
            return (int)this.ConnectionsId;
        }

        /// <summary>
        /// Only relId and userId reach the provider; loggedInUserId is not passed on.
        /// </summary>
        public static void HistoricConnectionsDelete(int schoolId, int loggedInUserId, int relId, int userId)
        {
            DbProviderFactory.GetDbProvider((int)schoolId).HistoricConnectionsDelete(relId, userId);
        }
    }
}
