/*
 * Holds an admissions test score for a user, reads test types, scores and subtests from the
 * school's data provider, and saves or deletes scores through the BaseObj create, update and
 * delete overrides. Before each save, attachment names are reduced to bare file names and the
 * SubTest list is written as XML into subTestXML, so the object handed to TestScoresSave carries
 * both. Once the save returns the score ID, an uploaded temporary file is moved into the
 * admissions\test folder under a name prefixed with that ID. On update, a removed attachment is
 * also deleted from that folder.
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
    using sellaRel;
    using quateBex;
    using quateBex.nBusObjInterfaces.nTestScore;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using quateBex.nBusObjInterfaces;
    using sellaRel.nTools;

    /// <summary>Represents the sellaRel.nTestScore.TestScore.</summary>
    [DataContract]
    public class TestScore : BaseObj, ITestScore
    {
        [DataMember]
        [DALColumn("test_type_id"),DALColumn("pk")]
        public int TestTypeId { get; set; }
        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set;}
        [DALColumn("test_score_id")]
        [DataMember]
        public int TestScoreId { get; set; }
        [DALColumn("test_id")]
        [DataMember]
        public int TestId { get; set; }
        [DALColumn("test_date")]
        [DataMember]
        public DateTime TestDate { get; set; }
        [DataMember]
        [DALColumn("test_type")]
        public string TestType { get; set; }
        [DataMember]
        [DALColumn("overall_score")]
        public int? OverallScore { get; set; }
        [DataMember]
        [DALColumn("attachment")]
        public string Attachment { get; set; }

        [DALColumn("subtest_type")]
        [DataMember]
        public string SubTestType { get; set; }
        [DALColumn("score")]
        [DataMember]
        public int? Score { get; set; }
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public String AttachmentFile { get; set; }
        [DataMember]
        public String AttachmentRemove { get; set; }
        [DataMember]
        public String AttachmentTemp { get; set; }
        [DataMember(Name = "SubTest")]
        public List<SubTestItem> SubTest { get; set; }
        /// <summary>
        /// Filled by GetSubTestsXML and has no DataMember, so it is not part of the serialized
        /// contract.
        /// </summary>
        public string subTestXML { get; set; }
        [DataMember]
        [DALColumn("test_subtype_id")]
        public int TestSubtypeId { get; set; }
        [DALColumn("percentile")]
        [DataMember]
        public int? Percentile { get; set; }
        [DALColumn("scale")]
        [DataMember]
        public int? Scale { get; set; }
        [DALColumn("stanie")]
        [DataMember]
        public int? Stanie { get; set; }

        /// <summary>
        /// All three list readers fill TestScore objects straight from the reader's columns. Each
        /// query therefore sets only the properties whose columns it returns, and the rest keep
        /// their default values.
        /// </summary>
        public static List<TestScore> TestList(int schoolId, int loggedInUserId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AdmissionsTestGet(null);
            cList<TestScore> list = cCBO.FillList<TestScore>(reader);
            return list;
        }
        public static List<TestScore> TestScoresList(int schoolId, int loggedInUserId, int userId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).TestScoresGet(userId);
            cList<TestScore> list = cCBO.FillList<TestScore>(reader);
            return list;
        }
        public static List<TestScore> SubTestGet(int schoolId, int loggedInUserId, int testId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ProspectSubTestGet(testId);
            cList<TestScore> list = cCBO.FillList<TestScore>(reader);
            return list;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            this.TestScoreId = 0;
            this.AttachmentFile = AttachmentName(this.AttachmentFile);
            GetSubTestsXML();
            this.TestScoreId = DbProviderFactory.GetDbProvider(school_id.Value).TestScoresSave(loggedInUserId, this);
            // The move needs both a file name and a temporary upload; a name without a temporary
            // file only stores the name.
            if ((!String.IsNullOrEmpty(this.AttachmentFile))&&(!String.IsNullOrEmpty(this.AttachmentTemp)))
            {
                FileUtility file = new FileUtility(school_id.Value, loggedInUserId);
                file.fileFuncs.MoveToFtpImages(this.AttachmentTemp, this.TestScoreId.ToString(CultureInfo.InvariantCulture) + "_" + this.AttachmentFile,"admissions\\test");
            }
            return this.TestScoreId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.AttachmentFile = AttachmentName(this.AttachmentFile);
            this.AttachmentRemove = AttachmentName(this.AttachmentRemove);
            GetSubTestsXML();
            // The ID returned by the save replaces TestScoreId and is used below to build the
            // stored file names.
            this.TestScoreId = DbProviderFactory.GetDbProvider(school_id.Value).TestScoresSave(loggedInUserId, this);
            
            if (!String.IsNullOrEmpty(this.AttachmentFile))
            {
                // The ID prefix is added only for a fresh upload whose name does not already
                // start with "ID_". With ID 42, an existing name 42_report.pdf is left as it
                // is.
                if ((!this.AttachmentFile.StartsWith(TestScoreId.ToString() + "_", StringComparison.Ordinal))&& (!String.IsNullOrEmpty(this.AttachmentTemp)))
                {
                    this.AttachmentFile = TestScoreId.ToString() + "_" + this.AttachmentFile;
                }
            }
            
            if ((!String.IsNullOrEmpty(this.AttachmentFile)) || (!String.IsNullOrEmpty(this.AttachmentRemove)))
            {
                FileUtility file = new FileUtility(school_id.Value, loggedInUserId);
                // The removal runs before the move, so when the removed and new files share a
                // stored name, the new file is not the one deleted.
                if (!String.IsNullOrEmpty(this.AttachmentRemove))
                {
                    if (!this.AttachmentRemove.StartsWith(TestScoreId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentRemove = TestScoreId.ToString() + "_" + this.AttachmentRemove;
                    }
                    file.fileFuncs.DeleteFile("admissions\\test", this.AttachmentRemove);
                }
                if ((!String.IsNullOrEmpty(this.AttachmentFile))&&(!String.IsNullOrEmpty(this.AttachmentTemp)))
                {
                    file.fileFuncs.MoveToFtpImages(this.AttachmentTemp, this.AttachmentFile, "admissions\\test");
                }
             }
            return this.TestScoreId;
        }

        /// <summary>
        /// Always returns 0 once the provider call has returned.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).TestScoreDelete(this.TestScoreId, loggedInUserId);
            return 0;
        }
        /// <summary>
        /// Path.GetFileName keeps only the last path segment, so C:\docs\a.pdf becomes a.pdf. Null
        /// and empty names pass through unchanged.
        /// </summary>
        private static string AttachmentName(string name)
        {
            return String.IsNullOrEmpty(name) ? name : Path.GetFileName(name);
        }

        /// <summary>
        /// For items {subtype 3, score 88} and {subtype 4, percentile 60}, this writes
        /// &lt;DATA&gt;&lt;ITEM test_subtype_id="3" score="88" /&gt;&lt;ITEM test_subtype_id="4"
        /// percentile="60" /&gt;&lt;/DATA&gt;. Null values get no attribute, and JsonConvert writes
        /// each int as plain digits. A null SubTest gives an empty string, while an empty list
        /// gives &lt;DATA /&gt;.
        /// </summary>
        private void GetSubTestsXML()
        {
            var sb = new StringBuilder();
            if (this.SubTest != null)
            {
                var settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // With the declaration omitted, WriteStartDocument adds nothing, so the string
                // begins at <DATA>.
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("DATA");
                    foreach (SubTestItem item in this.SubTest)
                    {
                        writer.WriteStartElement("ITEM");
                        writer.WriteAttributeString("test_subtype_id", JsonConvert.SerializeObject(item.TestSubtypeId));
                        if (item.Score != null)
                        {
                            writer.WriteAttributeString("score", JsonConvert.SerializeObject(item.Score));
                        }
                        if (item.Percentile != null)
                        {
                            writer.WriteAttributeString("percentile", JsonConvert.SerializeObject(item.Percentile));
                        }
                        if (item.Scale != null)
                        {
                            writer.WriteAttributeString("scale", JsonConvert.SerializeObject(item.Scale));
                        }
                        if (item.Stanie != null)
                        {
                            writer.WriteAttributeString("stanie", JsonConvert.SerializeObject(item.Stanie));
                        }

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }
            this.subTestXML = sb.ToString();
        }
    }
}
