/*
 * Represents a prospect's enrollment contract: each property maps to a database column through
 * DALColumn and is serialized through DataMember, and the linked attachment, contract type,
 * application form, payment plan and fee list are nested objects. ProspectContractGet turns a flat
 * reader into contracts, where each row holds contract columns plus at most one fee, and
 * consecutive rows for the same contract are folded into one object with a fee list. CreateObject
 * and UpdateObject are BaseObj overrides that reduce the attachment name to a bare file name and
 * save through the school's DB provider, passing the fees as XML built by GetFeesXML. After the
 * save they move or delete the attachment files in the admissions\contracts folder, whose names
 * carry a "{contractId}_" prefix. The static delete, aid-flag update and process helpers each log
 * the action and then make a single provider call.
 */
using sellaRel.nEnrollmentContract;
using sellaRel.nOnlineApplication;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Services;
using System.Xml.Linq;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nEnrollmentContract;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The KnownType list names the concrete classes that sit behind the interface-typed
    /// properties, so the data contract serializer can write and read them.
    /// </summary>
    [KnownType(typeof(ProspectContractFees))]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(ContractPaymentPlan))]
    [KnownType(typeof(ContractType))]
    [KnownType(typeof(ApplicationForm))]
    public class ProspectContract : BaseObj, IProspectContract
    {
        #region Fields

        /// <summary>
        /// Backing fields for the properties below; nullable ones stay null when
        /// ProspectContractGet finds DBNull in the matching column, unless noted there.
        /// </summary>
        private Int32 _userId;
        private Int32? _contractId;
        private String _schoolYearLabel;
        private DateTime? _effectiveDate;
        private DateTime? _endDate;
        private DateTime? _sendDate;
        private DateTime? _returnDate;

        private Double? _amountDue;
        private Double? _amountPaid;
        private Double? _depositAmtDue;
        private Double? _depositAmountReceived;
        private DateTime? _depositReceivedDate;
        private Double? _tuition;

        private Boolean? _tuitionIns;
        private Double? _fees;
        private Boolean? _hold;
        private Int32? _holdTypeId;
        private String _holdReason;

        private String _specialComment;

        private Int32? _paymentPlanId;

        private Int32? _applicationFormId;
        private Int32? _applicationId;
        private Boolean? _noReturn;

        private Int32? _noReturnBy;
        private String _noReturnByName;
        private DateTime? _noReturnDate;
        private String _noReturnComment;

        /// <summary>
        /// Read by SignedStatusDesc, where only the codes 1 and 2 have text.
        /// </summary>
        private Int32? _signedStatus;
        private Int32? _locked;
        private Boolean _withdrawn;
        private IAttachmentFile _attachmentFile;
        private String _comment;

        private IContractType _contractType;

        private IApplicationForm _applicationForm;
        private IContractPaymentPlan _contractPaymentPlan;
        /// <summary>
        /// Stays null until ProspectContractGet meets a fee row for this contract or a caller
        /// assigns it; GetFeesXML returns null in that case.
        /// </summary>
        private List<ProspectContractFees> _prospectFees;

        private Boolean? _applyForAidInd;
        private String _contractStatusDesc;

         private Int32? _contractStatusId;
         private Boolean? _contractManualSubmit;

         private Boolean? _lockReturnDate;
        #endregion

        #region Properties
        [DALColumn("user_id")]
        [DataMember]
        public Int32 UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        [DataMember]
        [DALColumn("contract_id")]
        public Int32? ContractId
        {
            get { return _contractId; }
            set { _contractId = value; }
        }
        [DALColumn("school_year_label")]
        [DataMember]
        public String SchoolYearLabel
        {
            get { return _schoolYearLabel; }
            set { _schoolYearLabel = value; }
        }
        [DALColumn("effdate")]
        [DataMember]
        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }
        [DataMember]
        [DALColumn("enddate")]
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        [DataMember]
        [DALColumn("send_date")]
        public DateTime? SendDate
        {
            get { return _sendDate; }
            set { _sendDate = value; }
        }
        [DALColumn("return_date")]
        [DataMember]
        public DateTime? ReturnDate
        {
            get { return _returnDate; }
            set { _returnDate = value; }
        }
        [DataMember]
        [DALColumn("amount_due")]
        public Double? AmountDue
        {
            get { return _amountDue; }
            set { _amountDue = value; }
        }
        [DataMember]
        [DALColumn("amount_paid")]
        public Double? AmountPaid
        {
            get { return _amountPaid; }
            set { _amountPaid = value; }
        }
        [DALColumn("deposit_amt_due")]
        [DataMember]
        public Double? DepositAmtDue
        {
            get { return _depositAmtDue; }
            set { _depositAmtDue = value; }
        }
        [DALColumn("deposit_amt_rec")]
        [DataMember]
        public Double? DepositAmountReceived
        {
            get { return _depositAmountReceived; }
            set { _depositAmountReceived = value; }
        }

        [DataMember]
        [DALColumn("deposit_rec_date")]
        public DateTime? DepositReceivedDate
        {
            get { return _depositReceivedDate; }
            set { _depositReceivedDate = value; }
        }
        /// <summary>
        /// Unlike most properties, Tuition has no DALColumn; ProspectContractGet fills it by hand
        /// from the "tuition" column.
        /// </summary>
        [DataMember]
        public Double? Tuition
        {
            get { return _tuition; }
            set { _tuition = value; }
        }
        [DataMember]
        [DALColumn("tuition_insurance_ind")]
        public Boolean? TuitionIns
        {
            get { return _tuitionIns; }
            set { _tuitionIns = value; }
        }
        [DataMember]
        public Double? Fees
        {
            get { return _fees; }
            set { _fees = value; }
        }
        [DataMember]
        [DALColumn("hold_ind")]
        public Boolean? Hold
        {
            get { return _hold; }
            set { _hold = value; }
        }
        [DALColumn("contract_hold_type_id")]
        [DataMember]
        public Int32? HoldTypeId
        {
            get { return _holdTypeId; }
            set { _holdTypeId = value; }
        }
        [DataMember]
        [DALColumn("hold_reason")]
        public String HoldReason
        {
            get { return _holdReason; }
            set { _holdReason = value; }
        }
        [DALColumn("special_comment")]
        [DataMember]
        public String SpecialComment
        {
            get { return _specialComment; }
            set { _specialComment = value; }
        }
        [DALColumn("payment_plan_id")]
        [DataMember]
        public Int32? PaymentPlanId
        {
            get { return _paymentPlanId; }
            set { _paymentPlanId = value; }
        }
        [DataMember]
        [DALColumn("oa_application_form_id")]
        public Int32? ApplicationFormId
        {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }
        [DataMember]
        [DALColumn("oa_application_id")]
        public Int32? ApplicationId
        {
            get { return _applicationId; }
            set { _applicationId = value; }
        }
        [DataMember]
        [DALColumn("no_return_ind")]
        public Boolean? NoReturn
        {
            get { return _noReturn; }
            set { _noReturn = value; }
        }
        [DataMember]
        [DALColumn("no_return_conf_by")]
        public Int32? NoReturnBy
        {
            get { return _noReturnBy; }
            set { _noReturnBy = value; }
        }
        [DataMember]
        [DALColumn("no_return_conf_name")]
        public String NoReturnByName
        {
            get { return _noReturnByName; }
            set { _noReturnByName = value; }
        }
        [DataMember]
        [DALColumn("no_return_conf_date")]
        public DateTime? NoReturnDate
        {
            get { return _noReturnDate; }
            set { _noReturnDate = value; }
        }
        [DataMember]
        [DALColumn("no_return_comment")]
        public String NoReturnComment
        {
            get { return _noReturnComment; }
            set { _noReturnComment = value; }
        }
        [DataMember]
        [DALColumn("signed_status")]
        public Int32? SignedStatus
        {
            get { return _signedStatus; }
            set { _signedStatus = value; }
        }
        /// <summary>
        /// Has no DataMember, so it is computed on read and not carried in the data contract. 1
        /// gives "signed" and 2 gives "signed &amp; accepted". Null or any other code gives an
        /// empty string.
        /// </summary>
        public String SignedStatusDesc
        {
            get
            {
                String signedStatusDesc = String.Empty;
                if (SignedStatus == 1)
                {
                    signedStatusDesc = "signed";
                }

                if (SignedStatus == 2)
                {
                    signedStatusDesc = "signed & accepted";
                }
                return signedStatusDesc;
            }
        }
        [DataMember]
        [DALColumn("lock_ind")]
        public Int32? Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        [DataMember]
        [DALColumn("withdrawn")]
        public Boolean Withdrawn
        {
            get { return _withdrawn; }
            set { _withdrawn = value; }
        }
        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the concrete type name, so this
        /// interface-typed property can be rebuilt as the right class on deserialization.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile
        {
            get { return _attachmentFile; }
            set { _attachmentFile = value; }
        }
        /// <summary>
        /// Comment has no DALColumn; ProspectContractGet reads it from the "comment" column by
        /// hand.
        /// </summary>
        [DataMember]
        public String Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
        [DataMember]
        [DALSubInfo(typeof(ContractType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IContractType ContractType
        {
            get { return _contractType; }
            set { _contractType = value; }
        }
        [DataMember]
        [DALSubInfo(typeof(ApplicationForm))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IApplicationForm ApplicationForm
        {
            get { return _applicationForm; }
            set { _applicationForm = value; }
        }
        [DataMember]
        [DALSubInfo(typeof(ContractPaymentPlan))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IContractPaymentPlan ContractPaymentPlan
        {
            get { return _contractPaymentPlan; }
            set { _contractPaymentPlan = value; }
        }
        /// <summary>
        /// Unlike the other nested members, this is typed as the concrete List of
        /// ProspectContractFees, and GetFeesXML iterates it to build the save payload.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(ProspectContractFees))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public List<ProspectContractFees> ProspectFees
        {
            get { return _prospectFees; }
            set { _prospectFees = value; }
        }
        [DataMember]
        [DALColumn("apply_for_financial_aid_ind")]
        public Boolean? ApplyForAidInd
        {
            get { return _applyForAidInd; }
            set { _applyForAidInd = value; }
        }
        [DataMember]
        [DALColumn("contract_status_desc")]
        public String ContractStatusDesc
        {
            get { return _contractStatusDesc; }
            set { _contractStatusDesc = value; }
        }
        [DataMember]
        [DALColumn("contract_status_id")]
        public Int32? ContractStatusId
        {
            get { return _contractStatusId; }
            set { _contractStatusId = value; }
        }
        [DALColumn("contract_manual_submit_ind")]
        [DataMember]
        public Boolean? ContractManualSubmit
        {
            get { return _contractManualSubmit; }
            set { _contractManualSubmit = value; }
        }

        [DataMember]
        [DALColumn("lock_return_date")]
        public Boolean? LockReturnDate
        {
            get { return _lockReturnDate; }
            set { _lockReturnDate = value; }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Rows must arrive with all rows of one contract adjacent. A new contract starts only when
        /// contract_id changes from the previous row. Example: rows (10, fee 1), (10, fee 2), (11,
        /// no fee) yield two contracts. Contract 10 gets fees 1 and 2, and contract 11 keeps
        /// ProspectFees null. schoolId picks the DB provider.
        /// </summary>
        public static List<ProspectContract> ProspectContractGet(Int32 schoolId, Int32 loggedInUserId, Int32 userId, Int32? contractId)
        {
            List<ProspectContract> prospectContractList = new List<ProspectContract>();
           
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ProspectContractGet(userId, contractId))
            {
                // Ids seen on the previous row. They start at 0, so the first non-null contract
                // row always opens a new contract.
                int lastContractId = 0;
                int lastContractFeeId = 0;

                ProspectContract prospectContract = null;
                ContractType contractType = null;

                while (reader.Read())
                {
                    
                    // ToString of DBNull is an empty string, so rows without a contract_id are
                    // skipped here. The && short-circuits before the int cast, so that cast never
                    // sees DBNull.
                    if (!string.IsNullOrEmpty(reader["contract_id"].ToString()) && (lastContractId != (int)reader["contract_id"]))
                    {

                        prospectContract = new ProspectContract();
                        prospectContract.ContractId = (int)reader["contract_id"];
                        prospectContract.UserId = (int)reader["user_id"];
                        prospectContract.SchoolYearLabel = reader["school_year_label"].ToString();
                        // Null dates become default(DateTime), which is DateTime.MinValue, not
                        // null, so these date properties always have a value after loading.
                        prospectContract.SendDate = (reader["send_date"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["send_date"]);
                        prospectContract.ReturnDate = (reader["return_date"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["return_date"]);
                        prospectContract.EffectiveDate = (reader["effdate"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["effdate"]);
                        prospectContract.EndDate = (reader["enddate"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["enddate"]);


                        // Numeric columns are assigned only when present, so a DBNull amount
                        // leaves the property null rather than 0.
                        if (!(System.DBNull.Value.Equals(reader["amount_due"]))) prospectContract.AmountDue = Convert.ToDouble(reader["amount_due"]);
                        if (!(System.DBNull.Value.Equals(reader["amount_paid"]))) prospectContract.AmountPaid = Convert.ToDouble(reader["amount_paid"]);
                        if (!(System.DBNull.Value.Equals(reader["deposit_amt_due"]))) prospectContract.DepositAmtDue = Convert.ToDouble(reader["deposit_amt_due"]);
                        if (!(System.DBNull.Value.Equals(reader["deposit_amt_rec"]))) prospectContract.DepositAmountReceived = Convert.ToDouble(reader["deposit_amt_rec"]);

                        prospectContract.DepositReceivedDate = (reader["deposit_rec_date"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["deposit_rec_date"]);
                        
                        if (!(System.DBNull.Value.Equals(reader["tuition"]))) prospectContract.Tuition = Convert.ToDouble(reader["tuition"]);
                        if (!(System.DBNull.Value.Equals(reader["payment_plan_id"]))) prospectContract.PaymentPlanId = Convert.ToInt32(reader["payment_plan_id"]);

                        // Indicator columns default to false when DBNull. ContractManualSubmit and
                        // LockReturnDate below instead stay null.
                        prospectContract.TuitionIns = (reader["tuition_insurance_ind"] != DBNull.Value) ? Convert.ToBoolean(reader["tuition_insurance_ind"]) : false;
                        prospectContract.Hold = (reader["hold_ind"] != DBNull.Value) ? Convert.ToBoolean(reader["hold_ind"]) : false;
                        if (!(System.DBNull.Value.Equals(reader["contract_hold_type_id"]))) prospectContract.HoldTypeId = Convert.ToInt32(reader["contract_hold_type_id"]);

                        // String columns go through ToString, so DBNull becomes an empty string
                        // and these properties are never null after loading.
                        prospectContract.HoldReason = reader["hold_reason"].ToString();
                        prospectContract.SpecialComment = reader["special_comment"].ToString();

                        prospectContract.Comment = reader["comment"].ToString();

                        prospectContract.ApplyForAidInd = (reader["apply_for_financial_aid_ind"] != DBNull.Value) ? Convert.ToBoolean(reader["apply_for_financial_aid_ind"]) : false;
                        prospectContract.ContractStatusDesc = reader["contract_status_desc"].ToString();

                        if (!(System.DBNull.Value.Equals(reader["contract_status_id"]))) prospectContract.ContractStatusId = Convert.ToInt32(reader["contract_status_id"]);
                       
                        if (!(System.DBNull.Value.Equals(reader["contract_manual_submit_ind"]))) prospectContract.ContractManualSubmit = Convert.ToBoolean(reader["contract_manual_submit_ind"]);

                        if (!(System.DBNull.Value.Equals(reader["oa_application_form_id"]))) prospectContract.ApplicationFormId = Convert.ToInt32(reader["oa_application_form_id"]);
                        if (!(System.DBNull.Value.Equals(reader["oa_application_id"]))) prospectContract.ApplicationId = Convert.ToInt32(reader["oa_application_id"]);

                        prospectContract.NoReturn = (reader["no_return_ind"] != DBNull.Value) ? Convert.ToBoolean(reader["no_return_ind"]) : false;

                        if (!(System.DBNull.Value.Equals(reader["no_return_conf_by"]))) prospectContract.NoReturnBy = Convert.ToInt32(reader["no_return_conf_by"]);

                        prospectContract.NoReturnByName = reader["no_return_conf_name"].ToString();
                        
                        prospectContract.NoReturnDate = (reader["no_return_conf_date"] == DBNull.Value) ? new DateTime() : Convert.ToDateTime(reader["no_return_conf_date"]);

                        prospectContract.NoReturnComment = reader["no_return_comment"].ToString();

                        if (!(System.DBNull.Value.Equals(reader["signed_status"]))) prospectContract.SignedStatus = Convert.ToInt32(reader["signed_status"]);

                        if (!(System.DBNull.Value.Equals(reader["lock_ind"]))) prospectContract.Locked = Convert.ToInt32(reader["lock_ind"]);
                        if (!(System.DBNull.Value.Equals(reader["lock_return_date"]))) prospectContract.LockReturnDate = Convert.ToBoolean(reader["lock_return_date"]);
                        prospectContract.Withdrawn = reader["withdrawn"] != DBNull.Value ? Convert.ToBoolean(reader["withdrawn"]) : false;

                        // An AttachmentFile is always attached, even when the attachment column is
                        // DBNull, so callers can read AttachmentFile.Attachment without a null
                        // check.
                        AttachmentFile attachmentFile = new AttachmentFile();
                        if (!(System.DBNull.Value.Equals(reader["attachment"]))) attachmentFile.Attachment = reader["attachment"].ToString();
                        prospectContract.AttachmentFile = attachmentFile;

                        // ContractTypeName comes from the "contract" column. ContractTypeId stays
                        // unset when contract_type_id is DBNull.
                        contractType = new ContractType();
                        if (!(System.DBNull.Value.Equals(reader["contract_type_id"]))) contractType.ContractTypeId = Convert.ToInt32(reader["contract_type_id"]);
                        contractType.ContractTypeName = reader["contract"].ToString();

                        prospectContract.ContractType = contractType;
                        
                        prospectContractList.Add(prospectContract);
                    }

                    // A fee row is added to the contract most recently opened above, which is why
                    // contract rows must precede their fees. Comparing with lastContractFeeId
                    // drops a fee id repeated on consecutive rows.
                    if (!string.IsNullOrEmpty(reader["contract_fee_id"].ToString()) && (lastContractFeeId != (int)reader["contract_fee_id"]))
                    {
                        // The fee list is created lazily, so contracts without fee rows keep
                        // ProspectFees null.
                        if (prospectContract.ProspectFees == null)
                        {
                            prospectContract.ProspectFees = new List<ProspectContractFees>();
                        }
                        ProspectContractFees prospectFees = new ProspectContractFees();
                        prospectFees.ContractFeeId = (int)reader["contract_fee_id"];
                        prospectFees.Name = reader["fee_desc"].ToString();                       
                        if (!(System.DBNull.Value.Equals(reader["amount"]))) prospectFees.Amount = Convert.ToDouble(reader["amount"]);

                        prospectContract.ProspectFees.Add(prospectFees);
                    }
                    

                    // DBNull ids are recorded as 0, so a row with no fee resets the fee tracker
                    // and the next fee row is compared against 0.
                    lastContractId = ((reader["contract_id"] != DBNull.Value) ? (int)reader["contract_id"] : 0);
                    lastContractFeeId = ((reader["contract_fee_id"] != DBNull.Value) ? (int)reader["contract_fee_id"] : 0);

                }
                
            }
            return prospectContractList;
        }

        /// <summary>
        /// Used for a new contract. The DB save returns the new ContractId, and only then can the
        /// uploaded file be named with that id as prefix.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // Logged as ActionType.UPDATE, matching the other write paths in this class.
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectContract.CreateObject", cEnum.ActionType.UPDATE);

            last_modify_user_id = loggedInUserId;
            // Guarantees a non-null AttachmentFile so the name handling and the provider save can
            // dereference it.
            if (AttachmentFile == null) { AttachmentFile = new AttachmentFile(); }
            AttachmentFile.Attachment = FileNameOnly(AttachmentFile.Attachment);
            // The fees travel as the XML string from GetFeesXML, or null when there is no fee
            // list.
            ContractId = DbProviderFactory.GetDbProvider((int)school_id).ProspectContractSave(this, GetFeesXML());


            // A move happens only when there is both a target name and an uploaded temp file. Here
            // the saved Attachment is the bare name, while the moved file gets the "{id}_" prefix,
            // e.g. contract 42 with "form.pdf" is stored on disk as "42_form.pdf".
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment) && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility fileUtil = new FileUtility((int)school_id, loggedInUserId, null);
                // The id is formatted with the invariant culture, and the folder path is
                // lower-cased to "admissions\contracts", the same path the update code uses.
                fileUtil.fileFuncs.MoveToFtpImages(FileNameOnly(AttachmentFile.AttachmentTemp), ContractId.Value.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, (@"admissions\contracts").ToLower());
            }

            return (int)ContractId;
        }

        /// <summary>
        /// Logs the call and hands userId, contractId, loggedInUserId and masterUserId to the
        /// provider, which performs the delete.
        /// </summary>
        public static void ProspectContractDelete(Int32 schoolId, Int32 loggedInUserId, Int32 masterUserId, Int32 userId, Int32 contractId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectContract.DeleteObject", cEnum.ActionType.UPDATE);
                   
            DbProviderFactory.GetDbProvider(schoolId).ProspectContractDelete(userId, contractId, loggedInUserId, masterUserId);
        }
        /// <summary>
        /// Changes only the apply-for-financial-aid flag of one contract through a dedicated
        /// provider call, without a full contract save.
        /// </summary>
        public static void ApplyForAidIndUpdate(Int32 schoolId, Int32 loggedInUserId, Int32 contractId, Boolean applyForAidInd)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectContract.ApplyForAidIndUpdate", cEnum.ActionType.UPDATE);

            DbProviderFactory.GetDbProvider(schoolId).ContractRenderApplyForAidIndUpdate(schoolId, contractId, applyForAidInd, loggedInUserId);
        }

        /// <summary>
        /// Used for an existing contract, so ContractId is already known and can prefix the new
        /// attachment name before the save.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectContract.UpdateObject", cEnum.ActionType.UPDATE);

            last_modify_user_id = loggedInUserId;
            if (AttachmentFile == null) { AttachmentFile = new AttachmentFile(); }
            AttachmentFile.Attachment = FileNameOnly(AttachmentFile.Attachment);
            // AttachmentRemove names a file to delete; it is also reduced to a bare file name
            // before use.
            AttachmentFile.AttachmentRemove = FileNameOnly(AttachmentFile.AttachmentRemove);
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                // The prefix is added only for a new upload (AttachmentTemp set) whose name lacks
                // it. Example with ContractId 42: "form.pdf" becomes "42_form.pdf", while
                // "42_form.pdf" is left unchanged. Without a temp file the name is kept as given.
                if (!AttachmentFile.Attachment.StartsWith(ContractId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    AttachmentFile.Attachment = ContractId.ToString() + "_" + AttachmentFile.Attachment;
                }
            }

            // The save runs before any file work, and its return value is ignored because the id
            // does not change on update.
            DbProviderFactory.GetDbProvider((int)school_id).ProspectContractSave(this, GetFeesXML());

            // FileUtility is created only when there is a file to add or remove.
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment) || !String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility fileUtil = new FileUtility((int)school_id, loggedInUserId, null);

                if (!String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the same "{id}_" prefix as stored files, e.g.
                    // "old.pdf" becomes "42_old.pdf", unless it already starts with it.
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ContractId.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = ContractId.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    }
               
                    // The old file is deleted before the new one is moved in. This way, replacing
                    // a file with one of the same prefixed name ends with the new file in place,
                    // not with the new file removed.
                    fileUtil.fileFuncs.DeleteFile((@"admissions\contracts").ToLower(), AttachmentFile.AttachmentRemove);
                }

                if (!String.IsNullOrEmpty(AttachmentFile.Attachment) && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    // Attachment is already prefixed by the step above, so it is passed as is,
                    // unlike CreateObject, which adds the prefix at move time.
                    fileUtil.fileFuncs.MoveToFtpImages(FileNameOnly(AttachmentFile.AttachmentTemp), AttachmentFile.Attachment, (@"admissions\contracts").ToLower());
                }
            }

            return (int)ContractId;
        }

        /// <summary>
        /// Logs the call and hands the contract to the provider's ProcessContract. Any state change
        /// happens there.
        /// </summary>
        public static void ProcessContract(Int32 schoolId, Int32 contractId, Int32 loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectContract.ProcessContract", cEnum.ActionType.UPDATE);

            DbProviderFactory.GetDbProvider((int)schoolId).ProcessContract(schoolId, contractId, loggedInUserId);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Null and empty input are returned unchanged, because Path.GetFileName is applied only to
        /// a non-empty name.
        /// </summary>
        private static String FileNameOnly(String name)
        {
            return String.IsNullOrEmpty(name) ? name : Path.GetFileName(name);
        }

        /// <summary>
        /// Builds an XML payload of the form DATA containing one FEE element per fee, with pk,
        /// amount and fee_desc attributes. Example: fee 7, amount 150.5, name "Lab" gives a FEE
        /// with pk="7" amount="150.5" fee_desc="Lab". A fee without an id gets no pk. An empty list
        /// yields an empty DATA element, and a null list returns null.
        /// </summary>
        private String GetFeesXML()
        {
            XElement feesXML = new XElement("DATA");
            if (ProspectFees != null)
            {
                foreach (ProspectContractFees fee in ProspectFees)
                {
                    XElement rootXML = new XElement("FEE");
                    //if fee already exist update it
                    if (fee.ContractFeeId != null)
                    {
                        rootXML.SetAttributeValue("pk", fee.ContractFeeId.Value.ToString(CultureInfo.InvariantCulture));
                    }
                    // Formatting with the invariant culture keeps the decimal separator as "."
                    // whatever the server culture. SetAttributeValue with a null value adds no
                    // attribute, so a fee with a null Name has no fee_desc.
                    rootXML.SetAttributeValue("amount", fee.Amount.ToString(CultureInfo.InvariantCulture));
                    rootXML.SetAttributeValue("fee_desc", fee.Name);
                    feesXML.Add(rootXML);
                }
                return feesXML.ToString();
            }
            else
            {
                return null;
            }
        } 
        #endregion
    }

}
