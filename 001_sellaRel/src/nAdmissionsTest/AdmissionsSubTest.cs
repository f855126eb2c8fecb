using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAdmissionsTest
{
    [DataContract]
    [KnownType(typeof(Test))]
    public class AdmissionsSubTest : BaseObj, IAdmissionsSubTest
    {
        #region Properties

        [DALColumn("child_id")]
        [DataMember]
        public Int32 SubTestId { get; set; }

        [DALColumn("child_sort_order")]
        [DataMember]
        public Int32? SortOrder { get; set; }

        [DALColumn("child_description")]
        [DataMember]
        public String Description { get; set; }

        [DALColumn("in_use")]
        [DataMember]
        public Int32 InUse { get; set; }

        [DALSubInfo(typeof(AdmissionsSubTest))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAdmissionsSubTest SubTest { get; set; }
        #endregion

        #region Methods
        #region BL static methods
        /// <summary>
        /// Gets a list of AdmissionsSubTest
        /// </summary>
        /// <param name="schoolId">the id of the school</param>
        /// <param name="loggedInUserId">the id of the logged in user</param>
        /// <param name="testId">id of the test to look for subtests with that test id</param>
        public static List<AdmissionsSubTest> AdmissionsSubTestGet(Int32 schoolId, Int32 loggedInUserId, Int32 testId)
        {
            return cCBO.FillList<AdmissionsSubTest>(DbProviderFactory.GetDbProvider(schoolId).AdmissionsSubTestGet(testId));
        }

        /// <summary>
        /// Determines if AdmissionsSubTest is already in use
        /// </summary>
        /// <param name="schoolId">the id of the school</param>
        /// <param name="loggedInUserId">the id of the logged in user</param>
        /// <param name="testId">testId to look for</param>
        /// <returns>returns an integer if the test is in use</returns>
        public static Int32 AdmissionsSubTestInUse(Int32 schoolId, Int32 loggedInUserId, Int32 testId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).AdmissionsSubTestInUse(testId);
        }
        #endregion

        #endregion
    }
}
