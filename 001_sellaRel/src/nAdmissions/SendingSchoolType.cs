/*
 * Lookup row holding a nullable school type id and its name, tagged with the columns
 * si_adm_school_type_id and school_type.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class SendingSchoolType : BaseObj, ISendingSchoolType
    {
        #region Properties
        [DataMember]
		[DALColumn("si_adm_school_type_id")]
		public Nullable<int> SchoolTypeId { get; set; }

		[DALColumn("school_type")]
		[DataMember]
		public string Name { get; set; }
		#endregion
	}
}
