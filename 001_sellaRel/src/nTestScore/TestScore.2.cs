/*
 * Represents one test score record, with optional subtest rows, and moves it between a school's
 * data provider and an attachment folder. The static list methods read rows through a provider
 * chosen by school id and turn each row into a TestScore with cCBO.FillList. CreateObject and
 * UpdateObject each first turn SubTest into subTestXML, then pass the whole object to
 * TestScoresSave and keep the id it returns. Only after that do they handle the attachment,
 * because the stored file name is prefixed with that id. Attachment files live in the
 * admissions\test folder and are moved there from a temporary upload name.
 */
namespace sellaRel.nTestScore
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    using clEnum;

    using quateBex;
    using quateBex.nBusObjInterfaces.nTestScore;
    using quateBex.nDalInterfaces;

    using Newtonsoft.Json;

    public class TestScore : BaseObj, ITestScore
    {
        #region Fields

        private int testTypeId;
        private string shortDescription;
        private int testScoreId;
        private int testId;
        private DateTime testDate;
        private string testType;
        private int? overallScore;
        private string attachment;
        private string subTestType;
        private int? score;
        private int userId;
        private string comment;
        /// <summary>
        /// Target file name of the attachment; UpdateObject prefixes it with "&lt;TestScoreId&gt;_"
        /// when a new upload comes with it.
        /// </summary>
        private string attachmentFile;
        /// <summary>
        /// Name of an attachment to delete during an update; it gets the same id prefix before the
        /// delete.
        /// </summary>
        private string attachmentRemove;
        /// <summary>
        /// Name of the uploaded file in temporary storage; only its file-name part is passed to the
        /// move.
        /// </summary>
        private string attachmentTemp;
        private List<SubTestItem> subTest;
        /// <summary>
        /// Rebuilt by GetSubTestsXML from subTest just before every save, and empty when subTest is
        /// null.
        /// </summary>
        private string subTestXml;
        private int testSubtypeId;
        private int? percentile;
        private int? scale;
        private int? stanie;

        #endregion

        #region Public Properties

        [DALColumn("pk")]
        [DataMember]
        [DALColumn("test_type_id")]
        public int TestTypeId
        {
            get
            {
                return this.testTypeId;
            }
            set
            {
                this.testTypeId = value;
            }
        }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get
            {
                return this.shortDescription;
            }
            set
            {
                this.shortDescription = value;
            }
        }

        [DataMember]
        [DALColumn("test_score_id")]
        public int TestScoreId
        {
            get
            {
                return this.testScoreId;
            }
            set
            {
                this.testScoreId = value;
            }
        }

        [DALColumn("test_id")]
        [DataMember]
        public int TestId
        {
            get
            {
                return this.testId;
            }
            set
            {
                this.testId = value;
            }
        }

        [DALColumn("test_date")]
        [DataMember]
        public DateTime TestDate
        {
            get
            {
                return this.testDate;
            }
            set
            {
                this.testDate = value;
            }
        }

        [DataMember]
        [DALColumn("test_type")]
        public string TestType
        {
            get
            {
                return this.testType;
            }
            set
            {
                this.testType = value;
            }
        }

        [DALColumn("overall_score")]
        [DataMember]
        public int? OverallScore
        {
            get
            {
                return this.overallScore;
            }
            set
            {
                this.overallScore = value;
            }
        }

        [DALColumn("attachment")]
        [DataMember]
        public string Attachment
        {
            get
            {
                return this.attachment;
            }
            set
            {
                this.attachment = value;
            }
        }

        [DataMember]
        [DALColumn("subtest_type")]
        public string SubTestType
        {
            get
            {
                return this.subTestType;
            }
            set
            {
                this.subTestType = value;
            }
        }

        [DALColumn("score")]
        [DataMember]
        public int? Score
        {
            get
            {
                return this.score;
            }
            set
            {
                this.score = value;
            }
        }

        public int UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                this.userId = value;
            }
        }

        public string Comment
        {
            get
            {
                return this.comment;
            }
            set
            {
                this.comment = value;
            }
        }

        [DataMember]
        public string AttachmentFile
        {
            get
            {
                return this.attachmentFile;
            }
            set
            {
                this.attachmentFile = value;
            }
        }

        [DataMember]
        public string AttachmentRemove
        {
            get
            {
                return this.attachmentRemove;
            }
            set
            {
                this.attachmentRemove = value;
            }
        }

        [DataMember]
        public string AttachmentTemp
        {
            get
            {
                return this.attachmentTemp;
            }
            set
            {
                this.attachmentTemp = value;
            }
        }

        [DataMember(Name = "SubTest")]
        public List<SubTestItem> SubTest
        {
            get
            {
                return this.subTest;
            }
            set
            {
                this.subTest = value;
            }
        }

        /// <summary>
        /// Overwritten on every create and update, so a value a caller sets here before saving does
        /// not survive.
        /// </summary>
        public string subTestXML
        {
            get
            {
                return this.subTestXml;
            }
            set
            {
                this.subTestXml = value;
            }
        }

        [DALColumn("test_subtype_id")]
        [DataMember]
        public int TestSubtypeId
        {
            get
            {
                return this.testSubtypeId;
            }
            set
            {
                this.testSubtypeId = value;
            }
        }

        [DataMember]
        [DALColumn("percentile")]
        public int? Percentile
        {
            get
            {
                return this.percentile;
            }
            set
            {
                this.percentile = value;
            }
        }

        [DALColumn("scale")]
        [DataMember]
        public int? Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }

        [DALColumn("stanie")]
        [DataMember]
        public int? Stanie
        {
            get
            {
                return this.stanie;
            }
            set
            {
                this.stanie = value;
            }
        }

        #endregion

        #region Class Methods and Functions

        /// <summary>
        /// Returns each row that AdmissionsTestGet yields for a null argument, mapped to a
        /// TestScore; the cast throws InvalidCastException if the school's provider lacks the
        /// admissions-test interface.
        /// </summary>
        public static List<TestScore> TestList(int schoolId, int loggedInUserId)
        {
            // Build the command.
            IDbDataProviderForAdmissionsTest provider = (IDbDataProviderForAdmissionsTest)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = provider.AdmissionsTestGet(null);
            cList<TestScore> colTestScore = cCBO.FillList<TestScore>(rdr);

            return colTestScore;
        }

        /// <summary>
        /// Lists the test score rows stored for userId, each filled into a new TestScore.
        /// </summary>
        public static List<TestScore> TestScoresList(int schoolId, int loggedInUserId, int userId)
        {
            // Build the command.
            IDbDataProviderForTestScores provider = (IDbDataProviderForTestScores)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = provider.TestScoresGet(userId);
            cList<TestScore> colTestScore = cCBO.FillList<TestScore>(rdr);

            return colTestScore;
        }

        /// <summary>
        /// Reads the subtest rows for testId through the admissions provider; each row becomes its
        /// own TestScore object.
        /// </summary>
        public static List<TestScore> SubTestGet(int schoolId, int loggedInUserId, int testId)
        {
            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = provider.ProspectSubTestGet(testId);
            cList<TestScore> colTestScore = cCBO.FillList<TestScore>(rdr);

            return colTestScore;
        }

        /// <summary>
        /// Saves a new record: the id is reset to 0, then replaced by the value TestScoresSave
        /// returns, and that value also names the attachment.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // The provider receives this object with a zero id, whatever id it held before.
            this.TestScoreId = 0;

            // Build the subtest xml
            this.GetSubTestsXML();

            // Build the command.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TestScore.CreateObject", cEnum.ActionType.Data);
            // school_id is nullable on the base object; .Value throws InvalidOperationException
            // when it is unset, so saving requires a school.
            IDbDataProviderForTestScores provider = (IDbDataProviderForTestScores)DbProviderFactory.GetDbProvider(this.school_id.Value);

            // Save the object
            this.TestScoreId = provider.TestScoresSave(loggedInUserId, this);

            // Save/Move the attachment
            if (!string.IsNullOrEmpty(AttachmentFile) && !string.IsNullOrEmpty(AttachmentTemp))
            {
                // The attachment is moved only when both a target name and a temporary upload are
                // present.
                sellaRel.nTools.FileUtility fileUtil = new sellaRel.nTools.FileUtility(this.school_id.Value, loggedInUserId, null);
                // The stored name is the new id, an underscore and the file name: id 42 with
                // AttachmentFile "report.pdf" gives "42_report.pdf" in admissions\test.
                // Path.GetFileName drops any directory part of both names.
                fileUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(AttachmentTemp), this.TestScoreId.ToString(CultureInfo.InvariantCulture) + "_" + Path.GetFileName(AttachmentFile), @"admissions\test");
            }

            // Returns the id from TestScoresSave, not the 0 set at the start.
            return this.TestScoreId;
        }

        /// <summary>
        /// Saves an existing record and then reconciles its attachment. AttachmentFile and
        /// AttachmentRemove get the "&lt;id&gt;_" prefix where it is missing, the old file is
        /// deleted, and then the new temporary upload is moved in.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Build the subtest xml
            this.GetSubTestsXML();

            // Build the command.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TestScore.UpdateObject", cEnum.ActionType.Data);
            IDbDataProviderForTestScores provider = (IDbDataProviderForTestScores)DbProviderFactory.GetDbProvider(this.school_id.Value);

            // Save the object
            this.TestScoreId = provider.TestScoresSave(loggedInUserId, this);

            // Save/move the attachment
            if (!string.IsNullOrEmpty(AttachmentFile))
            {
                // The prefix check is ordinal; a name that already starts with "42_" for id 42 is
                // left alone, so resaving an unchanged attachment does not stack prefixes.
                if (!AttachmentFile.StartsWith(this.TestScoreId.ToString() + "_", StringComparison.Ordinal))
                {
                    // Only a fresh upload adds the prefix; with AttachmentTemp empty the name is
                    // kept unchanged.
                    if (!string.IsNullOrEmpty(AttachmentTemp))
                    { 
                        // For example, id 42 turns "report.pdf" into "42_report.pdf", the name the
                        // move below writes to.
                        this.AttachmentFile = this.TestScoreId.ToString() + "_" + this.AttachmentFile;
                    }
                }
            }

            // FileUtility is only created when there is a file to delete or a name to store.
            if (!string.IsNullOrEmpty(AttachmentFile) || !string.IsNullOrEmpty(AttachmentRemove))
            {
                sellaRel.nTools.FileUtility fileUtil = new sellaRel.nTools.FileUtility(this.school_id.Value, loggedInUserId, null);

                if (!string.IsNullOrEmpty(AttachmentRemove))
                {
                    // Follows the naming used on save, so removing "report.pdf" for id 42 deletes
                    // "42_report.pdf".
                    if (!AttachmentRemove.StartsWith(this.TestScoreId.ToString() + "_", StringComparison.Ordinal))
                    { 
                        this.AttachmentRemove = this.TestScoreId.ToString() + "_" + this.AttachmentRemove;
                    }

                    // The delete runs before the move below, so when the old and new names match,
                    // the newly moved file is not the one deleted.
                    fileUtil.fileFuncs.DeleteFile(@"admissions\test", Path.GetFileName(this.AttachmentRemove));
                }

                // A kept AttachmentFile with no AttachmentTemp moves nothing.
                if (!string.IsNullOrEmpty(AttachmentFile) && !string.IsNullOrEmpty(AttachmentTemp))
                {
                    fileUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(AttachmentTemp), Path.GetFileName(this.AttachmentFile), @"admissions\test");
                }
            }

            return this.TestScoreId;
        }

        /// <summary>
        /// Deletes the record by TestScoreId through the provider and returns 0; no attachment file
        /// is touched here.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            // Build the command.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TestScore.DeleteObject", cEnum.ActionType.Data);
            IDbDataProviderForTestScores provider = (IDbDataProviderForTestScores)DbProviderFactory.GetDbProvider(this.school_id.Value);

            // Delete the test score
            provider.TestScoreDelete(this.TestScoreId, loggedInUserId);

            return 0;
        }

        /// <summary>
        /// Writes SubTest into subTestXML as a DATA root with one ITEM per entry. test_subtype_id
        /// is always written, and score, percentile, scale and stanie only when they hold a value.
        /// One item with subtype 3 and score 85 gives &lt;DATA&gt;&lt;ITEM test_subtype_id="3"
        /// score="85" /&gt;&lt;/DATA&gt;.
        /// </summary>
        private void GetSubTestsXML()
        {
            StringBuilder xmlSubTest = new StringBuilder();
            // A null SubTest leaves the builder empty, so subTestXML becomes ""; an empty list
            // still produces an empty DATA element.
            if (this.SubTest != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // OmitXmlDeclaration keeps the output to the DATA element alone, even though
                // WriteStartDocument is called.
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(xmlSubTest, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("DATA");

                foreach (SubTestItem subTest in this.SubTest)
                {
                    writer.WriteStartElement("ITEM");

                    // JsonConvert.SerializeObject renders the integer as plain decimal text; 3
                    // becomes "3".
                    writer.WriteAttributeString("test_subtype_id", JsonConvert.SerializeObject(subTest.TestSubtypeId));

                    if (subTest.Score.HasValue)
                    {
                        writer.WriteAttributeString("score", JsonConvert.SerializeObject(subTest.Score));
                    }

                    if (subTest.Percentile.HasValue)
                    {
                        writer.WriteAttributeString("percentile", JsonConvert.SerializeObject(subTest.Percentile));
                    }

                    if (subTest.Scale.HasValue)
                    {
                        writer.WriteAttributeString("scale", JsonConvert.SerializeObject(subTest.Scale));
                    }

                    if (subTest.Stanie.HasValue)
                    {
                        writer.WriteAttributeString("stanie", JsonConvert.SerializeObject(subTest.Stanie));
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Close flushes the writer; reading the builder earlier could return incomplete
                // XML.
                writer.Close();
            }

            this.subTestXML = xmlSubTest.ToString();
        }

        #endregion
    }
}
