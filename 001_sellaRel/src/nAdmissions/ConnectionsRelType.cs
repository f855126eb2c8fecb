/*
 * Holds one ConnectionsRelType record as three plain properties, each backed by a private field
 * and tagged with a DALColumn name and DataMember; the class derives from BaseObj and implements
 * IConnectionsRelType.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;


namespace sellaRel.nAdmissions
{
	class ConnectionsRelType : BaseObj, IConnectionsRelType
	{
		/// <summary>
		/// Nullable, unlike SortOrder, so an unset id reads as null rather than 0.
		/// </summary>
		private int? _connectionsRelTypeId;
		[DALColumn("connections_rel_type_id")]
		[System.Runtime.Serialization.DataMember]
		public int? ConnectionsRelTypeId
		{
			get { return this._connectionsRelTypeId; }
			set { this._connectionsRelTypeId = value; }
		}
		
		private string _connRelDesc;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("conn_rel_description")]
		public string ConnRelDesc
		{
			get { return this._connRelDesc; }
			set { this._connRelDesc = value; }
		}
		
		private int _sortOrder;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("sort_order")]
		public int SortOrder
		{
			get { return this._sortOrder; }
			set { this._sortOrder = value; }
		}
	}
}
