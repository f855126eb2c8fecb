/*
 * Holds one ConnectionsType record (an id, a description and a sort order), each a field-backed
 * property tagged with a DALColumn name and DataMember, on a BaseObj subclass implementing
 * IConnectionsType.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;


namespace sellaRel.nAdmissions
{
	class ConnectionsType : BaseObj, IConnectionsType
	{
		/// <summary>
		/// Non-nullable, so an unset id reads as 0, not null.
		/// </summary>
		private int _connectionsTypeId;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("connections_type_id")]
		public int ConnectionsTypeId
		{
			get { return this._connectionsTypeId; }
			set { this._connectionsTypeId = value; }
		}

		private string _desc;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("description")]
		public string Desc
		{
			get { return this._desc; }
			set { this._desc = value; }
		}
		
		private int _sortOrder;
		[DALColumn("sort_order")]
		[System.Runtime.Serialization.DataMember]
		public int SortOrder
		{
			get { return this._sortOrder; }
			set { this._sortOrder = value; }
		}
	}
}
