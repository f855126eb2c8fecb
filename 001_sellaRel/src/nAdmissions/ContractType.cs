/*
 * Holds one ContractType record as an id, a name and a sort order, each a field-backed property
 * tagged with a DALColumn name and DataMember; it derives from BaseObj and implements
 * IContractType.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;


namespace sellaRel.nAdmissions
{
	class ContractType : BaseObj, IContractType
	{
		private int _contractTypeId;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("contract_type_id")]
		public int ContractTypeId
		{
			get { return this._contractTypeId; }
			set { this._contractTypeId = value; }
		}
		
		/// <summary>
		/// The property is named ContractTypeName, but its DALColumn name is "contract".
		/// </summary>
		private string _contractTypeName;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("contract")]
		public string ContractTypeName
		{
			get { return this._contractTypeName; }
			set { this._contractTypeName = value; }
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
