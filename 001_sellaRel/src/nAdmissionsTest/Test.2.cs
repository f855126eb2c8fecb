/*
 * Data object for an admissions test row, mapping the test id, description, sort order, XML list
 * text and in-use flag from the columns named in its DALColumn attributes, and exposed through
 * IAdmissionsTest.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using System.Runtime.Serialization;
namespace sellaRel.nAdmissionsTest
{
    internal class Test : BaseObj, IAdmissionsTest
    {
        [DataMember]
        [DALColumn("test_id")]
        public int? AdmissionsTestId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("xml_list")]
        public string XMLList { get; set; }

        [DataMember]
        [DALColumn("in_use")]
        public int InUse { get; set; }
    }
}
