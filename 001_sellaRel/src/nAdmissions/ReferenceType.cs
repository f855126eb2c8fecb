/*
 * Reference type lookup row with an id, a display name taken from short_description and a sort
 * position, serialized as a data contract.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class ReferenceType : BaseObj, IReferenceType
    {
        #region Properties
        [DataMember]
		[DALColumn("reference_type_id")]
		public int ReferenceTypeId { get; set; }
        
		[DALColumn("short_description")]
		[DataMember]
		public string ReferenceTypeName { get; set; }

		[DataMember]
		[DALColumn("sort_order")]
		public int SortOrder { get; set; }
		#endregion
	}
}
