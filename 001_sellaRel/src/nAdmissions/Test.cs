/*
 * Test lookup row; ProspectTest fills only TestId and TestName, from test_id and
 * short_description, leaving SortOrder at 0.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class Test : BaseObj, ITest
    {
        #region Properties
        [DataMember]
		[DALColumn("test_id")]
		public int TestId { get; set; }

		[DataMember]
		[DALColumn("short_description")]
		public string TestName { get; set; }

		[DataMember]
		[DALColumn("sort_order")]
		public int SortOrder { get; set; }
		#endregion
	}
}
