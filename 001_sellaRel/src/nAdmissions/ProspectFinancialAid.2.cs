/*
 * Holds one financial-aid record for a user and moves it between the database and serialized
 * forms: DALColumn attributes bind properties to result columns, and DataMember and Json
 * attributes control serialization. Reads go through the school's database provider and
 * cCBO.FillList. CreateObject and UpdateObject both follow the same order: log the action, stamp
 * last_modify_user_id, make sure AttachmentFile is not null, save through the provider, and then
 * manage the stored attachment under "admissions\finaid". Stored file names are the record id plus
 * an underscore plus the uploaded name, so a new record must be saved before its file can be
 * moved. Deletion is a static call by id that needs no loaded object.
 */
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nAdmissions;
using System;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets a DataContract serializer handle the concrete AttachmentFile and
    /// FinAidDecisionType objects that sit behind the interface-typed properties.
    /// </summary>
    [KnownType(typeof(FinAidDecisionType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectFinancialAid : BaseObj, IProspectFinancialAid
    {
        /// <summary>
        /// Nullable because a record not yet saved has no id; CreateObject fills it from the value
        /// the provider's save returns.
        /// </summary>
        private int? _finaidId;
        private int _userId;
        private int _financialAidId;
        private string _financialAidDesc;
        private int? _decisionId;
        private string _decisionDesc;
        private int? _decisionTypeId;
        private string _decisionTypeDesc;
        private DateTime? _dateRequested;
        private DateTime? _dateGranted;
        private double? _amountQualified;
        private double? _amountGranted;
        private double? _expectedContribution;
        private double? _familyIncome;
        private string _schoolYearLabel;
        private DateTime? _publishDate;
        private DateTime? _expireDate;
        private int? _candidateDecisionTypeId;
        private string _candidateDecisionDesc;
        private DateTime? _candidateDecisionDt;
        private bool? _paperwork;
        private DateTime? _paperworkDate;
        private int? _lockInd;
        private IAttachmentFile _attachmentFile;
        private string _comment;
        private IFinAidDecisionType _finAidDecisionType;

        /// <summary>
        /// Bound to the "pk" column, and it is the id used as the prefix for attachment file names
        /// in both CreateObject and UpdateObject.
        /// </summary>
        [DALColumn("pk")]
        [DataMember()]
        public int? FinaidId
        {
            get { return this._finaidId; }
            set { this._finaidId = value; }

        }

        [DALColumn("user_id")]
        [DataMember()]
        public int userId
        {
            get { return this._userId; }
            set { this._userId = value; }

        }
        

        
        [DataMember()]
        [DALColumn("financial_aid_id")]
        public int FinancialAidId
        {
            get { return this._financialAidId; }
            set { this._financialAidId = value; }

        }

        [DataMember()]
        [DALColumn("financial_aid_description")]
        public string FinancialAidDesc
        {
            get { return this._financialAidDesc; }
            set { this._financialAidDesc = value; }

        }

        /// <summary>
        /// Two column names are bound to this one property: "financial_aid_decision_id" and
        /// "decision_id".
        /// </summary>
        [DataMember()]
        [DALColumn("financial_aid_decision_id")]
        [DALColumn("decision_id")]
        public int? DecisionId
        {
            get { return this._decisionId; }
            set { this._decisionId = value; }

        }

        [DALColumn("decision_description")]
        [DataMember()]
        public string DecisionDesc
        {
            get { return this._decisionDesc; }
            set { this._decisionDesc = value; }

        }

        [DataMember()]
        [DALColumn("decision_type_id")]
        public int? DecisionTypeId
        {
            get { return this._decisionTypeId; }
            set { this._decisionTypeId = value; }

        }

        [DataMember()]
        [DALColumn("decision_type_description")]
        public string DecisionTypeDesc
        {
            get { return this._decisionTypeDesc; }
            set { this._decisionTypeDesc = value; }

        }

        [DataMember()]
        [DALColumn("date_requested")]
        public DateTime? DateRequested
        {
            get { return this._dateRequested; }
            set { this._dateRequested = value; }

        }

        [DataMember()]
        [DALColumn("date_granted")]
        public DateTime? DateGranted
        {
            get { return this._dateGranted; }
            set { this._dateGranted = value; }

        }

        [DataMember()]
        [DALColumn("amount_qualified")]
        public double? AmountQualified
        {
            get { return this._amountQualified; }
            set { this._amountQualified = value; }

        }

        [DataMember()]
        [DALColumn("amount_granted")]
        public double? AmountGranted
        {
            get { return this._amountGranted; }
            set { this._amountGranted = value; }

        }

        [DALColumn("expected_contribution")]
        [DataMember()]
        public double? ExpectedContribution
        {
            get { return this._expectedContribution; }
            set { this._expectedContribution = value; }

        }

        [DALColumn("family_income")]
        [DataMember()]
        public double? FamilyIncome
        {
            get { return this._familyIncome; }
            set { this._familyIncome = value; }

        }

        [DataMember()]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get { return this._schoolYearLabel; }
            set { this._schoolYearLabel = value; }

        }

        [DALColumn("publish_date")]
        [DataMember()]
        public DateTime? PublishDate
        {
            get { return this._publishDate; }
            set { this._publishDate = value; }

        }

        [DataMember()]
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return this._expireDate; }
            set { this._expireDate = value; }

        }

        [DALColumn("candidate_decision_type_id")]
        [DataMember()]
        public int? CandidateDecisionTypeId
        {
            get { return this._candidateDecisionTypeId; }
            set { this._candidateDecisionTypeId = value; }

        }

        [DataMember()]
        [DALColumn("candidate_decision_desc")]
        public string CandidateDecisionDesc
        {
            get { return this._candidateDecisionDesc; }
            set { this._candidateDecisionDesc = value; }

        }

        [DALColumn("candidate_decision_dt")]
        [DataMember()]
        public DateTime? CandidateDecisionDt
        {
            get { return this._candidateDecisionDt; }
            set { this._candidateDecisionDt = value; }

        }

        [DALColumn("paperwork")]
        [DataMember()]
        public bool? paperwork
        {
            get { return this._paperwork; }
            set { this._paperwork = value; }

        }

        [DataMember()]
        [DALColumn("paperwork_date")]
        public DateTime? PaperworkDate
        {
            get { return this._paperworkDate; }
            set { this._paperworkDate = value; }

        }

        [DALColumn("lock_ind")]
        [DataMember()]
        public int? LockInd
        {
            get { return this._lockInd; }
            set { this._lockInd = value; }

        }

        /// <summary>
        /// Json.NET cannot create an interface type, so this property is hidden from JSON, and the
        /// private AttachmentFileValue carries the same field under the "AttachmentFile" name.
        /// </summary>
        [DALSubInfo(typeof(AttachmentFile))]
        [DataMember()]
        [JsonIgnore]
        public IAttachmentFile AttachmentFile
        {
            get { return this._attachmentFile; }
            set { this._attachmentFile = value; }

        }

        /// <summary>
        /// Json.NET can reach this private property through JsonProperty. The getter casts with
        /// "as", so an IAttachmentFile that is not an AttachmentFile serializes as null. The setter
        /// writes the same backing field as the public property.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileValue
        {
            get { return this._attachmentFile as AttachmentFile; }
            set { this._attachmentFile = value; }
        }

        /// <summary>
        /// Has no DALColumn, so unlike the other scalar properties it is not bound to a column name
        /// by an attribute.
        /// </summary>
        [DataMember()]
        public string Comment
        {
            get { return this._comment; }
            set { this._comment = value; }

        }

        /// <summary>
        /// Uses the same pattern as AttachmentFile: the interface-typed property is JsonIgnore'd,
        /// and the private FinAidDecisionTypeValue below serializes the concrete
        /// FinAidDecisionType.
        /// </summary>
        [DALSubInfo(typeof(FinAidDecisionType))]
        [DataMember()]
        [JsonIgnore]
        public IFinAidDecisionType FinAidDecisionType
        {
            get { return this._finAidDecisionType; }
            set { this._finAidDecisionType = value; }

        }

        [JsonProperty("FinAidDecisionType")]
        private FinAidDecisionType FinAidDecisionTypeValue
        {
            get { return this._finAidDecisionType as FinAidDecisionType; }
            set { this._finAidDecisionType = value; }
        }



        /// <summary>
        /// schoolId picks the database provider, userId and FinaidId are passed to its query
        /// unchanged, and cCBO.FillList turns the returned rows into objects.
        /// </summary>
        public static List<ProspectFinancialAid> ProspectFinancialAidGet(int schoolId, int loggedInUserId, int userId, int? FinaidId)
        {

            return cCBO.FillList<ProspectFinancialAid>(DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidGet(userId, FinaidId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Logs the save with the school and the acting user before any database work is done.
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectFinancialAid.CreateObject", cEnum.ActionType.SAVE);
            last_modify_user_id = loggedInUserId;


            // An empty AttachmentFile replaces a null one, so the reads of Attachment and
            // AttachmentTemp below never dereference null.
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            // The provider returns the new id, which then becomes FinaidId. This must happen
            // before the file move, because the id is the prefix of the stored file name.
            FinaidId = DbProviderFactory.GetDbProvider((int)school_id).ProspectFinancialAidSave((IProspectFinancialAid)this);


            //determine if attachment has been moved to temp in legacy file system and move it to ftp
            if(!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                // The file is moved only when both a name and a temp location are present. For
                // example, FinaidId 42 and Attachment "aid.pdf" move the temp file to "42_aid.pdf"
                // in the folder. InvariantCulture keeps the digits of the id free of culture
                // formatting.
                sellaRel.nTools.FileUtility fileUtility = new nTools.FileUtility((int)school_id, loggedInUserId);

                fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, FinaidId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\finaid");
            }
            
            return FinaidId.Value;
        }

        /// <summary>
        /// Logs under ActionType.SAVE, just as the save methods do, and then deletes by id, passing
        /// masterUserId to the provider.
        /// </summary>
        public static void ProspectFinancialAidDelete(int schoolId, int masterUserId, int finaidId)
        {
            cLogger.LogBLAction(schoolId, masterUserId, "ProspectFinancialAid.DeleteObject", cEnum.ActionType.SAVE);

            DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidDelete(finaidId, masterUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectFinancialAid.UpdateObject", cEnum.ActionType.SAVE);
            last_modify_user_id = loggedInUserId;


            // Applies the same null guard as CreateObject, and the attachment reads below depend
            // on it.
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            // Adds the id prefix only for a fresh upload (AttachmentTemp set) whose name lacks it,
            // so saving again does not stack prefixes. For example, with id 42, "aid.pdf" becomes
            // "42_aid.pdf", while "42_aid.pdf" stays as it is.
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!(this.AttachmentFile.Attachment.StartsWith(FinaidId.ToString() + "_", StringComparison.Ordinal)) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = FinaidId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            // Saves after the rename, so the stored name matches the file name used in the move
            // below. The returned id is not needed because FinaidId is already known.
            DbProviderFactory.GetDbProvider((int)school_id).ProspectFinancialAidSave((IProspectFinancialAid)this);

            //determine if attachment has been moved to temp in legacy file system and move it to ftp
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                // FileUtility is created only when there is a file to remove or to add.
                sellaRel.nTools.FileUtility fileUtility = new nTools.FileUtility((int)school_id, loggedInUserId);

                // The name to remove gets the same id prefix if it is missing before it is
                // deleted. For example, with id 42, "old.pdf" becomes "42_old.pdf".
                if (!string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    if (!(this.AttachmentFile.AttachmentRemove.StartsWith(FinaidId.ToString() + "_", StringComparison.Ordinal)))
                    {
                        this.AttachmentFile.AttachmentRemove = FinaidId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    fileUtility.fileFuncs.DeleteFile("admissions\\finaid", this.AttachmentFile.AttachmentRemove);
                }

                // Attachment was already prefixed above, so unlike CreateObject no prefix is added
                // here.
                if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\finaid");
                }
            }

            // FinaidId is expected to hold a value, because an update works on a record that
            // already has an id.
            return FinaidId.Value;
        }

    }
}
