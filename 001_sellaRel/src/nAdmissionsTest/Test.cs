/*
 * Plain data holder for one admissions test as read from the data layer. Each property is tagged
 * with the column that fills it, and the class has no load or save logic of its own.
 */
using System.Web.Script.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissionsTest
{
    /// <summary>
    /// AdmissionsTestId is nullable, so a test not yet saved has no id. XMLList keeps the raw
    /// string from xml_list and is not parsed here.
    /// </summary>
    [DataContract]
    public class Test : BaseObj, IAdmissionsTest
    {
        #region Properties
        /// <summary>
        /// Gets or sets the admissions test id (known as test_id in DB).
        /// </summary>
        /// <value>The test id.</value>
        [DataMember]
        [DALColumn("test_id")]
        public int? AdmissionsTestId { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DALColumn("short_description")]
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
        /// <summary>
        /// Gets or sets the xml list.
        /// </summary>
        /// <value>The xml list.</value>
        [DataMember]
        [DALColumn("xml_list")]
        public string XMLList { get; set; }

        /// <summary>
        /// Gets or sets the in use indicator.
        /// </summary>
        /// <value>The in use indicator.</value>
        [DataMember]
        [DALColumn("in_use")]
        public int InUse { get; set; }
        #endregion
    }
}
