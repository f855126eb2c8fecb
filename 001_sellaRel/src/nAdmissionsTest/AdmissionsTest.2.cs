/*
 * Holds an admissions test with its sub-tests and routes reads, saves and deletes through the
 * school's data provider. With no test id, AdmissionsTestGet maps each row straight to a test.
 * With an id, it folds a joined result set of one row per test and child pair into tests that each
 * carry a list of wrapped sub-tests. CreateObject and UpdateObject are BaseObj overrides; both
 * stamp the modifying user and then call the same save routine.
 */
using System;
using System.Collections.Generic;
using clEnum;
using System.Data.SqlClient;
using System.Data;
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces.Administration;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace sellaRel.nAdmissionsTest
{
    public class AdmissionsTest : BaseObj, IAdmissionsTest
    {
        #region Local Variables
        int? _AdmissionstestId;
        string _Description;
        string _XMLList;
        int _SortOrder;
        int _InUse;
        IAdmissionsTest _Test;
        List<AdmissionsSubTest> _AdmissionsSubTest;
        #endregion

        #region Public Properties - IAdmissionsTest values.
        [DataMember]
        [DALColumn("pk")]
        public int? AdmissionsTestId
        {
            get { return _AdmissionstestId; }
            set { _AdmissionstestId = value; }
        }

        [DataMember]
        [DALColumn("short_description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataMember]
        [DALColumn("xml_list")]
        public string XMLList
        {
            get { return _XMLList; }
            set { _XMLList = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [DALColumn("in_use")]
        [DataMember]
        public int InUse
        {
            get { return _InUse; }
            set { _InUse = value; }
        }

        [DataMember]
        [DALSubInfo(typeof(Administration.Test))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAdmissionsTest Test
        {
            get { return _Test; }
            set { _Test = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmissionsSubTest))]
        public List<AdmissionsSubTest> AdmissionsSubTests
        {
            get { return _AdmissionsSubTest; }
            set { _AdmissionsSubTest = value; }
        }
        #endregion

        #region BLLMethods

        public static List<AdmissionsTest> AdmissionsTestGet(int schoolId, int loggedInUserId, int? testId)
        {
            if (testId == null)
            {
                // Null id: rows are mapped by cCBO.FillList instead of going through the grouping
                // loop below.
                return cCBO.FillList<AdmissionsTest>(((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsTestGet(testId));
            }
            else
            {
                List<AdmissionsTest> testList = new List<AdmissionsTest>();
                IDataReader reader = ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsTestGet(testId);
                try
                {
                    //Variables to hold the the current loop's pk values. 
                    int tmpTestId = 0;
                    // These hold the previous row's keys; a new test or child starts only when the
                    // current row's key differs, so consecutive rows sharing a pk fold into one
                    // test.
                    int tmpChildId = 0;
                    AdmissionsTest t = null;
                    while (reader.Read())
                    {
                        // Example: rows (pk 5, child 10), (5, 11) and (7, 12) give test 5 with
                        // sub-tests 10 and 11, then test 7 with sub-test 12. A row with an empty
                        // pk starts no test.
                        if (!string.IsNullOrEmpty(reader["pk"].ToString()) && tmpTestId != (int)reader["pk"])
                        {
                            t = new AdmissionsTest();
                            t.AdmissionsTestId = (int)reader["pk"];
                            t.Description = reader["short_description"].ToString();
                            testList.Add(t);

                        }

                        // A child row attaches to the most recently started test t.
                        if (!string.IsNullOrEmpty(reader["child_id"].ToString()) && tmpChildId != (int)reader["child_id"])
                        {
                            if (t.AdmissionsSubTests == null)
                            {
                                t.AdmissionsSubTests = new List<AdmissionsSubTest>();
                            }
                            AdmissionsSubTest subTest = new AdmissionsSubTest();
                            subTest.SubTestId = (int)reader["child_id"];
                            subTest.Description = reader["child_description"].ToString();
                            // The sort order is set only when the column is not DBNull, because
                            // casting DBNull to int would throw; otherwise it stays null.
                            if(!DBNull.Value.Equals(reader["child_sort_order"]))
                                subTest.SortOrder = (int)reader["child_sort_order"];
                            // Each sub-test is wrapped: the outer AdmissionsSubTest holds only
                            // SubTest, and the id, description and sort order live on the inner
                            // object.
                            AdmissionsSubTest test = new AdmissionsSubTest();
                            test.SubTest = subTest;
                            t.AdmissionsSubTests.Add(test);
                        }

                        //Update current loop values
                        tmpTestId = (int)reader["pk"];
                        // A null child_id is recorded as 0 so the next row's comparison still has
                        // a number to compare.
                        tmpChildId = (reader["child_id"] != DBNull.Value ? (int)reader["child_id"] : 0);
                    }
                }
                finally
                {
                    // The reader is disposed in finally, so it is released even if a cast above
                    // throws.
                    if (reader != null)
                        reader.Dispose();
                }
                return testList;
            }
        }

        public static int AdmissionsTestInUse(int schoolId, int loggedInUserId, int testId)
        {
            // Returns the provider's integer result for testId unchanged.
            return ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsTestInUse(testId);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id must have a value, because .Value throws InvalidOperationException on a
            // null nullable.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmissionsTest.CreateObject", cEnum.ActionType.Standard);
            // The modifying user is set before the save, so the provider receives it along with
            // the object.
            last_modify_user_id = loggedInUserId;
            // The save returns the new key, which is stored on the object and returned to the
            // caller.
            AdmissionsTestId = ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(school_id.Value)).AdmissionsTestSave(this);
            return AdmissionsTestId.Value; 
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AdmissionsTest.UpdateObject", cEnum.ActionType.Standard);
            last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(school_id.Value)).AdmissionsTestSave(this);
            // The save's return value is not used here; the existing key is returned instead, so
            // AdmissionsTestId must already be set.
            return AdmissionsTestId.Value;
        }

        public static void AdmissionsTestDelete(int schoolId, int loggedInUserId, int testId)
        {
            // The action is logged before the delete runs, so it is recorded even if the delete
            // then fails.
            cLogger.LogBLAction(schoolId, loggedInUserId, "AdmissionsTest.DeleteObject", cEnum.ActionType.Standard);
            ((IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId)).AdmissionsTestDelete(testId);
        }
        #endregion
    }
}
