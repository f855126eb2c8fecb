/*
 * Holds one InactiveStatusType record with a nullable id, a name and a nullable sort order, each a
 * field-backed property tagged with DALColumn names and DataMember.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;


namespace sellaRel.nAdmissions
{
	class InactiveStatusType : BaseObj, IInactiveStatusType
	{
		private int? _inactiveStatusTypeId;
		[DALColumn("inactive_status_type_id")]
		[System.Runtime.Serialization.DataMember]
		public int? InactiveStatusTypeId
		{
			get { return _inactiveStatusTypeId; }
			set { _inactiveStatusTypeId = value; }
		}
			
		/// <summary>
		/// This one property carries two DALColumn names, "short_description" and
		/// "inactive_reason", so both names point at the same field.
		/// </summary>
		private string _inactiveStatusTypeName;
        [DALColumn("short_description")]
        [DALColumn("inactive_reason")]
        [System.Runtime.Serialization.DataMember]
		public string InactiveStatusTypeName
		{
			get { return _inactiveStatusTypeName; }
			set { _inactiveStatusTypeName = value; }
		}
		
		private int? _sortOrder;
		[DALColumn("sort_order")]
		[System.Runtime.Serialization.DataMember]
		public int? SortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
	}
}
