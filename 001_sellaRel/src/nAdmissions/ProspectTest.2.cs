/*
 * Loads and saves a prospect's admissions test results, each with optional sub-test scores and
 * attached files. ProspectTestGetAsList reads a flat result set from the school's data provider
 * and folds consecutive rows into ProspectTest objects: a change of "pk" starts a new test, and a
 * change of "test_subtype_id" adds a sub-test to the current one. Both public ProspectTestGet
 * overloads wrap that reader. CreateObject and UpdateObject record the modifying user, turn the
 * sub-tests into XML through GetSubTestsXML, and save through ProspectTestSave. After the save
 * they move or delete attachment files in "admissions\\test", using names prefixed with the test
 * score id.
 */
namespace sellaRel.nAdmissions
{
    #region USING
    using quateBex;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nAdmissions;
    using System.Xml.Linq;
    using System.Globalization;
    using System.Data;
    using sellaRel.nTools;
    
    #endregion USING

    #region BOProspectTestT class

    /// <summary>
    /// KnownType lets the data contract serializer resolve the concrete classes behind the
    /// interface-typed AttachmentFile and Test members and the sub-test list.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    [System.Runtime.Serialization.KnownType(typeof(Test))]
    [System.Runtime.Serialization.KnownType(typeof(ProspectSubTest))]
    public class ProspectTest : quateBex.BaseObj, IProspectTest
    {

        #region VARIABLES AND PROPERTIES


        /// <summary>
        /// The reader sets this only when "user_id" is not null; otherwise it stays 0.
        /// </summary>
        private int _userId;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("user_id")]
        public int UserId
        {
            get { return this._userId; }
            set { this._userId = value; }
        }

        /// <summary>
        /// Tagged with both "pk" and "test_score_id"; the reader fills it from "pk", and
        /// CreateObject overwrites it with the id returned by the save. Its text form prefixes
        /// attachment file names.
        /// </summary>
        private Nullable<int> _prospectTestId;
                [DALColumn("pk")]
        [DALColumn("test_score_id")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> TestScoreId
        {
            get { return this._prospectTestId; }
            set { this._prospectTestId = value; }
        }

        private Nullable<DateTime> _prospectTestDate;
                /// <summary>
                /// The reader fills this from "display_date", not "test_date".
                /// </summary>
                [DALColumn("test_date")]
        [DALColumn("display_date")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<DateTime> TestDate
        {
            get { return this._prospectTestDate; }
            set { this._prospectTestDate = value; }
        }

        private Nullable<double> _overallScore;
                [DALColumn("overall_score")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<double> OverallScore
        {
            get { return this._overallScore; }
            set { this._overallScore = value; }
        }

        private Nullable<DateTime> _registeredDate;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("registered_date")]
        public Nullable<DateTime> RegisteredDate
        {
            get { return this._registeredDate; }
            set { this._registeredDate = value; }
        }

        private string _registeredLocation;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("registered_location")]
        public string RegisteredLocation
        {
            get { return this._registeredLocation; }
            set { this._registeredLocation = value; }
        }

        private Nullable<int> _proctorBy;
                [DALColumn("proctor_id")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ProctorBy
        {
            get { return this._proctorBy; }
            set { this._proctorBy = value; }
        }

        private string _proctorByOther;
                [DALColumn("proctor_other")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProctorByOther
        {
            get { return this._proctorByOther; }
            set { this._proctorByOther = value; }
        }

        private Nullable<bool> _rescheduled;
               /// <summary>
               /// Has no DALColumn tag, yet the reader still sets it from the "rescheduled" column.
               /// </summary>
               [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> Rescheduled
        {
            get { return this._rescheduled; }
            set { this._rescheduled = value; }
        }

        private Nullable<bool> _noShow;
               [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("no_show")]
        public Nullable<bool> NoShow
        {
            get { return this._noShow; }
            set { this._noShow = value; }
        }

        private Nullable<int> _checkitemId;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("checklist_item_id")]
        public Nullable<int> ChecklistItemId
        {
            get { return this._checkitemId; }
            set { this._checkitemId = value; }
        }

        private Nullable<int> _checklistStatusId;
                [DALColumn("checklist_item_status")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ChecklistItemStatus
        {
            get { return this._checklistStatusId; }
            set { this._checklistStatusId = value; }
        }

        private string _checklistStatusDesc;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("checklist_status_description")]
        public string ChecklistStatusDesc
        {
            get { return this._checklistStatusDesc; }
            set { this._checklistStatusDesc = value; }
        }

        private Nullable<DateTime> _checkDateTime;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("checklist_status_date")]
        public Nullable<DateTime> ChecklistStatusDate
        {
            get { return this._checkDateTime; }
            set { this._checkDateTime = value; }
        }

        private Nullable<int> _prospectInstanceId;
                [DALColumn("prospect_instnace_id")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ProspectInstanceId
        {
            get { return this._prospectInstanceId; }
            set { this._prospectInstanceId = value; }
        }

        /// <summary>
        /// JSON TypeNameHandling.Objects writes the type name, so an interface-typed value can be
        /// rebuilt on deserialization. The reader always creates an instance, and the save methods
        /// replace null with an empty one.
        /// </summary>
        private IAttachmentFile _attachemntFile;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [Newtonsoft.Json.JsonPropertyAttribute(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AttachmentFile))]
        public IAttachmentFile AttachmentFile
        {
            get { return this._attachemntFile; }
            set { this._attachemntFile = value; }
        }

        private string _comment;
                /// <summary>
                /// Has no DALColumn tag; the reader fills it from "comment".
                /// </summary>
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment
        {
            get { return this._comment; }
            set { this._comment = value; }
        }

        private ITest _test;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALSubInfo(typeof(Test))]
        [Newtonsoft.Json.JsonPropertyAttribute(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public ITest Test
        {
            get { return this._test; }
            set { this._test = value; }
        }

        /// <summary>
        /// Stays null until the reader meets a row with a sub-test; GetSubTestsXML returns null in
        /// that case.
        /// </summary>
        private List<ProspectSubTest> _prospectSubTests;
                [global::System.Runtime.Serialization.DataMemberAttribute()]
        [DALSubInfo(typeof(ProspectSubTest))]
        [Newtonsoft.Json.JsonPropertyAttribute(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public List<ProspectSubTest> ProspectSubTests
        {
            get { return this._prospectSubTests; }
            set { this._prospectSubTests = value; }
        }

        #endregion VARIABLES AND PROPERTIES

        #region CONSTRUCTORS

        public ProspectTest()
            : base()
        {

        }

        #endregion CONSTRUCTORS


        #region CRUD METHODS

        /// <summary>
        /// Passes a null testScoreId, so it returns every test the provider gives for userId, or an
        /// empty list.
        /// </summary>
        public static List<ProspectTest> ProspectTestGet(int schoolId, int loggedInUserId, int userId)
        {
            List<ProspectTest> lstTest = ProspectTestGetAsList(schoolId, loggedInUserId, userId, null);
            return lstTest;
        }

        /// <summary>
        /// Never returns null: with no rows it gives a fresh ProspectTest whose nullable fields are
        /// all null; otherwise it gives the first test read.
        /// </summary>
        public static ProspectTest ProspectTestGet(int schoolId, int loggedInUserId, int userId, int testScoreId)
        {
            List<ProspectTest> lstTest = ProspectTestGetAsList(schoolId, loggedInUserId, userId, testScoreId);
            ProspectTest test = new ProspectTest();
            if (lstTest != null && lstTest.Count > 0)
                test = lstTest[0];
            return test;
        }

        /// <summary>
        /// Merges only adjacent rows. Rows (pk 5, subtype 1), (5, 2), (7, 1) give two tests: test 5
        /// with sub-tests 1 and 2, then test 7 with sub-test 1. The disposing using block closes
        /// the reader even if a cast throws partway through.
        /// </summary>
        private static List<ProspectTest> ProspectTestGetAsList(int schoolId, int loggedInUserId, int userId, Nullable<int> testScoreId)
        {
            List<ProspectTest> lstProspectTest = new List<ProspectTest>();

            using (IDataReader dr = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectTestGet(testScoreId, userId))
            {
                // Zero marks "nothing seen yet", so the first row with a non-zero pk always starts
                // a test.
                var prev_id = 0;
                var prev_subtype = 0;
                ProspectTest pt = null;
                while (dr.Read())
                {
                    // DBNull.ToString() yields an empty string, so this check skips a new test
                    // when the key is null.
                    if (!string.IsNullOrEmpty(dr["pk"].ToString()) && prev_id != (int)dr["pk"])
                    {
                        pt = new ProspectTest();
                        // Resetting here lets a new test's first sub-test be added even when it
                        // has the same subtype id as the last sub-test of the previous test.
                        prev_subtype = 0;
                        pt.TestScoreId = (int)dr["pk"];
                        pt.TestDate = dr["display_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["display_date"]);
                        if (!DBNull.Value.Equals(dr["overall_score"]))
                            pt.OverallScore = Convert.ToDouble(dr["overall_score"]);
                        pt.RegisteredDate = dr["registered_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["registered_date"]);
                        // ToString on DBNull gives "", so the text fields come back as empty
                        // strings rather than null.
                        pt.RegisteredLocation = dr["registered_location"].ToString();
                        if (!DBNull.Value.Equals(dr["proctor_id"]))
                            pt.ProctorBy = Convert.ToInt32(dr["proctor_id"]);
                        pt.ProctorByOther = dr["proctor_other"].ToString();
                        if (!DBNull.Value.Equals(dr["rescheduled"]))
                            pt.Rescheduled = Convert.ToBoolean(dr["rescheduled"]);
                        if (!DBNull.Value.Equals(dr["no_show"]))
                            pt.NoShow = Convert.ToBoolean(dr["no_show"]);
                        pt.Comment = dr["comment"].ToString();

                        // An attachment object is always attached, so callers can read Attachment
                        // without a null check; Attachment itself stays unset when the column is
                        // null.
                        var at = new AttachmentFile();
                        if (!DBNull.Value.Equals(dr["attachment"]))
                            at.Attachment = dr["attachment"].ToString();
                        pt.AttachmentFile = at;

                        if (!DBNull.Value.Equals(dr["checklist_item_id"]))
                            pt.ChecklistItemId = Convert.ToInt32(dr["checklist_item_id"]);
                        if (!DBNull.Value.Equals(dr["checklist_item_status"]))
                            pt.ChecklistItemStatus = Convert.ToInt32(dr["checklist_item_status"]);
                        pt.ChecklistStatusDesc = dr["checklist_status_description"].ToString();

                        if (!DBNull.Value.Equals(dr["prospect_instance_id"]))
                            pt.ProspectInstanceId = Convert.ToInt32(dr["prospect_instance_id"]);

                        if (!DBNull.Value.Equals(dr["user_id"]))
                            pt.UserId = Convert.ToInt32(dr["user_id"]);
                        // The direct (int) cast unboxes, so "test_id" must come back as a non-null
                        // Int32 for every test row.
                        Test switem = new Test();
                        switem.TestId = (int)dr["test_id"];
                        switem.TestName = dr["short_description"].ToString();
                        pt.Test = switem;
                        lstProspectTest.Add(pt);
                    }

                    // Repeated rows with the same subtype for the current test add just one entry,
                    // because only a change from the previous row's subtype adds another.
                    if (!string.IsNullOrEmpty(dr["test_subtype_id"].ToString()) && prev_subtype != (int)dr["test_subtype_id"])
                    {
                        if (pt.ProspectSubTests == null)
                        {
                            pt.ProspectSubTests = new List<ProspectSubTest>();
                        }
                        SubTest st = new SubTest();
                        st.SubTestId = (int)dr["test_subtype_id"];
                        st.Name = dr["subtest_name"].ToString();
                        ProspectSubTest psub = new ProspectSubTest();
                        psub.SubTest = st;
                        // These (float) casts unbox, so they succeed only when the provider
                        // returns System.Single values for the score columns.
                        if (!DBNull.Value.Equals(dr["score"]))
                            psub.Score = (float)dr["score"];
                        if (!DBNull.Value.Equals(dr["percentile"]))
                            psub.Percentile = (float)dr["percentile"];
                        if (!DBNull.Value.Equals(dr["scale"]))
                            psub.Scale = (float)dr["scale"];
                        if (!DBNull.Value.Equals(dr["stanie"]))
                            psub.Stanie = (float)dr["stanie"];
                        psub.Comment = dr["subtest_comment"].ToString();

                        var at = new AttachmentFile();
                        if (!DBNull.Value.Equals(dr["subtest_attachment"]))
                            at.Attachment = dr["subtest_attachment"].ToString();
                        psub.AttachmentFile = at;

                        pt.ProspectSubTests.Add(psub);
                    }
                    // Both keys are stored after both branches so the next row compares against
                    // this one; a null subtype is stored as 0.
                    prev_id = (int)dr["pk"];
                    prev_subtype = (dr["test_subtype_id"] != DBNull.Value) ? (int)dr["test_subtype_id"] : 0;
                }
            }
            return lstProspectTest;
        }

        /// <summary>
        /// The provider returns the new key, which becomes TestScoreId. The upload is moved only
        /// after the save because its target name needs that id: id 42 and Attachment "scores.pdf"
        /// give "42_scores.pdf". The Attachment property itself is not prefixed here.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ProspectTest.CreateObject", cEnum.ActionType.Update);
            this.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null ){
                this.AttachmentFile = new AttachmentFile();
            }

            this.TestScoreId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(this.school_id.Value)).ProspectTestSave(this, GetSubTestsXML());
            // The move runs only when both a file name and a temporary upload are present, so a
            // create without a new upload leaves files untouched.
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                FileUtility fu = new FileUtility(this.school_id.Value, loggedInUserId, null);
                fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.TestScoreId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\test");
            }
            return this.TestScoreId.Value;
        }

        /// <summary>
        /// Logs the action, then passes testScoreId, userId and the acting user to the provider; no
        /// attachment files are touched here.
        /// </summary>
        public static void ProspectTestDelete(int schoolId, int loggedInUserId, int testScoreId, int userId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectTest.DeleteObject", cEnum.ActionType.Update);
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectTestDelete(testScoreId, userId, loggedInUserId);
        }

        /// <summary>
        /// Unlike CreateObject, this prefixes Attachment with the id before saving, so the stored
        /// name matches the file moved later. For example, with id 42, a pending upload and
        /// "a.pdf", Attachment becomes "42_a.pdf". A name already starting with "42_" stays as it
        /// is.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ProspectTest.UpdateObject", cEnum.ActionType.Update);

            this.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null) {
                this.AttachmentFile = new AttachmentFile();
            }

            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // The prefix is added only for a new upload (AttachmentTemp set), so an existing
                // stored name without a prefix is saved unchanged.
                if (!this.AttachmentFile.Attachment.StartsWith(this.TestScoreId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = this.TestScoreId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(this.school_id.Value)).ProspectTestSave(this, GetSubTestsXML());
            // File work happens only after the record is saved, and only when there is a file to
            // add or one to remove.
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility fu = new FileUtility(this.school_id.Value, loggedInUserId, null);
                // Deletion runs before the move, so when the removed and new names are the same,
                // the freshly moved file is not the one deleted.
                if (!string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // Applies the same "<id>_" prefix rule as the upload name, so the stored or
                    // bare name of the old file both map to its file on disk.
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(this.TestScoreId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = this.TestScoreId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    fu.fileFuncs.DeleteFile("admissions\\test", this.AttachmentFile.AttachmentRemove);
                }
                if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    // Attachment already holds its prefixed name from the step before the save, so
                    // it is moved under exactly the name stored with the record.
                    fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\test");
                }
            }
            // Returns the id the object already had; the save's return value is not used on
            // update.
            return this.TestScoreId.Value;
        }

        /// <summary>
        /// Builds XML such as &lt;DATA&gt;&lt;ITEM test_subtype_id="3" score="12.5"
        /// /&gt;&lt;/DATA&gt;, one ITEM per sub-test. Null scores are left out as attributes, and
        /// the invariant culture keeps "12.5" even under a comma-decimal culture. An empty list
        /// gives "&lt;DATA /&gt;"; a null list gives null.
        /// </summary>
        private string GetSubTestsXML()
        {
            XElement root = new XElement("DATA");
            if (this.ProspectSubTests != null)
            {
                XElement xe;
                foreach (ProspectSubTest psub in this.ProspectSubTests)
                {
                    xe = new XElement("ITEM");
                    xe.SetAttributeValue("test_subtype_id", psub.SubTest.SubTestId.ToString(CultureInfo.InvariantCulture));
                    if (psub.Score != null)
                        xe.SetAttributeValue("score", psub.Score.Value.ToString(CultureInfo.InvariantCulture));
                    if (psub.Percentile != null)
                        xe.SetAttributeValue("percentile", psub.Percentile.Value.ToString(CultureInfo.InvariantCulture));
                    if (psub.Scale != null)
                        xe.SetAttributeValue("scale", psub.Scale.Value.ToString(CultureInfo.InvariantCulture));
                    if (psub.Stanie != null)
                        xe.SetAttributeValue("stanie", psub.Stanie.Value.ToString(CultureInfo.InvariantCulture));
                    root.Add(xe);
                }
                return root.ToString();
            }
            else
            {
                return null;
            }
        }

        #endregion CRUD METHODS
    }

    #endregion BOProspectT class

}
