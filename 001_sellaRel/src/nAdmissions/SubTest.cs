/*
 * Subtest lookup row; ProspectTest builds one from test_subtype_id and subtest_name, while its
 * DALColumn tags list sub_test_id and short_description.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class SubTest : BaseObj, ISubTest
    {
        #region Properties
        [DataMember]
		[DALColumn("test_subtype_id")]
		[DALColumn("sub_test_id")]
		public int SubTestId { get; set; }

		[DALColumn("short_description")]
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		[DALColumn("sort_order")]
		public int SortOrder { get; set; }
		#endregion
	}
}
