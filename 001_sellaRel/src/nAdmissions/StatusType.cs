/*
 * Status type lookup row with a nullable id and sort order and a name from short_description; the
 * id is tagged with two column names, status_type_id and status.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class StatusType : BaseObj, IStatusType
    {
        #region Properties
        [DataMember]
		[DALColumn("status_type_id")]
		[DALColumn("status")]
		public Nullable<int> StatusTypeId { get; set; }

		[DataMember]
		[DALColumn("short_description")]
		public string StatusTypeName { get; set; }

		[DALColumn("sort_order")]
		[DataMember]
		public Nullable<int> SortOrder { get; set; }
		#endregion
	}
}
