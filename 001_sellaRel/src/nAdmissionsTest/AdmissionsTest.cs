using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsTest;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAdmissionsTest
{
    [DataContract]
    public class AdmissionsTest : BaseObj, IAdmissionsTest
    {
        #region Properties

        [DataMember]
        [DALColumn("pk")]
        public Int32? AdmissionsTestId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public String Description { get; set; }

        [DALColumn("xml_list")]
        [DataMember]
        public String XMLList { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DALColumn("in_use")]
        [DataMember]
        public Int32 InUse { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(Test))]
        public IAdmissionsTest Test { get; set; }

        [DALSubInfo(typeof(AdmissionsSubTest))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<AdmissionsSubTest> AdmissionsSubTests { get; set; }
        #endregion

        #region Methods
        #region BL static methods
        /// <summary>
        /// Gets a list of AdmissionsTest
        /// </summary>
        /// <param name="schoolId">The id of the school</param>
        /// <param name="loggedInUserId">The id of the user logged in</param>
        /// <param name="testId">optional param to filter by testID</param>
        /// <returns>returns a list of AdmissionsTest</returns>
        public static List<AdmissionsTest> AdmissionsTestGet(Int32 schoolId, Int32 loggedInUserId, Int32? testId)
        {
            if (testId==null)
            {
                return cCBO.FillList<AdmissionsTest>(DbProviderFactory.GetDbProvider(schoolId).AdmissionsTestGet(testId));
            }
            else
            {
                List<AdmissionsTest> admissionsTests = new List<AdmissionsTest>();
                using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).AdmissionsTestGet(testId))
                {
                    int prevId = 0;
                    int prevChildId = 0;
                    AdmissionsTest at = null;
                    // Loop through our list.
                    while (dr.Read())
                    {
                        //Check for a new admissions test.
                        if (!String.IsNullOrEmpty(dr["pk"].ToString()) && prevId != (int)dr["pk"])
                        {
                            at = new AdmissionsTest();
                            at.AdmissionsTestId = (int)dr["pk"];
                            at.Description = dr["short_description"].ToString();
                            admissionsTests.Add(at);
                        }

                        if (!String.IsNullOrEmpty(dr["child_id"].ToString()) && prevChildId != (int)dr["child_id"])
                        {
                            //Check for a new admissions subtest.
                            if (at.AdmissionsSubTests == null)
                            {
                                at.AdmissionsSubTests = new List<AdmissionsSubTest>();
                            }
                            AdmissionsSubTest test = new AdmissionsSubTest();
                            test.SubTestId = (int) dr["child_id"];
                            test.Description = dr["child_description"].ToString();
                            if (!DBNull.Value.Equals(dr["child_sort_order"]))
                            {
                                test.SortOrder = (int)dr["child_sort_order"];
                            }
                            test.InUse = (int) dr["in_use"];

                            AdmissionsSubTest admissionsSubTest = new AdmissionsSubTest();
                            admissionsSubTest.SubTest = test;
                            at.AdmissionsSubTests.Add(admissionsSubTest);
                        }

                        //Mark our previous Id's for comparison with the next in the list.
                        prevId = (int) dr["pk"];
                        prevChildId = dr["child_id"] != DBNull.Value ? (int)dr["child_id"] : 0;
                    }
                }
                return admissionsTests;
            }
        }

        /// <summary>
        /// Determines if an AdmissionsTest is already in use
        /// </summary>
        /// <param name="schoolId">the id of the school</param>
        /// <param name="loggedInUserId">the id of the logged in user</param>
        /// <param name="testId">the id of the test to look for</param>
        /// <returns>returns an integer if the test is in use</returns>
        public static Int32 AdmissionsTestInUse(Int32 schoolId, Int32 loggedInUserId, Int32 testId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).AdmissionsTestInUse(testId);
        }
        #endregion
        #region Override BaseObject methods
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;

            AdmissionsTestId = DbProviderFactory.GetDbProvider(school_id.Value).AdmissionsTestSave(this);

            return (int)AdmissionsTestId;
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;

			var admissionsTestDP = DbProviderFactory.GetDbProvider(school_id.Value);
            
			admissionsTestDP.AdmissionsTestSave(this);            

            return (int)AdmissionsTestId;
        }

        #endregion

        /// <summary>
        /// Deletes an AdmissionsTest
        /// </summary>
        /// <param name="schoolId">the id of the school</param>
        /// <param name="loggedInUserId">the id of the logged in user</param>
        /// <param name="testId">id of the test to delete</param>
        public static void AdmissionsTestDelete(Int32 schoolId, Int32 loggedInUserId, Int32 testId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AdmissionsTestDelete(testId);
        }
        #endregion
    }
}
