/*
 * Lookup row for a special relationship type: a nullable id, a description and a sort order, each
 * tied to one column name and exposed as a data member.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class SpecialRelType : BaseObj, ISpecialRelType
    {
        #region Properties
        [DataMember]
		[DALColumn("special_relationship_id")]
		public Nullable<int> SpecialRelId { get; set; }
        
		[DataMember]
		[DALColumn("spec_rel_description")]
		public string SpecRelDesc { get; set; }

		[DALColumn("sort_order")]
		[DataMember]
		public int SortOrder { get; set; }
		#endregion
	}
}
