/*
 * Lookup row pairing a nullable sending grade id and its label with an equivalent grade id, each
 * tied to a DALColumn name and exposed as a data member.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class SendingGrade : BaseObj, ISendingGrade
    {
        #region Properties
        [DataMember]
        [DALColumn("sending_grade_id")]
        public Nullable<int> SendingGradeId { get; set; }

		[DALColumn("sending_grade_label")]
		[DataMember]
		public string SendingGradeLabel { get; set; }

		[DALColumn("equivalent_grade_id")]
		[DataMember]
		public int EquivalentGradeId { get; set; }
		#endregion
	}
}
