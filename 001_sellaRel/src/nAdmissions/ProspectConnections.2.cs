/*
 * Stores a prospect's connections to people, such as a name, a maiden name, the dates attended and
 * the graduation year, with the connection type, the relationship type and any special
 * relationship as sub-objects. Reads and deletes are static calls that take ids. Create and update
 * override the BaseObj save hooks; both stamp last_modify_user_id and send the whole object to the
 * same ProspectConnectionsSave provider call.
 */
using System.Collections.Generic;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using clUtility = sellaRel.nTools.FileUtility;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets DataContract serialization handle the concrete classes behind the three
    /// interface-typed relationship properties.
    /// </summary>
    [KnownType(typeof(ConnectionsType))]
    [KnownType(typeof(SpecialRelType))]
    [KnownType(typeof(ConnectionsRelType))]
    public class ProspectConnections : BaseObj, IProspectConnections
    {
        int? _connectionsId;
        int _prospectInstanceId;
        string _name;
        string _maidenName;
        string _datesAttended;
        string _gradYear;
        string _comment;
        IConnectionsType _connectionsType;
        IConnectionsRelType _connectionsRelType;
        ISpecialRelType _specialRelType;

        #region Attributes and DB Columns
        /// <summary>
        /// Carries both the prospect_connections_id and pk column names.
        /// </summary>
        [DALColumn("prospect_connections_id")]
        [DataMember]
        [DALColumn("pk")]
        public int? ConnectionsId { get { return _connectionsId; } set { _connectionsId = value; } }
        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get { return _prospectInstanceId; } set { _prospectInstanceId = value; } }
        [DataMember]
        public string Name { get { return _name; } set { _name = value; } }
        [DataMember]
        [DALColumn("maiden_name")]
        public string MaidenName { get { return _maidenName; } set { _maidenName = value; } }
        [DataMember]
        [DALColumn("dates_attended")]
        public string DatesAttended { get { return _datesAttended; } set { _datesAttended = value; } }
        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear { get { return _gradYear; } set { _gradYear = value; } }
        [DataMember]
        public string Comment { get { return _comment; } set { _comment = value; } }
        /// <summary>
        /// The property is typed as an interface, so Json.NET writes a $type name here to rebuild
        /// the right class on reading; the two properties below work the same way.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ConnectionsType))]
        [DataMember]
        public IConnectionsType ConnectionsType { get { return _connectionsType; } set { _connectionsType = value; } }
        [DataMember]
        [DALSubInfo(typeof(ConnectionsRelType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IConnectionsRelType ConnectionsRelType { get { return _connectionsRelType; } set { _connectionsRelType = value; } }
        [DataMember]
        [DALSubInfo(typeof(SpecialRelType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public ISpecialRelType SpecialRelType { get { return _specialRelType; } set { _specialRelType = value; } }
        #endregion
       
        /// <summary>
        /// pk is passed to the provider unchanged, null included, and the rows that come back are
        /// filled into a list.
        /// </summary>
        public static List<ProspectConnections> ProspectConnectionsGet(int schoolId, int loggedInUserId, int prospectInstanceId, int? pk)
        {

            var dp = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAdmissions;
            return cCBO.FillList<ProspectConnections>(dp.ProspectConnectionsGet(prospectInstanceId, pk));

        }
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectConnections.CreateObject", cEnum.ActionType.Update);
            last_modify_user_id = loggedInUserId;
            // The id returned by the save is kept on the object and also returned.
            ConnectionsId = (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions).ProspectConnectionsSave(this);
            return ConnectionsId.Value;
        }
        /// <summary>
        /// Takes an id rather than an instance, so a delete needs no loaded record.
        /// </summary>
        public static void ProspectConnectionsDelete(int schoolId, int loggedInUserId, int connectionsId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectConnections.DeleteObject", cEnum.ActionType.Update);
            (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAdmissions).ProspectConnectionsDelete(connectionsId, loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectConnections.UpdateObject", cEnum.ActionType.Update);
            last_modify_user_id = loggedInUserId;
            (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions).ProspectConnectionsSave(this);
            // The save result is ignored and the existing ConnectionsId is returned, so an update
            // needs that id set; a null id throws at .Value.
            return ConnectionsId.Value;
        }
        /// <summary>
        /// Removes a historic connection by relationship id and user id; loggedInUserId goes only
        /// into the log entry.
        /// </summary>
        public static void HistoricConnectionsDelete(int schoolId, int loggedInUserId, int relId, int userId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "HistoricConnections.DeleteObject", cEnum.ActionType.Update);
            (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAdmissions).HistoricConnectionsDelete(relId, userId);
        }
        
    }
}
