/*
 * Loads, saves and deletes an assignment that is linked to one or more class sections, together
 * with its link and download attachments, through the school's data provider. Get fills the object
 * from three queries: the assignment reader, an attachments data set and the section-link reader.
 * CreateObject, UpdateObject and AddExisting turn the object into XML strings built by the
 * Build...Xml helpers and pass them to provider calls. Attached files move between a configured
 * temp folder and a per-school download folder, and names are resolved through PathInFolder before
 * they are used. The assignment is saved before attachments and notifications, because both need
 * its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using System.Globalization;
using quateBex.nDalInterfaces;
using sellaRel.nContent;
using sellaRel.nBlExceptions;
using cde = sellaRel.nBlExceptions;
using sellaRel.nSchool;
using sellaRel.nGroups;
using sellaRel.nSchoolInfo;
using System.IO;
using System.Configuration;
using sellaRel.nNotification;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Serialized with DataContractSerializer under an empty XML namespace. The KnownType list lets
    /// the serializer accept the section-link, duration, download, link-item and section types that
    /// appear inside the list properties.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(AssignmentSectionLink))]
    [KnownType(typeof(sellaRel.nSchoolInfo.Duration))]
    [KnownType(typeof(DownloadItem))]
    [KnownType(typeof(LinkItem))]
    [KnownType(typeof(SectionBase))]
    public class Assignment2 : BaseObj, quateBex.nBusObjInterfaces.nAcademics.IAssignment2
    {
        public enum maxScoreIndType
        {
            INDICATOR_USE_MAX_SCORE = 1
        }

        #region private members

        private int _assignmentId;
        private int _assignmentTypeId;
        private string _shortDescription;
        private string _longDescription;
        private DateTime _retireDate;
        private bool _incGradeBook;
        private string _abbrDescription;
        private decimal _maxPoints;
        private decimal _factor;
        private bool _extraCredit;
        private bool _incCumGrade;
        private bool _publishGrade;
        private bool _dropboxInd;
        private int _dropboxNumFiles;
        /// <summary>
        /// Holds a full DateTime. BuildAssignmentXml and the DropboxTimeLate getter use only its
        /// time of day, while BuildAssignmentGroupXml writes the whole value into every section's
        /// dtime.
        /// </summary>
        private DateTime _dropboxLateTime;
        private List<AssignmentSectionLink> _sectionLinks;
        private List<DownloadItem> _downloadItems;
        private List<LinkItem> _linkItems;
        private bool _sendNotification;
        /// <summary>
        /// Section ids whose notifications UpdateObject resends. The field stays null unless a
        /// caller sets it, and UpdateObject checks for that before using it.
        /// </summary>
        private List<int> _Notifications;
        private bool _hasGrades;
        private bool _assessmentInd;
        private int _maxScore;
        /// <summary>
        /// Loaded by Get from max_score_ind, but written to the save XML only when AssessmentInd is
        /// true.
        /// </summary>
        private int _maxScoreInd;
        private int _timeToComplete;
        private int _numAttempts;
        private bool _randomizeQuestions;
        /// <summary>
        /// Get loads this field, whereas _assessmentCopyId below is never loaded.
        /// BuildAssignmentXml sends _assessmentCopyId as the assessment_id attribute, and only when
        /// it is positive.
        /// </summary>
        private int _assessmentId;
        private bool _questionsTogether;
        private int _assessmentCopyId;
        private bool _discussionInd;
        private bool _shareDiscussion;
        private bool _alwaysShowDiscussion;
        private bool _allowDiscussionAttach;
        private string _embed;
        
        #endregion

        #region public properties

        [DataMember()]
        [DALColumn("assignment_id")]
        public int AssignmentId
        {
            get { return _assignmentId; }
            set { _assignmentId = value; }
        }

        [DataMember()]
        [DALColumn("assignment_type_id")]
        public int AssignmentTypeId
        {
            get { return _assignmentTypeId; }
            set { _assignmentTypeId = value; }
        }

        [DataMember()]
        [DALColumn("brief")]
        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        [DataMember()]
        [DALColumn("detail")]
        public string LongDescription
        {
            get { return _longDescription; }
            set { _longDescription = value; }
        }

        public DateTime RetireDate
        {
            get { return _retireDate; }
            set { _retireDate = value; }
        }

        [DataMember()]
        [DALColumn("inc_grade_book")]
        public bool IncGradeBook
        {
            get { return _incGradeBook; }
            set { _incGradeBook = value; }
        }

        [DataMember()]
        [DALColumn("abbr_description")]
        public string AbbrDescription
        {
            get { return _abbrDescription; }
            set { _abbrDescription = value; }
        }

        [DataMember()]
        [DALColumn("max_points")]
        public decimal MaxPoints
        {
            get { return _maxPoints; }
            set { _maxPoints = value; }
        }

        [DataMember()]
        [DALColumn("factor")]
        public decimal Factor
        {
            get { return _factor; }
            set { _factor = value; }
        }

        [DataMember()]
        [DALColumn("extra_credit")]
        public bool ExtraCredit
        {
            get { return _extraCredit; }
            set { _extraCredit = value; }
        }

        [DataMember()]
        [DALColumn("inc_cum_grade")]
        public bool IncCumGrade
        {
            get { return _incCumGrade; }
            set { _incCumGrade = value; }
        }

        [DataMember()]
        [DALColumn("publish_grade")]
        public bool PublishGrade
        {
            get { return _publishGrade; }
            set { _publishGrade = value; }
        }

        [DataMember()]
        [DALColumn("drop_box_ind")]
        public bool DropboxInd
        {
            get { return _dropboxInd; }
            set { _dropboxInd = value; }
        }

        [DataMember()]
        [DALColumn("drop_box_num_files")]
        public int DropboxNumFiles
        {
            get { return _dropboxNumFiles; }
            set { _dropboxNumFiles = value; }
        }

        /// <summary>
        /// Has no DataMember attribute, so over the wire it travels only as the DropboxTimeLate
        /// string.
        /// </summary>
        [DALColumn("drop_box_late_time")]
        public DateTime DropboxLateTime
        {
            get { return _dropboxLateTime; }
            set { _dropboxLateTime = value; }
        }

        /// <summary>
        /// Round-trips the late time as text. The getter gives TimeSpan text of the time of day, so
        /// 17:30 reads as "17:30:00". The setter keeps the old value when the text does not parse.
        /// A time-only string parses to that time on the current date.
        /// </summary>
        [DataMember()]
        public string DropboxTimeLate
        {
            get { return _dropboxLateTime.TimeOfDay.ToString(); }
            set
            {
                DateTime dt;
                if (DateTime.TryParse(value, out dt))
                {
                    _dropboxLateTime = dt;
                }
            }
        }

        [DataMember()]
        public int SchoolId
        {
            // Reads and writes the inherited nullable school id, and a missing id reads as 0. The
            // file helpers use this value, so without an id they would build paths under a folder
            // named 0.
            get { return _school_id.HasValue ? _school_id.Value : 0; }
            set { _school_id = value; }
        }

        #endregion        

        /// <summary>
        /// The constructor creates this list empty. The XML builders and UpdateObject call Count
        /// and LINQ on it without a null check, so callers should replace it with a list, never
        /// with null.
        /// </summary>
        [DataMember()]
        public List<AssignmentSectionLink> SectionLinks
        {
            get { return _sectionLinks; }
            set { _sectionLinks = value; }
        }

        [DataMember()]
        public List<DownloadItem> DownloadItems
        {
            // Get appends to this list and to LinkItems rather than replacing them. Create and
            // update then treat each entry as new, deleted or changed according to its id and
            // ContextValue.
            get { return _downloadItems; }
            set { _downloadItems = value; }
        }

        [DataMember()]
        public List<LinkItem> LinkItems
        {
            get { return _linkItems; }
            set { _linkItems = value; }
        }

        /// <summary>
        /// Xml for the assignments primary section, assignment.group_table
        /// </summary>
        public string GroupXml
        {
            // Rebuilt on every read, so it always reflects the current SectionLinks.
            get { return BuildAssignmentGroupXml(); }
        }

        /// <summary>
        /// Xml for the assignments secondary sections, assignment.assignment_index
        /// </summary>
        public string SectionAddXml
        {
            // Each read calls BuildAssignmentSectionAddXml, which loads the stored assignment from
            // the database before comparing sections.
            get { return BuildAssignmentSectionAddXml(); }
        }

        /// <summary>
        /// When true the assignment will create an entry in the against create type of ASSIGNMENT (54)
        /// </summary>
        public bool SendNotification
        {
            // CreateObject and AddExisting check this flag to queue notification action 54.
            // UpdateObject ignores it and uses Notifications instead.
            get { return _sendNotification; }
            set { _sendNotification = value; }
        }

        /// <summary>
        /// List of section_id's of the section index's to resend notifications
        /// </summary>
        public List<int> Notifications
        {
            get { return _Notifications; }
            set { _Notifications = value; }
        }

        [DataMember()]
        [DALColumn("has_grades")]
        public bool HasGrades
        {
            get { return _hasGrades; }
            set { _hasGrades = value; }
        }

        [DataMember()]
        [DALColumn("assessment_ind")]
        public bool AssessmentInd
        {
            // Switches BuildAssignmentXml between writing the full set of assessment attributes
            // and writing assessment_ind="0" alone.
            get { return _assessmentInd; }
            set { _assessmentInd = value; }
        }

        [DataMember()]
        [DALColumn("max_score")]
        public int MaxScore
        {
            get { return _maxScore; }
            set { _maxScore = value; }
        }

        [DataMember()]
        [DALColumn("max_score_ind")]
        public int MaxScoreInd
        {
            get { return _maxScoreInd; }
            set { _maxScoreInd = value; }
        }

        [DataMember()]
        [DALColumn("time_to_complete")]
        public int TimeToComplete
        {
            get { return _timeToComplete; }
            set { _timeToComplete = value; }
        }

        [DataMember()]
        [DALColumn("num_attempts")]
        public int NumberOfAttempts
        {
            get { return _numAttempts; }
            set { _numAttempts = value; }
        }

        [DataMember()]
        [DALColumn("randomize_questions")]
        public bool RandomizeQuestions
        {
            get { return _randomizeQuestions; }
            set { _randomizeQuestions = value; }
        }

        [DataMember()]
        [DALColumn("assessment_id")]
        public int AssessmentId
        {
            get { return _assessmentId; }
            set { _assessmentId = value; }
        }

        [DataMember()]
        [DALColumn("questions_together")]
        public bool QuestionsTogether
        {
            get { return _questionsTogether; }
            set { _questionsTogether = value; }
        }

        public int AssessmentCopyId
        {
            get { return _assessmentCopyId; }
            set { _assessmentCopyId = value; }
        }

        [DataMember()]
        [DALColumn("discussion_ind")]
        public bool DiscussionInd
        {
            // Switches BuildAssignmentXml between writing the discussion attributes and writing
            // discussion_ind="0" alone.
            get { return _discussionInd; }
            set { _discussionInd = value; }
        }

        [DataMember()]
        [DALColumn("share_discussion")]
        public bool ShareDiscussion
        {
            get { return _shareDiscussion; }
            set { _shareDiscussion = value; }
        }

        [DataMember()]
        [DALColumn("show_discussion_ind")]
        public bool AlwaysShowDiscussion
        {
            get { return _alwaysShowDiscussion; }
            set { _alwaysShowDiscussion = value; }
        }

        [DataMember()]
        [DALColumn("allow_discussion_attachment")]
        public bool AllowDiscussionAttach
        {
            get { return _allowDiscussionAttach; }
            set { _allowDiscussionAttach = value; }
        }

        [DataMember()]
        [DALColumn("embed_text")]
        public string Embed
        {
            // Sent as embed_text only when DiscussionInd is true and the text is non-empty.
            get { return _embed; }
            set { _embed = value; }
        }

        #region methods

        /// <summary>
        /// Starts with id 0 and empty lists, so the Count checks in the builders and save methods
        /// work on a new object. Notifications is left null.
        /// </summary>
        public Assignment2()
        {
            this.AssignmentId = 0;

            _sectionLinks = new List<AssignmentSectionLink>();
            _downloadItems = new List<DownloadItem>();
            _linkItems = new List<LinkItem>();
        }

        /// <summary>
        /// Returns null when the reader is null or yields no rows. Otherwise it returns one
        /// Assignment2 whose ShortDescription comes from the first row and whose SectionLinks hold
        /// one entry per row, each with its duration details filled from a second query. Get,
        /// UpdateObject and the notification step use it to obtain the current assignment index
        /// ids.
        /// </summary>
        public static Assignment2 AssignmentSectionLinksGet(int schoolId, int assignmentId)
        {
            Assignment2 a = null;
            using (IDataReader dr = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentSectionLinksGet(assignmentId))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // The holder object is created only on the first row, so later rows only
                        // add links to it.
                        if (a == null)
                        {
                            a = new Assignment2()
                            {
                                ShortDescription = cNull.CheckNull(dr["assignment"])
                            };
                        }

                        // The section name joins course title and section with a space, so
                        // "Biology" and "02" give "Biology 02". A missing a_time becomes a zero
                        // TimeSpan, and AssignmentId is taken from the argument, not from the row.
                        AssignmentSectionLink asl = new AssignmentSectionLink()
                        {
                            ADate = cNull.CheckNullDate(dr["a_date"]),
                            DDate = cNull.CheckNullDate(dr["d_date"]),
                            ATime = !Convert.IsDBNull(dr["a_time"]) && !cNull.IsNull(dr["a_time"])
                                        ? TimeSpan.Parse(Convert.ToString(dr["a_time"]))
                                        : new TimeSpan(0, 0, 0),
                            SectionId = cNull.CheckNullInteger(dr["section_id"]),
                            AssignmentId = assignmentId,
                            AssignmentIndexId = cNull.CheckNullInteger(dr["assignment_index_id"]),
                            HasGrades = cNull.CheckNullBoolean(dr["has_grade"]),
                            HasAssessmentResults = cNull.CheckNullBoolean(dr["has_assessment_results"]),
                            DropBoxSubmitted = cNull.CheckNullBoolean(dr["drop_box_submitted"]),
                            MarkingPeriodId = cNull.CheckNullInteger(dr["marking_period_id"]),
                            Section = new SectionBase()
                            {
                                Name = cNull.CheckNull(dr["course_title"]) + ' ' + cNull.CheckNull(dr["section"]),
                                Duration = new Duration()
                                {
                                    Name = cNull.CheckNull(dr["term"]),
                                    Id = cNull.CheckNullInteger(dr["duration_id"])
                                }
                            }
                        };

                        //Get the durations begin and end dates
                        if (asl.Section.Duration.Id > 0)
                        {
                            // A duration id of 0 or less skips this extra query. If the duration
                            // reader returns several rows, the last row's values win.
                            using (IDataReader ddr = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).DurationGet(asl.Section.Duration.Id))
                            {
                                while (ddr.Read())
                                {
                                    asl.Section.Duration.BeginDate = cNull.CheckNullDate(ddr["begin_date"]);
                                    asl.Section.Duration.EndDate = cNull.CheckNullDate(ddr["end_date"]);
                                    asl.Section.Duration.SchoolYearLabel = cNull.CheckNull(ddr["school_year_label"]);
                                    // The offering type is set only when the column value is not a
                                    // null reference, and its integer is cast directly to the
                                    // enum.
                                    if (ddr["offering_type"] != null)
                                    {
                                        asl.Section.Duration.OfferingType = (cEnum.OfferingTypeEnum)cNull.CheckNullInteger(ddr["offering_type"]);
                                    }
                                }
                            }
                        }

                        // Every row appends one link, so duplicate rows produce duplicate links.
                        a.SectionLinks.Add(asl);
                    }
                }
                if (!dr.IsClosed)
                {
                    dr.Close();
                }

            }

            return a;
        }

        /// <summary>
        /// Passes lastModify through as the modifying user id for the delete, the same provider
        /// call DeleteObject uses.
        /// </summary>
        public static void AssignmentDelete(int schoolID, int assignmentID, int lastModify)
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentDelete(assignmentID, lastModify);
        }

        /// <summary>
        /// Takes a comma-separated list of section ids. Nothing is sent to the provider when the
        /// builder returns an empty string.
        /// </summary>
        public static void AssignmentSectionsRemove(int schoolID, int assignmentID, string sectionIds, int lastModify)
        {
            string xml = BuildSectionRemoveXml(sectionIds);
            if (xml != string.Empty)
                ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentSectionsRemove(assignmentID, xml, lastModify);
        }

        /// <summary>
        /// Turns "12, 15" into a List root with two D elements whose sid attributes are "12" and
        /// "15", with spaces trimmed. An empty input gives one D with an empty sid. Any exception,
        /// including the one from a null input, clears the buffer and returns an empty string.
        /// </summary>
        protected static string BuildSectionRemoveXml(string ids)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xWriter = null;

            XmlWriterSettings xWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xWriter = XmlWriter.Create(sb, xWriterSettings);

            try
            {
                //Write the XML document
                xWriter.WriteStartDocument();
                xWriter.WriteStartElement("List");

                string[] cids = ids.Split(',');
                foreach (string cid in cids)
                {
                    xWriter.WriteStartElement("D");
                    xWriter.WriteAttributeString("sid", cid.Trim());
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndDocument();
                // The writer buffers its output, so the StringBuilder holds the complete text only
                // after Close.
                xWriter.Close();
            }
            catch (Exception)
            {
                // Discards partial output, so callers get either complete XML or an empty string.
                sb.Remove(0, sb.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fills this object from three queries keyed by AssignmentId. It returns false without
        /// touching the database when no school id is set. The lists are appended to, not cleared,
        /// so calling Get twice on one object duplicates attachments and section links.
        /// </summary>
        public bool Get()
        {
            if (school_id.HasValue)
            {
                bool gotItem = false;
                Dictionary<int, int> visibility = new Dictionary<int, int>();

                using (IDataReader dr = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentGet(_assignmentId))
                {
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // Scalar fields are copied from the first row only. Every row, the
                            // first included, then contributes its section visibility to the map.
                            if (!gotItem)
                            {
                                _shortDescription = cNull.CheckNull(dr["brief"]);
                                _longDescription = cNull.CheckNull(dr["detail"]);
                                _assignmentTypeId = cNull.CheckNullInteger(dr["assignment_type_id"]);
                                _incGradeBook = cNull.CheckNullBoolean(dr["inc_grade_book"]);
                                _abbrDescription = cNull.CheckNull(dr["abbr_description"]);
                                _maxPoints = cNull.CheckNullDecimal(dr["max_points"]);
                                _factor = cNull.CheckNullDecimal(dr["factor"]);
                                _extraCredit = cNull.CheckNullBoolean(dr["extra_credit"]);
                                _incCumGrade = cNull.CheckNullBoolean(dr["inc_cum_grade"]);
                                _publishGrade = cNull.CheckNullBoolean(dr["publish_grade"]);
                                _dropboxInd = cNull.CheckNullBoolean(dr["drop_box_ind"]);
                                _dropboxNumFiles = cNull.CheckNullInteger(dr["drop_box_num_files"]);
                                // Keeps the full date and time from the column, although only the
                                // time of day goes back out in BuildAssignmentXml.
                                _dropboxLateTime = cNull.CheckNullDateTime(dr["drop_box_late_time"]);
                                _hasGrades = cNull.CheckNullBoolean(dr["has_grades"]);
                                _assessmentInd = cNull.CheckNullBoolean(dr["assessment_ind"]);
                                _maxScore = cNull.CheckNullInteger(dr["max_score"]);
                                _maxScoreInd = cNull.CheckNullInteger(dr["max_score_ind"]);
                                _timeToComplete = cNull.CheckNullInteger(dr["time_to_complete"]);
                                _numAttempts = cNull.CheckNullInteger(dr["num_attempts"]);
                                _randomizeQuestions = cNull.CheckNullBoolean(dr["randomize_questions"]);
                                _assessmentId = cNull.CheckNullInteger(dr["assessment_id"]);
                                _questionsTogether = cNull.CheckNullBoolean(dr["questions_together"]);
                                _discussionInd = cNull.CheckNullBoolean(dr["discussion_ind"]);
                                _shareDiscussion = cNull.CheckNullBoolean(dr["share_discussion"]);
                                _alwaysShowDiscussion = cNull.CheckNullBoolean(dr["show_discussion_ind"]);
                                _allowDiscussionAttach = cNull.CheckNullBoolean(dr["allow_discussion_attachment"]);
                                _embed = cNull.CheckNull(dr["embed_text"]);

                                gotItem = true;
                            }

                            TimeSpan t;
                            if (cNull.IsNull(dr["a_time"]))
                            {
                                t = new TimeSpan(0, 0, 0);
                            }
                            else
                            {
                                string[] xPart = Convert.ToString(dr["a_time"]).Split(':');
                                int[] ttmp = new int[3];
                                int ix = 0;
                                foreach (string s in xPart)
                                {
                                    if (!int.TryParse(s, out ttmp[ix]))
                                    {
                                        ttmp[ix] = 0;
                                    }
                                    ix++;
                                }
                                t = new TimeSpan(ttmp[0], ttmp[1], ttmp[2]);
                            }

                            // Encodes each section's visibility as 2 when it is published on the
                            // assigned date, else 1 when it is published, else 0. Dictionary.Add
                            // throws if the reader repeats a section id.
                            if (dr["section_id"] != null)
                            {
                                visibility.Add((int)dr["section_id"], ((bool)dr["publish_on_assigned_ind"]) ? 2 : ((bool)dr["publish_ind"]) ? 1 : 0);
                            }
                        }
                    }
                }

                // Attachment rows are split by their type text using a case-sensitive comparison.
                // Types other than "Link" and "Download" are ignored.
                using (DataSet ds = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentAttachmentsGet(_assignmentId))
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        string type = (string)dr["type"];

                        if (string.Compare(type, "Link") == 0)
                        {
                            // Both kinds are tagged with context label 5 and this assignment id,
                            // the same pair that CreateObject and UpdateObject give their groups.
                            LinkItem li = new LinkItem()
                            {
                                ContextLabelID = 5, //ASSIGNMENT (5)
                                ContextValue = _assignmentId,
                                ShortDescription = cNull.CheckNull(dr["description"]),
                                LinkID = cNull.CheckNullInteger(dr["id"]),
                                Url = cNull.CheckNull(dr["attachment"])
                            };
                            _linkItems.Add(li);
                        }
                        else if (string.Compare(type, "Download") == 0)
                        {
                            // Download items also receive the school id, which the link items
                            // built above do not get here.
                            DownloadItem di = new DownloadItem()
                            {
                                ContextLabelID = 5, //ASSIGNMENT (5)
                                ContextValue = _assignmentId,
                                ShortDescription = cNull.CheckNull(dr["description"]),
                                LongDescription = cNull.CheckNull(dr["long_description"]),
                                DownloadID = cNull.CheckNullInteger(dr["id"]),
                                FileName = cNull.CheckNull(dr["attachment"]),
                                FileTypeID = cNull.CheckNullInteger(dr["file_type_id"]),
                                FriendlyFileName = cNull.CheckNull(dr["friendly_filename"]),
                                school_id = school_id
                            };
                            _downloadItems.Add(di);
                        }
                    }
                }

                // Section links come from the separate link query. A null result becomes an empty
                // assignment, so the loop below runs zero times.
                Assignment2 tmpA = AssignmentSectionLinksGet(school_id.Value, _assignmentId);
                if (tmpA == null) { tmpA = new Assignment2(); }

                foreach (AssignmentSectionLink asl in tmpA._sectionLinks)
                {
                    // Decodes the visibility map back into the two flags. The lookup throws
                    // KeyNotFoundException when a linked section never appeared in the assignment
                    // reader.
                    switch (visibility[asl.SectionId])
                    {
                        case 1:
                            asl.PublishInd = true;
                            asl.PublishOnAssignedInd = false;
                            break;
                        case 2:
                            asl.PublishInd = false;
                            asl.PublishOnAssignedInd = true;
                            break;
                        default:
                            asl.PublishInd = false;
                            asl.PublishOnAssignedInd = false;
                            break;
                    }
                }
                // Appends, so any links already on this object remain.
                _sectionLinks.AddRange(tmpA.SectionLinks);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one ASSIGNMENT element holding a single ITEM with num="1", whose attributes carry
        /// the assignment fields for AssignmentBulkSave. Plain flags are written with bool.ToString
        /// as "True"/"False", and decimals use the current culture. Assessment and discussion flags
        /// are written as "1"/"0". Any exception yields an empty string.
        /// </summary>
        protected string BuildAssignmentXml()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xWriter = null;

            XmlWriterSettings xWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xWriter = XmlWriter.Create(sb, xWriterSettings);

            try
            {
                //Write the XML document
                xWriter.WriteStartDocument();

                xWriter.WriteStartElement("ASSIGNMENT");

                xWriter.WriteStartElement("ITEM");
                xWriter.WriteAttributeString("num", "1");
                xWriter.WriteAttributeString("id", (AssignmentId == 0) ? AssignmentId.ToString() : AssignmentId.ToString()); //need to always include assignment_id even if it is not an update
                xWriter.WriteAttributeString("sdesc", ShortDescription);
                xWriter.WriteAttributeString("type", AssignmentTypeId.ToString());
                // Dates are sent empty here. Per-section dates travel in the group XML that goes
                // to the same provider call.
                xWriter.WriteAttributeString("adate", "");
                xWriter.WriteAttributeString("ddate", "");
                xWriter.WriteAttributeString("abbr", AbbrDescription);
                xWriter.WriteAttributeString("incgb", IncGradeBook.ToString());
                xWriter.WriteAttributeString("inccg", IncCumGrade.ToString());
                xWriter.WriteAttributeString("maxp", MaxPoints.ToString());
                xWriter.WriteAttributeString("factor", Factor.ToString());
                xWriter.WriteAttributeString("extracredit", ExtraCredit.ToString());
                xWriter.WriteAttributeString("pubgrade", PublishGrade.ToString());
                xWriter.WriteAttributeString("detail", LongDescription);
                xWriter.WriteAttributeString("dbind", DropboxInd.ToString());
                xWriter.WriteAttributeString("dbnumfile", DropboxNumFiles.ToString());
                // Only the time of day is sent, so a late time at 17:30 becomes "17:30:00".
                xWriter.WriteAttributeString("dblatetime", DropboxLateTime.TimeOfDay.ToString());

                // Assessment attributes are written only for assessments. time_to_complete and
                // num_attempts are omitted unless positive, and assessment_id comes from
                // AssessmentCopyId, not AssessmentId, and only when it is positive.
                if (AssessmentInd)
                {
                    xWriter.WriteAttributeString("assessment_ind", "1");
                    xWriter.WriteAttributeString("max_score", MaxScore.ToString());
                    xWriter.WriteAttributeString("max_score_ind", MaxScoreInd.ToString());
                    if (TimeToComplete > 0)
                    {
                        xWriter.WriteAttributeString("time_to_complete", TimeToComplete.ToString());
                    }
                    if (NumberOfAttempts > 0)
                    {
                        xWriter.WriteAttributeString("num_attempts", NumberOfAttempts.ToString());
                    }
                    if (RandomizeQuestions)
                    {
                        xWriter.WriteAttributeString("randomize_questions", "1");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("randomize_questions", "0");
                    }
                    if (QuestionsTogether)
                    {
                        xWriter.WriteAttributeString("questions_together", "1");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("questions_together", "0");
                    }
                    if (AssessmentCopyId > 0)
                    {
                        xWriter.WriteAttributeString("assessment_id", AssessmentCopyId.ToString());
                    }
                }
                else
                {
                    xWriter.WriteAttributeString("assessment_ind", "0");
                }

                // Discussion options are written as "1"/"0" only when DiscussionInd is set.
                // embed_text is added only when it is non-empty.
                if (DiscussionInd)
                {
                    xWriter.WriteAttributeString("discussion_ind", "1");
                    if (ShareDiscussion)
                    {
                        xWriter.WriteAttributeString("share_discussion", "1");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("share_discussion", "0");
                    }
                    if (AlwaysShowDiscussion)
                    {
                        xWriter.WriteAttributeString("show_discussion_ind", "1");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("show_discussion_ind", "0");
                    }
                    if (AllowDiscussionAttach)
                    {
                        xWriter.WriteAttributeString("allow_discussion_attachment", "1");
                    }
                    else
                    {
                        xWriter.WriteAttributeString("allow_discussion_attachment", "0");
                    }
                    if (!String.IsNullOrEmpty(Embed))
                    {
                        xWriter.WriteAttributeString("embed_text", Embed);
                    }
                }
                else
                {
                    xWriter.WriteAttributeString("discussion_ind", "0");
                }

                xWriter.WriteEndElement();

                xWriter.WriteEndDocument();
                xWriter.Close();
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string when there are no section links. For an existing assignment the
        /// root is GROUPS with GROUP children numbered 1, 2, 3. For a new one the root is GROUP
        /// with ITEM children that all carry num="1". In both shapes only the first link is marked
        /// primary.
        /// </summary>
        protected string BuildAssignmentGroupXml()
        {
            StringBuilder sb = new StringBuilder("");
            // en-us formatting keeps the date and time text the same whatever the server culture
            // is.
            CultureInfo ci = new CultureInfo("en-us");
            XmlWriter xWriter = null;

            XmlWriterSettings xWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xWriter = XmlWriter.Create(sb, xWriterSettings);

            try
            {
                if (SectionLinks.Count > 0)
                {
                    //Write the XML document
                    xWriter.WriteStartDocument();

                    //This is the "real" aspect of the Assignment this will be allowed to have 0 sections and all of those will be written
                    xWriter.WriteStartElement((AssignmentId != 0 ? "GROUPS" : "GROUP"));

                    int num = 1;
                    foreach (AssignmentSectionLink sec in SectionLinks)
                    {
                        xWriter.WriteStartElement((AssignmentId != 0 ? "GROUP" : "ITEM"));
                        xWriter.WriteAttributeString("num", (AssignmentId != 0 ? num.ToString() : "1"));
                        xWriter.WriteAttributeString("type", "1");
                        xWriter.WriteAttributeString("pk", sec.SectionId.ToString());
                        // num still counts up for a new assignment, so three links give primary
                        // values 1, 0, 0 even though every num attribute reads "1".
                        xWriter.WriteAttributeString("primary", num == 1 ? "1" : "0");
                        xWriter.WriteAttributeString("adate", sec.ADate.ToString("d", ci));
                        xWriter.WriteAttributeString("ddate", sec.DDate.ToString("d", ci));
                        xWriter.WriteAttributeString("atime", sec.ATime.ToString("t", ci));
                        // Every section gets the same dtime, the assignment's full drop-box late
                        // date and time.
                        xWriter.WriteAttributeString("dtime", DropboxLateTime.ToString(string.Empty, ci));

                        // PublishInd wins when both flags are true. The codes 1, 2 and 0 are the
                        // ones Get decodes from its visibility map.
                        if (sec.PublishInd) { xWriter.WriteAttributeString("p", "1"); }
                        else if (sec.PublishOnAssignedInd) { xWriter.WriteAttributeString("p", "2"); }
                        else { xWriter.WriteAttributeString("p", "0"); }

                        xWriter.WriteAttributeString("r", "0");

                        xWriter.WriteEndElement();
                        num++;
                    }

                    xWriter.WriteEndElement();

                    xWriter.WriteEndDocument();
                    xWriter.Close();
                }
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// This XML is not supposed to be used for getting booleans or null values. If with_notification_ind is passed to it then there is 
        /// a logic flaw that means IncGradeBook, and PublishGrade are expected to be 1 or 0 instead of TRUE or FALSE
        /// </summary>
        /// <returns></returns>
        protected string BuildAssignmentSectionAddXml()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter xWriter = null;

            XmlWriterSettings xWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xWriter = XmlWriter.Create(sb, xWriterSettings);

            //This section of the code is here to make sure that accidental use of update doesn't generate an obnoxious amount of new assignment_index records
            //As the results are zero from a create type where there are more than 1
            Assignment2 previous = new Assignment2() { school_id = _school_id, AssignmentId = _assignmentId };
            // Loading the stored copy makes every call to this builder hit the database. Without a
            // school id, Get returns false, the stored lists stay empty and every current section
            // counts as new.
            previous.Get();
            // Keeps only sections whose id is not already stored. For example, current 10, 11, 12
            // against stored 10, 11 leaves just 12.
            List<AssignmentSectionLink> sectionsToAdd = SectionLinks.Where(t => !previous.SectionLinks.Any(o => o.SectionId == t.SectionId)).ToList();
            previous = null;

            try
            {
                // When there are no new sections the result is an empty string, not an empty
                // Groups element.
                if (sectionsToAdd.Count > 0)
                {
                    //Write the XML document
                    xWriter.WriteStartDocument();
                    xWriter.WriteStartElement("Groups");

                    foreach (AssignmentSectionLink sec in sectionsToAdd)
                    {
                        xWriter.WriteStartElement("Data");
                        xWriter.WriteAttributeString("Type", "1");
                        // Value and LeadValue both carry the section id, and Date1 and Date2 are
                        // sent empty.
                        xWriter.WriteAttributeString("Value", sec.SectionId.ToString());
                        xWriter.WriteAttributeString("LeadValue", sec.SectionId.ToString());
                        //These Attributes don't work anymore, they are now set in child stored procedure because of the view age processes
                        xWriter.WriteAttributeString("Selected", "1");
                        xWriter.WriteAttributeString("PrimaryInd", "0");

                        xWriter.WriteAttributeString("Date1", "");
                        xWriter.WriteAttributeString("Date2", "");

                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.WriteEndDocument();
                    xWriter.Close();
                }
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Describes copying this assignment into each listed section for Assignment2AddExisting.
        /// It writes one ITEM per link, each marked primary and as a copy, with sendnotif "false"
        /// and the link's own dates and publish flags. An empty SectionLinks gives an empty string.
        /// </summary>
        protected string BuildAddExistingXml()
        {
            StringBuilder sb = new StringBuilder("");
            CultureInfo ci = new CultureInfo("en-us");
            XmlWriter xWriter = null;

            XmlWriterSettings xWriterSettings = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            xWriter = XmlWriter.Create(sb, xWriterSettings);

            try
            {
                if (SectionLinks.Count > 0)
                {
                    //Write the XML document
                    xWriter.WriteStartDocument();
                    xWriter.WriteStartElement("ITEMS");

                    foreach (AssignmentSectionLink clone in SectionLinks)
                    {
                        xWriter.WriteStartElement("ITEM");

                        //If it is intended to add more than one section to an existing assignment then we need to use 
                        //In create a seed value because in update this field exists at the top level.
                        if (AssignmentId > 0)
                            xWriter.WriteAttributeString("ItemID", AssignmentId.ToString());
                        else
                            xWriter.WriteAttributeString("ItemID", clone.AssignmentId.ToString());

                        xWriter.WriteAttributeString("Type", "1");
                        xWriter.WriteAttributeString("Value", clone.SectionId.ToString());
                        xWriter.WriteAttributeString("sendnotif", "false");
                        // Publish flags are sent as "True"/"False" here, unlike the 1/2/0 code in
                        // the group XML.
                        xWriter.WriteAttributeString("PublishInd", clone.PublishInd.ToString());
                        xWriter.WriteAttributeString("PublishAssigned", clone.PublishOnAssignedInd.ToString());
                        xWriter.WriteAttributeString("PrimaryInd", "1");
                        xWriter.WriteAttributeString("CopyInd", "1");

                        xWriter.WriteAttributeString("Date1", clone.ADate.ToString("d", ci));
                        xWriter.WriteAttributeString("a_time", clone.ATime.ToString("t", ci));
                        xWriter.WriteAttributeString("Date2", clone.DDate.ToString("d", ci));

                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteEndElement();
                    xWriter.WriteEndDocument();
                    xWriter.Close();
                }
            }
            catch (Exception)
            {
                sb.Remove(0, sb.Length);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Saves a new assignment and its sections in one provider call, then creates link and
        /// download attachments against the returned id, and queues notification 54 if
        /// SendNotification is set. Throws cBLException when no school id is set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int assignmentId = AssignmentId;
            if (school_id.HasValue)
            {
                //Create the assignment record itself and then it's sections included in group_table and assignment_index records
                DataSet ds = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentBulkSave(loggedInUserId, BuildAssignmentXml(), BuildAssignmentGroupXml());
                // The new id is read from row 0, column 1 of the second table, and only when that
                // table has exactly one row. Otherwise the id already on the object is used for
                // the attachments and returned.
                if (ds.Tables[1] != null && ds.Tables[1].Rows.Count == 1)
                    assignmentId = (int)ds.Tables[1].Rows[0][1];

                //Take all our file items and create them as links
                if (LinkItems.Count > 0)
                {
                    #region Link
                    foreach (LinkItem o in LinkItems)
                    {
                        // Groups are replaced rather than appended, so each new link carries
                        // exactly one group: this assignment as primary and selected.
                        o.Groups = new List<ContentGroup>();
                        o.NotLoadedFromDb();
                        o.Groups.Add(new ContentGroup()
                        {
                            ContextLabelId = 5,  //ASSIGNMENT (5)
                            ContextValue = assignmentId,
                            Selected = true,
                            PrimaryInd = true,
                            Sort = 0
                        });
                        o.ContextValue = assignmentId;
                        o.ContextLabelID = 5; //ASSIGNMENT (5)
                        o.school_id = school_id;
                        o.Create(loggedInUserId);
                    }
                    #endregion
                }

                //Take all our file items and create them as downloads
                if (DownloadItems.Count > 0)
                {
                    #region Download
                    //We should really make sure that the files came up fine before we start doing this...
                    //but instead all we are doing is throwing those ones away

                    //Assignment section in the CM system is made as a child section of the root always
                    //To obtain the root sub_category_id one must go all the way to the root this call doesn't even require a database hit
                    int subCatid = ((IDbDataProviderForCM)DbProviderFactory.GetDbProvider(school_id.Value)).GetContentGroup((int)cEnum.ContextLabelEnum.Assignment, "D");
                    // The download sub-category is looked up once before the loop and shared by
                    // all items.
                    foreach (DownloadItem o in DownloadItems)
                    {
                        // The temp name and the user's file name are captured before FileName is
                        // overwritten. The record is created with the temp name, and the user's
                        // name is still needed afterwards for its extension.
                        string uploaded = o.UploadedFile;
                        string actualname = o.FileName;
                        o.FileName = o.UploadedFile; //this the first instance of the the uplaoded file

                        o.Groups = new List<ContentGroup>();
                        o.NotLoadedFromDb();
                        o.DownloadUrl = "";
                        o.Groups.Add(new ContentGroup()
                        {
                            ContextLabelId = 5,  //ASSIGNMENT (5)
                            ContextValue = assignmentId,
                            Selected = true,
                            PrimaryInd = true,
                            Sort = 0
                        });
                        o.ContextValue = assignmentId;
                        o.ContextLabelID = 5; //ASSIGNMENT (5)
                        o.school_id = school_id;
                        o.SubCategoryID = subCatid;
                        // Create returns the new download id, which becomes part of the stored
                        // file name.
                        int createdId = o.Create(loggedInUserId);

                        //Now that we have our id back from the database we need to rename the file we just uploaded
                        int dot = actualname.LastIndexOf(".", StringComparison.Ordinal);
                        // Both a created id and a dot in the user's name are needed to rename, so
                        // id 42 with "notes.pdf" gives "download_42.pdf". A name without a dot, or
                        // a create that returned 0, deletes the temp file instead.
                        if (createdId > 0 && dot > -1 && dot < (actualname.Length))
                        {
                            string newName = "download_" + createdId + actualname.Substring(dot);
                            MoveFromTemp(uploaded, newName);
                        }
                        else
                        {
                            //delete the file
                            RemoveTempFile(uploaded);
                        }
                    }
                    #endregion
                }

                //If the notification boolean has been set, then it's time to enter these into the notification, batch must then
                //determine if the credentialed_users have perms to see them in the results so that it doesn't look like they are being sent
                //to people when they couldn't possibly get the message
                if (SendNotification)
                {
                    // Queues action 54 with the new assignment id as its single item.
                    QueueNotification(54, CreateNotificationXML(54, assignmentId));
                }

                return assignmentId;
            }
            throw new cde.cBLException("CreateObject cannot be called on an object without a school id.", cde.ExceptionCode.BlCResourceNotAssociatedWithSchool);
        }

        /// <summary>
        /// Applies the edit against the stored copy loaded by Get, in order: add new sections,
        /// remove dropped ones, save the assignment fields, then create, delete or update each
        /// attachment. Notifications for the listed sections are queued last as action 55. Throws
        /// cBLException when no school id is set.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            int assignmentId = AssignmentId;
            if (school_id.HasValue)
            {
                //We use this pointer later on to find the records that the user has removed from our Assignment
                Assignment2 previous = new Assignment2() { school_id = _school_id, AssignmentId = _assignmentId };
                previous.Get();

                //First we have to update this section with the possibility of new section links being passed to it
                bool add = (SectionLinks.Where(t => !previous.SectionLinks.Any(o => o.SectionId == t.SectionId)).Count() > 0);
                // add being true means SectionLinks is non-empty, so the add call below can always
                // read the first link's dates. It passes the whole object along with those dates.
                List<AssignmentSectionLink> removes = previous.SectionLinks.Where(t => !SectionLinks.Any(s => s.SectionId == t.SectionId)).ToList();

                //And of course this procedure is only allowed to add even if you pass XML containing records that are already part of the Assignment
                if (add)
                {
                    ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).Assignmnet2SectionsAdd(this, SectionLinks[0].ADate, SectionLinks[0].DDate, loggedInUserId);
                }

                //If we have removed one of our secondary section links then XChange the client that 
                //what we need to remove now has been removed we will now remove it server side
                if (removes.Count > 0)
                {
                    // Builds the same List/D shape as BuildSectionRemoveXml, by string
                    // concatenation, with one sid per removed section.
                    string assIdxs = "<List>";
                    foreach (AssignmentSectionLink r in removes) { assIdxs += "<D sid=\"" + r.SectionId + "\"/>"; }
                    assIdxs += "</List>";
                    ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentSectionsRemove(AssignmentId, assIdxs, loggedInUserId);
                }

                //Process the links of the file itemss the third and final part to this update
                ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).Assignment2Save(this, loggedInUserId);

                //Take all our file items and create them as links
                if (LinkItems.Count > 0)
                {
                    #region Link
                    // Links with LinkID 0 are created. An existing link whose ContextValue is -1
                    // is deleted with DeleteOption 1. Any other existing link is marked dirty and
                    // updated. Each path adds a new group entry for this assignment to whatever
                    // groups the item already carries.
                    foreach (LinkItem o in LinkItems)
                    {
                        if (o.Groups == null) { o.Groups = new List<ContentGroup>(); }

                        if (o.LinkID == 0)
                        {
                            //Newly created files as links will not yet have a groups array
                            o.NotLoadedFromDb();

                            o.Groups.Add(new ContentGroup()
                            {
                                ContextLabelId = 5,  //ASSIGNMENT (5)
                                ContextValue = assignmentId,
                                Selected = true,
                                PrimaryInd = true,
                                Sort = 0
                            });
                            o.ContextValue = AssignmentId;
                            o.ContextLabelID = 5; //ASSIGNMENT (5)
                            o.school_id = school_id;
                            o.Create(loggedInUserId);
                        }
                        else
                        {
                            if (o.ContextValue == -1)
                            {
                                o.ContextValue = AssignmentId;
                                o.Groups.Add(new ContentGroup()
                                {
                                    ContextLabelId = 5,  //ASSIGNMENT (5)
                                    ContextValue = assignmentId,
                                    Selected = true,
                                    PrimaryInd = true,
                                    Sort = 0
                                });
                                o.ContextLabelID = 5; //ASSIGNMENT (5)
                                o.school_id = school_id;
                                o.DeleteOption = 1;
                                o.Delete(loggedInUserId);
                            }
                            else
                            {
                                o.MakeDirty();
                                o.Groups.Add(new ContentGroup()
                                {
                                    ContextLabelId = 5,  //ASSIGNMENT (5)
                                    ContextValue = assignmentId,
                                    Selected = true,
                                    PrimaryInd = true,
                                    Sort = 0
                                });
                                o.ContextValue = AssignmentId;
                                o.ContextLabelID = 5; //ASSIGNMENT (5)
                                o.school_id = school_id;
                                o.Update(loggedInUserId);
                            }
                        }
                    }
                    #endregion
                }

                //Take all our file items and create them as downloads
                if (DownloadItems.Count > 0)
                {
                    #region Download
                    //We should really make sure that the files came up fine before we start doing this...
                    //but instead all we are doing is throwing those ones away

                    //Assignment section in the CM system is made as a child section of the root always
                    //To obtain the root sub_category_id one must go all the way to the root this call doesn't even require a database hit
                    foreach (DownloadItem o in DownloadItems)
                    {
                        string uploaded = o.UploadedFile;
                        string actualname = o.FileName;
                        // Unlike CreateObject, the sub-category is looked up again for every
                        // download item.
                        int subCatid = ((IDbDataProviderForCM)DbProviderFactory.GetDbProvider(school_id.Value)).GetContentGroup((int)cEnum.ContextLabelEnum.Assignment, "D");

                        if (o.Groups == null) { o.Groups = new List<ContentGroup>(); }

                        // Downloads follow the same rules as links. DownloadID 0 creates the
                        // record and renames the uploaded temp file. ContextValue -1 deletes the
                        // record and then its stored file. Anything else is updated in place.
                        if (o.DownloadID == 0)
                        {
                            //Newly created files will not yet have a groups array
                            o.NotLoadedFromDb();

                            o.DownloadUrl = "";
                            o.Groups.Add(new ContentGroup()
                            {
                                ContextLabelId = 5,  //ASSIGNMENT (5)
                                ContextValue = assignmentId,
                                Selected = true,
                                PrimaryInd = true,
                                Sort = 0
                            });
                            o.ContextValue = assignmentId;
                            o.ContextLabelID = 5; //ASSIGNMENT (5)
                            o.school_id = school_id;
                            o.SubCategoryID = subCatid;
                            int createdId = o.Create(loggedInUserId);

                            //Now that we have our id back from the database we need to rename the file we just uploaded
                            int dot = actualname.LastIndexOf(".", StringComparison.Ordinal);
                            if (createdId > 0 && dot > -1 && dot < (actualname.Length))
                            {
                                string newName = "download_" + createdId + actualname.Substring(dot);
                                MoveFromTemp(uploaded, newName);
                            }
                            else
                            {
                                //delete the file
                                RemoveTempFile(uploaded);
                            }
                        }
                        else
                        {
                            if (o.ContextValue == -1)
                            {
                                // The stored file name is kept before Delete, so the file can
                                // still be removed from the download folder afterwards.
                                string origFile = o.FileName;

                                o.Groups.Add(new ContentGroup()
                                {
                                    ContextLabelId = 5,  //ASSIGNMENT (5)
                                    ContextValue = assignmentId,
                                    Selected = true,
                                    PrimaryInd = true,
                                    Sort = 0
                                });
                                o.ContextValue = AssignmentId;
                                o.ContextLabelID = 5; //ASSIGNMENT (5)
                                o.SubCategoryID = subCatid;
                                o.school_id = school_id;
                                o.Delete(loggedInUserId);

                                RemoveFile(origFile);
                            }
                            else
                            {
                                //Update old file to what we just uploaded

                                o.MakeDirty();
                                o.Groups.Add(new ContentGroup()
                                {
                                    ContextLabelId = 5,  //ASSIGNMENT (5)
                                    ContextValue = assignmentId,
                                    Selected = true,
                                    PrimaryInd = true,
                                    Sort = 0
                                });
                                o.ContextValue = AssignmentId;
                                o.ContextLabelID = 5; //ASSIGNMENT (5)
                                o.SubCategoryID = subCatid;
                                o.school_id = school_id;

                                //test for changing file name
                                if (!String.IsNullOrEmpty(uploaded))
                                {
                                    // A new upload replaces the stored file under the existing
                                    // download id, so id 7 with "report.docx" gives
                                    // "download_7.docx". A name without a dot skips the move.
                                    int dot = actualname.LastIndexOf(".", StringComparison.Ordinal);

                                    if (dot > -1 && dot < (actualname.Length))
                                    {
                                        string newName = "download_" + o.DownloadID + actualname.Substring(dot);
                                        MoveFromTemp(uploaded, newName);
                                        // actualname was read from FileName, so after an upload
                                        // OriginalFile equals FileName and the rename block below
                                        // is skipped. That block runs only when the caller
                                        // supplied a different OriginalFile. It then gives the
                                        // FileName file the OriginalFile name.
                                        o.OriginalFile = actualname;
                                        //this is NOT an update of file row in the database, since the file name is not changing
                                    }
                                }

                                //renaming old file where a new file exists
                                if ((!String.IsNullOrEmpty(o.OriginalFile)) && (o.OriginalFile != o.FileName))
                                {
                                    //Move new name back to old name, delete old name first
                                    if (!UpdateAttachedFile(o.OriginalFile, o.FileName))
                                    {
                                        //something bad happened probably log this. Cannot rename new file as what the old file's name was
                                    }
                                }

                                // The item is updated whether or not a file was moved or renamed.
                                o.Update(loggedInUserId);
                            }
                        }
                    }
                    #endregion
                }

                //If the notification boolean has been set, then it's time to enter these into the notification, batch must then
                //determine if the credentialed_users have perms to see them in the results so that it doesn't look like they are being sent
                //to people when they couldn't possibly get the message
                if ((Notifications != null) && (Notifications.Count > 0))
                {
                    //Enumerate the object Graph for the assignment assignment_index w/pk and context_value and context_label
                    Assignment2 setPKs = AssignmentSectionLinksGet(school_id.Value, assignmentId);
                    // Section ids in Notifications are turned into assignment index ids from a
                    // fresh read of the links, taken after the add and remove steps above. A
                    // section id with no matching link maps to 0.
                    List<cNotificationMessage.sendItem> items = new List<cNotificationMessage.sendItem>();
                    foreach (int secId in Notifications)
                    {
                        cNotificationMessage.sendItem item = new cNotificationMessage.sendItem();
                        item.Checked = true;
                        items.Add(item);
                        item.PK = GetAssignmentIndexFromSection(secId, setPKs.SectionLinks);
                    }
                    // Action 55 carries one checked item per listed section, in the order of
                    // Notifications.
                    QueueNotification(55, cNotificationMessage.SaveNotificationXML(55, items));
                }

                return assignmentId;
            }
            throw new cde.cBLException("CreateObject cannot be called on an object without a school id.", cde.ExceptionCode.BlCResourceNotAssociatedWithSchool);
        }

        /// <summary>
        /// Deletes by AssignmentId, passing the user id as the last-modify value. Throws
        /// cBLException when no school id is set.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            int assignmentId = AssignmentId;
            if (school_id.HasValue)
            {
                ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentDelete(assignmentId, loggedInUserId);
                return assignmentId;
            }
            throw new cde.cBLException("DeleteObject cannot be called on an object without a school id.", cde.ExceptionCode.BlCResourceNotAssociatedWithSchool);
        }

        /// <summary>
        /// Copies this assignment into the sections in SectionLinks. It needs a school id, because
        /// school_id.Value throws InvalidOperationException otherwise. The provider returns two
        /// result sets, read in order: file pairs to copy, then ids. The result is 0 when the
        /// second set is empty.
        /// </summary>
        public int AddExisting(int loggedInUserId)
        {
            string xml = BuildAddExistingXml();

            using (IDataReader drt = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).Assignment2AddExisting(xml, loggedInUserId))
            {

            string oldFile;
            string newFile;

            while (drt.Read())
            {
                // Columns 2 and 3 hold the existing and new file names inside the school's
                // download folder. File.Copy does not overwrite, so an existing target throws
                // IOException.
                oldFile = drt.GetString(2);
                newFile = drt.GetString(3);

                CopyFile(oldFile, newFile);
            }

            //Go to next select statement
            drt.NextResult();

            List<int> sectionIds = new List<int>();
            int assID = 0;
            while (drt.Read())
            {
                int kk = drt.GetInt32(0);

                sectionIds.Add(kk);
            }
            // The first id of this result set is the created assignment's, as the notification below sends it.
            if (sectionIds.Count > 0) assID = sectionIds[0];

            //Check if we have to create the notification
            if (SendNotification)
            {
                // Uses the first returned id, the same value returned as assID.
                QueueNotification(54, CreateNotificationXML(54, sectionIds[0]));
            }

            return assID;
            }
        }

        /// <summary>
        /// Wraps a single checked, non-removed item whose PK is the given id.
        /// cNotificationMessage.SaveNotificationXML produces the XML text, and the action id is
        /// passed through unchanged.
        /// </summary>
        public string CreateNotificationXML(int actionId, int assignmentId)
        {
            //Use my class to make my XMl for me
            //So just enclose it in an XML element No declaration etc...
            List<cNotificationMessage.sendItem> items = new List<cNotificationMessage.sendItem>();
            cNotificationMessage.sendItem item = new cNotificationMessage.sendItem();
            items.Add(item);
            item.Checked = true;
            item.rmv = false;
            item.PK = assignmentId;
            return cNotificationMessage.SaveNotificationXML(actionId, items);
        }

        /// <summary>
        /// Saves a queued message for this object's school and last modifying user. Context label
        /// and value are always 0, so the target exists only inside the XML.
        /// </summary>
        public void QueueNotification(int actionId, String xml)
        {
            new cNotificationMessage()
            {
                school_id = this.school_id,
                ActionID = actionId,
                MessageXML = xml,
                ContextLabelID = 0,
                ContextValue = 0,
                last_modify_user_id = this.last_modify_user_id
            }.NotificationMessageQueueSave();
        }

        /// <summary>
        /// Linear search that returns the AssignmentIndexId of the first link with a matching
        /// section id, or 0 when nothing matches or the list is empty.
        /// </summary>
        public int GetAssignmentIndexFromSection(int sectionId, List<AssignmentSectionLink> sections)
        {
            int ret = 0;

            foreach (AssignmentSectionLink section in sections)
            {
                if (section.SectionId == sectionId)
                {
                    ret = section.AssignmentIndexId;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Direct pass-through to the school's provider; nothing here checks the status value.
        /// </summary>
        public static void AssignmenStatusUpdate(int schoolID, int assignmentIndexId, int userId, int assignmentStatus)
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentStatusUpdate(assignmentIndexId, userId, assignmentStatus);
        }

        public static void AssignmentSettingsSave(int schoolID, int userId, bool gradebookInd)
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentSettingsSave(userId, gradebookInd);
        }

        #endregion methods

        /// <summary>
        /// Moves an uploaded file from the configured temp folder into the school's download folder
        /// under newName, replacing any file already there. The temp config value is joined by
        /// plain concatenation, so it must end with a path separator. Throws ArgumentException when
        /// the temp name ends up empty or newName resolves outside the download folder.
        /// </summary>
        private void MoveFromTemp(string tmpName, string newName)
        {
            //File should be moveed from the ftpImages\schoold_id\temp directory to ftpImages\schoold_id\download directory
            //Get the value of ftp attachments directory
            string ftpimages = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"];

            if (tmpName.Contains("/"))  //the APIs come with a relative URL
            {
                // For example, "/temp/ab12.pdf" becomes "ab12.pdf". Path.GetFileName below then
                // strips any backslash directory part as well.
                tmpName = tmpName.Substring(tmpName.LastIndexOf(Convert.ToChar("/")) + 1);
            }
            tmpName = Path.GetFileName(tmpName);

            string sourceFile = (System.Configuration.ConfigurationManager.AppSettings["pdTempPhysicalPath"]) + tmpName;

            string origFilePath = PathInFolder(ftpimages + this.SchoolId.ToString() + "\\download\\", newName);
            if (String.IsNullOrEmpty(tmpName) || origFilePath == null)
            {
                throw new ArgumentException("The file name is not valid.");
            }

            if (!Directory.Exists(ftpimages + this.SchoolId.ToString() + "\\download"))
            {
                Directory.CreateDirectory(ftpimages + this.SchoolId.ToString() + "\\download");
            }

            // File.Move does not overwrite, so an existing target is deleted first.
            if (File.Exists(origFilePath))
            {
                File.Delete(origFilePath);
            }

            File.Move(sourceFile, origFilePath);

            //Delete our file just to make sure
            if (File.Exists(origFilePath))
            {
                File.Delete(sourceFile);
            }

        }

        /// <summary>
        /// Copies between two names in the school's download folder. It does nothing, without
        /// error, when the folder or the source file is missing or either name leaves the folder.
        /// </summary>
        private void CopyFile(String source, String destination)
        {
            string ftpimages = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + this.SchoolId.ToString() + "\\download\\";

            string origFilePath = PathInFolder(ftpimages, source);
            string newFilePath = PathInFolder(ftpimages, destination);


            if (Directory.Exists(ftpimages) && origFilePath != null && newFilePath != null)
            {
                if (File.Exists(origFilePath))
                {
                    File.Copy(origFilePath, newFilePath);
                }
            }
        }

        /// <summary>
        /// Gives newName's file the old name: the old file is deleted when both exist, then the new
        /// one is moved onto the old path. Returns false when either name leaves the folder or the
        /// new file does not exist, and true after the move.
        /// </summary>
        private Boolean UpdateAttachedFile(string oldName, string newName)
        {
            string ftpimages = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + this.SchoolId.ToString() + "\\download\\";

            string origFilePath = PathInFolder(ftpimages, oldName);
            string newFilePath = PathInFolder(ftpimages, newName);

            if (origFilePath == null || newFilePath == null)
            {
                return false;
            }

            if (File.Exists(origFilePath) && File.Exists(newFilePath))
            {
                File.Delete(origFilePath);
            }

            //and rename new file as old file
            if (File.Exists(newFilePath))
            {
                File.Move(newFilePath, origFilePath);
                return true;
            } else { 
                return false; 
            }
        }

        /// <summary>
        /// Deletes a file from the school's download folder. Names that leave the folder and files
        /// that do not exist are ignored.
        /// </summary>
        private void RemoveFile(string name)
        {
            string ftpimages = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + this.SchoolId.ToString() + "\\download\\";

            string filePath = PathInFolder(ftpimages, name);

            if (filePath != null && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Deletes an uploaded file from the temp folder using only the file-name part of tmpName.
        /// Empty names, names that leave the folder and missing files are ignored.
        /// </summary>
        private void RemoveTempFile(string tmpName)
        {
            string filePath = String.IsNullOrEmpty(tmpName) ? null : PathInFolder(System.Configuration.ConfigurationManager.AppSettings["pdTempPhysicalPath"], Path.GetFileName(tmpName));

            if (filePath != null && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Resolves name inside folder and returns the full path, or null when the result does not
        /// lie strictly below folder. With folder ending in \download\, the name "..\x.pdf"
        /// resolves to the parent and gives null. An empty name resolves to the folder itself and
        /// fails the length test. The prefix check relies on folder ending with a separator, as the
        /// download-folder callers' values do, and it ignores case.
        /// </summary>
        private static string PathInFolder(string folder, string name)
        {
            string root = Path.GetFullPath(folder);
            string full = Path.GetFullPath(folder + name);
            return (full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase)) ? full : null;
        }
    }
}
