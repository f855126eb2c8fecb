/*
 * Holds one FinAidDecisionType record: an id, a name and a sort order as field-backed properties
 * tagged with DALColumn names and DataMember, on a BaseObj subclass implementing
 * IFinAidDecisionType.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;

namespace sellaRel.nAdmissions
{
   class FinAidDecisionType : BaseObj, IFinAidDecisionType
	{
		private int _decisionTypeId;
	    [DALColumn("si_adm_finaid_decision_type_id")]
	    [System.Runtime.Serialization.DataMember]
		public int DecisionTypeId
		{
			get { return this._decisionTypeId; }
			set { this._decisionTypeId = value; }
		}
		
		/// <summary>
		/// Named DecisionTypeName, but its DALColumn name is "description", so searches by column
		/// name must use that word.
		/// </summary>
		private string _decisionTypeName;
	    [System.Runtime.Serialization.DataMember]
	    [DALColumn("description")]
		public string DecisionTypeName
		{
			get { return this._decisionTypeName; }
			set { this._decisionTypeName = value; }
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
