/*
 * Maps one admissions sub-test row to an object and offers two static lookups that pick the
 * school's data provider and pass the test id through. Properties tagged with column names are
 * filled by cCBO.FillList from the provider's reader. SubTest lets one instance wrap another
 * sub-test, which is how AdmissionsTest.AdmissionsTestGet builds its child lists.
 */
using System.Collections.Generic;
using clEnum;
using sellaRel;
using quateBex;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.Administration;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace sellaRel.nAdmissionsTest
{
    /// <summary>
    /// Registers Administration.Test as a known type for data-contract serialization of this class.
    /// </summary>
    [KnownType(typeof(Administration.Test))]
    public class AdmissionsSubTest : BaseObj, IAdmissionsSubTest
    {
        int _SubTestId;
        /// <summary>
        /// Nullable because child_sort_order can be empty; AdmissionsTest.AdmissionsTestGet leaves
        /// it null when the column holds DBNull.
        /// </summary>
        int? _SortOrder;
        string _Description;
        int _InUse;
        IAdmissionsSubTest _SubTest;

        #region Public Properties - IAdmissionsSubTest values.
        [DALColumn("child_id")]
        [DataMember]
        public int SubTestId
        {
            get { return _SubTestId; }
            set { _SubTestId = value; }
        }

        [DALColumn("child_sort_order")]
        [DataMember]
        public int? SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [DALColumn("child_description")]
        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DALColumn("in_use")]
        [DataMember]
        public int InUse
        {
            get { return _InUse; }
            set { _InUse = value; }
        }

        /// <summary>
        /// Serialized with type names so the concrete class behind the interface is kept on a
        /// Json.NET round trip.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmissionsSubTest))]
        public IAdmissionsSubTest SubTest
        {
            get { return _SubTest; }
            set { _SubTest = value; }
        }
        #endregion

        #region BLLMethods

        public static List<AdmissionsSubTest> AdmissionsSubTestGet(int schoolId, int loggedInUserId, int testId)
        {
            // Returns one object per row the provider yields for testId; schoolId selects the
            // provider, and loggedInUserId is not used here.
            return cCBO.FillList<AdmissionsSubTest>(((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsSubTestGet(testId));
        }

        public static int AdmissionsSubTestInUse(int schoolId, int loggedInUserId, int testId)
        {
            return ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsSubTestInUse(testId);
        }
        #endregion
    }
}
