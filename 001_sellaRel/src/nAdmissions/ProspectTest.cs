/*
 * Loads, saves and deletes a user's admission test scores, each with an optional attachment and a
 * list of per-subtest scores. Both public getters go through ProspectTestGetAsList, which reads
 * joined rows from the school's admissions provider and folds them into one ProspectTest per
 * score, building its Test and ProspectSubTests from the same rows. CreateObject and UpdateObject
 * override BaseObj hooks: they set the modifying user, pass the object and GetSubTestsXML output
 * to ProspectTestSave, then move or delete attachment files under admissions\test, using the score
 * id as a file-name prefix.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using sellaRel.nTools;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType names the concrete Test, ProspectSubTest and AttachmentFile classes so
    /// DataContractSerializer can handle them behind the interface-typed members.
    /// </summary>
    [DataContract]
	[KnownType(typeof(Test))]
	[KnownType(typeof(ProspectSubTest))]
	[KnownType(typeof(AttachmentFile))]
    public class ProspectTest : BaseObj, IProspectTest
    {

        #region Properties
		[DALColumn("user_id")]
		[DataMember]
		public int UserId { get; set; }

        /// <summary>
        /// ProspectTestGetAsList fills this from pk rather than through the attributes; on a new
        /// object it stays null until CreateObject stores the id returned by the save.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
		[DALColumn("test_score_id")]
        public Nullable<int> TestScoreId { get; set; }

		[DALColumn("display_date")]
		[DataMember]
		[DALColumn("test_date")]
		public Nullable<DateTime> TestDate { get; set; }

		[DataMember]
		[DALColumn("overall_score")]
		public Nullable<double> OverallScore { get; set; }
		
		[DataMember]
		[DALColumn("registered_date")]
		public Nullable<DateTime> RegisteredDate { get; set; }

		[DALColumn("registered_location")]
		[DataMember]
		public string RegisteredLocation { get; set; }

		[DataMember]
		[DALColumn("proctor_id")]
		public Nullable<int> ProctorBy { get; set; }

		[DALColumn("proctor_other")]
		[DataMember]
		public string ProctorByOther { get; set; }

		/// <summary>
		/// Has no DALColumn, yet ProspectTestGetAsList still fills it from the rescheduled column,
		/// leaving null when that column is DBNull.
		/// </summary>
		[DataMember]
		public Nullable<bool> Rescheduled { get; set; }

		[DALColumn("no_show")]
		[DataMember]
		public Nullable<bool> NoShow { get; set; }

		[DALColumn("checklist_item_id")]
		[DataMember]
		public Nullable<int> ChecklistItemId { get; set; }

		[DALColumn("checklist_item_status")]
		[DataMember]
		public Nullable<int> ChecklistItemStatus { get; set; }

		[DALColumn("checklist_status_description")]
		[DataMember]
		public string ChecklistStatusDesc { get; set; }

		/// <summary>
		/// ProspectTestGetAsList never assigns this, so objects from the getters here leave it
		/// null.
		/// </summary>
		[DALColumn("checklist_status_date")]
		[DataMember]
		public Nullable<DateTime> ChecklistStatusDate { get; set; }

		[DALColumn("prospect_instnace_id")]
		[DataMember]
		public Nullable<int> ProspectInstanceId { get; set; }

		/// <summary>
		/// TypeNameHandling.Objects makes Json.NET write a $type entry for this value, letting it
		/// rebuild the concrete class behind the interface on read.
		/// </summary>
		[DALSubInfo(typeof(AttachmentFile))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		[DataMember]
		public IAttachmentFile AttachmentFile { get; set; }

		[DataMember]
		public string Comment { get; set; }
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		[DALSubInfo(typeof(Test))]
		[DataMember]
		public ITest Test { get; set; }

		[DALSubInfo(typeof(ProspectSubTest))]
		[DataMember]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		public List<ProspectSubTest> ProspectSubTests { get; set; }

		#endregion

		#region Static Methods
		public static List<ProspectTest> ProspectTestGet(int schoolId, int loggedInUserId, int userId)
		{
			List<ProspectTest> prospectTests = new List<ProspectTest>();

			prospectTests = ProspectTestGetAsList(schoolId, loggedInUserId, userId, null);

			return prospectTests;
		}

		/// <summary>
		/// Never returns null: when no row matches, the result is a fresh ProspectTest with
		/// TestScoreId null and Test unset, so callers must test TestScoreId; when several match,
		/// the first is used.
		/// </summary>
		public static ProspectTest ProspectTestGet(int schoolId, int loggedInUserId, int userId, int testScoreId)
		{
			List<ProspectTest> prospectTests = new List<ProspectTest>();

			prospectTests = ProspectTestGetAsList(schoolId, loggedInUserId, userId, testScoreId);
			
			ProspectTest prospectTest = new ProspectTest();

			if (prospectTests != null && prospectTests.Count > 0)
			{
				prospectTest = prospectTests[0];
			}
			
			return prospectTest;
		}

		/// <summary>
		/// Rows come one per test score and subtest pair. For example, rows (pk 5, sub 1), (5, 2),
		/// (7, DBNull) give two tests, the first with two subtests and the second with
		/// ProspectSubTests left null. A new test starts only when pk differs from the previous
		/// row's, so rows of one score must arrive next to each other.
		/// </summary>
		private static List<ProspectTest> ProspectTestGetAsList(int schoolId, int loggedInUserId, int userId, int? testScoreId)
		{
			List<ProspectTest> prospectTests = new List<ProspectTest>();
			// The using block disposes the reader even when a cast below throws partway through.
			using (IDataReader dr = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectTestGet(testScoreId, userId))
			{
				// Both flags hold the previous row's ids; 0 means no previous row.
				int flagPk = 0;
				int flagSubType = 0;
				ProspectTest prospectTest = null;
				while (dr.Read())				
				{
					// A DBNull pk turns into an empty string, so that row starts no new test; a pk
					// equal to the previous row's continues the current test.
					if (!String.IsNullOrEmpty(dr["pk"].ToString()) && flagPk != (int)dr["pk"])
					{
						// Resetting the flag ensures that a new test's first subtest is added even
						// when its id matches the last subtest of the previous test.
						flagSubType = 0;
						prospectTest = new ProspectTest();
						// An (int) cast on the boxed value needs the column to hold exactly Int32,
						// unlike the Convert calls used for the other columns.
						prospectTest.TestScoreId = (int)dr["pk"];
						
						// DBNull is checked first because Convert.ToDateTime throws on DBNull.
						prospectTest.TestDate = dr["display_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["display_date"]);
						if (!DBNull.Value.Equals(dr["overall_score"]))
						{
							prospectTest.OverallScore = Convert.ToDouble(dr["overall_score"]);
						}
						prospectTest.RegisteredDate = dr["registered_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["registered_date"]);
						// DBNull.ToString() gives an empty string, so null string columns come
						// back as "" rather than null.
						prospectTest.RegisteredLocation = dr["registered_location"].ToString();
						if (!DBNull.Value.Equals(dr["proctor_id"]))
						{
							prospectTest.ProctorBy = Convert.ToInt32(dr["proctor_id"]);
						}
						prospectTest.ProctorByOther = dr["proctor_other"].ToString();
						if (!DBNull.Value.Equals(dr["rescheduled"]))
						{
							prospectTest.Rescheduled = Convert.ToBoolean(dr["rescheduled"]);
						}
						if (!DBNull.Value.Equals(dr["no_show"]))
						{
							prospectTest.NoShow = Convert.ToBoolean(dr["no_show"]);
						}
						prospectTest.Comment = dr["comment"].ToString();

						// An AttachmentFile is always attached, even without an attachment, so
						// readers need no null check on it.
						AttachmentFile attFile = new AttachmentFile();
						if (!DBNull.Value.Equals(dr["attachment"]))
						{
							attFile.Attachment = dr["attachment"].ToString();
						}
						prospectTest.AttachmentFile = attFile;

						if (!DBNull.Value.Equals(dr["checklist_item_id"]))
						{
							prospectTest.ChecklistItemId = Convert.ToInt32(dr["checklist_item_id"]);
						}
						if (!DBNull.Value.Equals(dr["checklist_item_status"]))
						{
							prospectTest.ChecklistItemStatus = Convert.ToInt32(dr["checklist_item_status"]);
						}
						prospectTest.ChecklistStatusDesc = dr["checklist_status_description"].ToString();
						if (!DBNull.Value.Equals(dr["prospect_instance_id"]))
						{
							prospectTest.ProspectInstanceId = Convert.ToInt32(dr["prospect_instance_id"]);
						}
						if (!DBNull.Value.Equals(dr["user_id"]))
						{
							prospectTest.UserId = Convert.ToInt32(dr["user_id"]);
						}

						Test test = new Test();
						test.TestId = (int)dr["test_id"];
						test.TestName = dr["short_description"].ToString();
						prospectTest.Test = test;
						
						prospectTests.Add(prospectTest);
					}
					// A subtest is added only when its id differs from the previous row's, so
					// consecutive duplicate subtest rows within one test become one entry.
					if (!String.IsNullOrEmpty(dr["test_subtype_id"].ToString()) && flagSubType != (int)dr["test_subtype_id"])
					{

						// The list is created lazily, so a test without subtest rows keeps it
						// null, and GetSubTestsXML then returns null for it.
						if (prospectTest.ProspectSubTests == null)
						{
							prospectTest.ProspectSubTests = new List<ProspectSubTest>();
						}
						SubTest subTest = new SubTest();
						subTest.SubTestId = (int)dr["test_subtype_id"];
						subTest.Name = dr["subtest_name"].ToString();
						
						ProspectSubTest proSubTest = new ProspectSubTest();
						proSubTest.SubTest = subTest;
						if (!DBNull.Value.Equals(dr["score"]))
						{
							// An (float) cast on the boxed value requires the column to hold
							// System.Single exactly.
							proSubTest.Score = (float)dr["score"];
						}
						if (!DBNull.Value.Equals(dr["percentile"]))
						{
							proSubTest.Percentile = (float)dr["percentile"];
						}
						if (!DBNull.Value.Equals(dr["scale"]))
						{
							proSubTest.Scale = (float)dr["scale"];
						}
						if (!DBNull.Value.Equals(dr["stanie"]))
						{
							proSubTest.Stanie = (float)dr["stanie"];
						}
						proSubTest.Comment = dr["subtest_comment"].ToString();

						AttachmentFile attFileSub = new AttachmentFile();
						if (!DBNull.Value.Equals(dr["subtest_attachment"]))
						{
							attFileSub.Attachment = dr["subtest_attachment"].ToString();
						}
						proSubTest.AttachmentFile = attFileSub;
						prospectTest.ProspectSubTests.Add(proSubTest);	
					}

					
					// Both flags are updated after the checks, so each comparison above sees the
					// previous row's ids.
					flagPk = (int)dr["pk"];
					flagSubType = dr["test_subtype_id"] != DBNull.Value ? (int)dr["test_subtype_id"] : 0;
				}
			}
			return prospectTests;
		}
		#endregion

		#region BaseObj Members
		/// <summary>
		/// The provider returns the new id, which is stored before it is used. With id 42 and
		/// Attachment "scan.pdf", the uploaded temp file is moved to 42_scan.pdf, while the
		/// Attachment property keeps "scan.pdf".
		/// </summary>
		override protected int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            // A non-null AttachmentFile lets the property reads after the save run without null
            // checks.
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
			// school_id.Value is read here, so school_id must be set before saving.
			TestScoreId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectTestSave(this, GetSubTestsXML());

            // The file is moved only when there is both a name and a pending temp upload.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                FileUtility fu = new FileUtility((int)this.school_id, loggedInUserId);
                fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, TestScoreId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\test");
            }

            return TestScoreId.Value;
        }

		/// <summary>
		/// Passes the score id, user id and acting user to the provider; no attachment file is
		/// removed here.
		/// </summary>
		public static void ProspectTestDelete(int schoolId, int loggedInUserId, int testScoreId, int userId)
		{			
			((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectTestDelete(testScoreId, userId, loggedInUserId);			
		}

		/// <summary>
		/// Saves changes to an existing score. The attachment name is prefixed with the id before
		/// the save so the stored name matches the file on disk. Afterwards, a file named in
		/// AttachmentRemove is deleted and any pending upload is moved.
		/// </summary>
		override protected int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // The prefix is added only for a new upload that is not already prefixed. For id
                // 42, "scan.pdf" becomes "42_scan.pdf", and a second save of "42_scan.pdf" does
                // not become "42_42_scan.pdf".
                if (!this.AttachmentFile.Attachment.StartsWith(TestScoreId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = TestScoreId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }
			((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider((int)school_id)).ProspectTestSave(this, GetSubTestsXML());

            // FileUtility is created only when there is a file to remove or a name to move to.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility fu = new FileUtility((int)this.school_id, loggedInUserId);
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
					// The removal name gets the same id prefix so it names the stored file; with
					// id 42, "old.pdf" deletes 42_old.pdf.
					if (!this.AttachmentFile.AttachmentRemove.StartsWith(TestScoreId.ToString() + "_", StringComparison.Ordinal))
					{
						this.AttachmentFile.AttachmentRemove = TestScoreId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
					}
                    // The delete runs before the move, so replacing a file with one of the same
                    // name leaves the newly moved file.
                    fu.fileFuncs.DeleteFile("admissions\\test", this.AttachmentFile.AttachmentRemove);
                }
                if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\test");
                }
            }

            return TestScoreId.Value;
        }

		/// <summary>
		/// Builds &lt;DATA&gt; with one &lt;ITEM&gt; per subtest for ProspectTestSave. Each ITEM
		/// always has test_subtype_id; score, percentile, scale and stanie are written only when
		/// set. A null list returns null, while an empty list returns "&lt;DATA /&gt;".
		/// </summary>
		string GetSubTestsXML()
		{
			XElement xelem = new XElement("DATA");

			if (ProspectSubTests != null)
			{
				foreach (ProspectSubTest pt in ProspectSubTests)
				{
					XElement xelemAct = new XElement("ITEM");
					// pt.SubTest must be non-null for every entry.
					xelemAct.SetAttributeValue("test_subtype_id", pt.SubTest.SubTestId.ToString(CultureInfo.InvariantCulture));
					if (pt.Score != null)
					{
						// Invariant culture keeps the decimal point, so 12.5 is written as "12.5"
						// whatever the thread culture is.
						xelemAct.SetAttributeValue("score", pt.Score.Value.ToString(CultureInfo.InvariantCulture));
					}
					if (pt.Percentile != null)
					{
						xelemAct.SetAttributeValue("percentile", pt.Percentile.Value.ToString(CultureInfo.InvariantCulture));
					}
					if (pt.Scale != null)
					{
						xelemAct.SetAttributeValue("scale", pt.Scale.Value.ToString(CultureInfo.InvariantCulture));
					}
					if (pt.Stanie != null)
					{
						xelemAct.SetAttributeValue("stanie", pt.Stanie.Value.ToString(CultureInfo.InvariantCulture));
					}
					xelem.Add(xelemAct);
				}
				return xelem.ToString();
			}
			else
			{
				return null;
			}

		}
		#endregion

	    // Members that only ProspectTest.2.cs had (that copy stays out of the build).
        public ProspectTest()
            : base()
        {

        }
	}
}
