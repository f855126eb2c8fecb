using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nTools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// This class represents a prospect's score on a subtest from a test on the staff side.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Test))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectSubTest : BaseObj, IProspectSubTest
    {
        ///<summary>
        /// Gets or sets the user id.
        ///</summary>
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        public float? Score { get; set; }

        [DataMember]
        public float? Percentile { get; set; }

        [DataMember]
        public float? Scale { get; set; }

        [DataMember]
        public float? Stanie { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AttachmentFile))]
        public IAttachmentFile AttachmentFile { get; set; }

        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DataMember]
        [DALSubInfo(typeof(SubTest))]
        public quateBex.nBusObjInterfaces.nAdmissions.ISubTest SubTest { get; set; }

        /// <summary>
        /// Gets all subtest data associated with this test.
        /// </summary>
        /// <param name="schoolId">School Id number.</param>
        /// <param name="loggedInUserId">User Id number of the logged in user.</param>
        /// <param name="testId">Prospect test id.</param>
        /// <returns>List of subtests associated with the test.</returns>
        public static List<ProspectSubTest> ProspectSubTestGet(int schoolId, int loggedInUserId, int testId)
        {
            List<ProspectSubTest> the_tests = cCBO.FillList<ProspectSubTest>(DbProviderFactory.GetDbProvider(schoolId).ProspectSubTestGet(testId));

            return the_tests;
        }
    }
}
