/*
 * Holds one prospect's admissions contract and the fee lines attached to it, and moves it between
 * the database, serialized callers and the attachment store. ProspectContractGet reads a joined
 * result set, one row per contract-and-fee pair, and folds consecutive rows into contracts, each
 * carrying its own fee list. CreateObject and UpdateObject override BaseObj; both hand the whole
 * object, plus a fee XML string built by GetFeesXML, to the school's ProspectContractSave, and
 * only then move or delete files in the "admissions\\contracts" folder, because the stored file
 * names carry the contract id as a prefix. The remaining static methods each forward one call to
 * the data provider chosen by school id. ProspectContractFees is the shape of a single fee line.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using sellaRel.nOnlineApplication;
using sellaRel.nEnrollmentContract;
using sellaRel.nTools;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The KnownType attributes let the DataContractSerializer accept the concrete classes that sit
    /// behind the interface-typed and list members below.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ContractType))]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(ProspectContractFees))]
    [KnownType(typeof(ApplicationForm))]
    [KnownType(typeof(ContractPaymentPlan))]
    public class ProspectContract : BaseObj, IProspectContract
    {
        #region fields

        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("contract_id")]
        public int? ContractId { get; set; }

        [DALColumn("school_year_label")]
        [DataMember]
        public string SchoolYearLabel { get; set; }

        [DataMember]
        [DALColumn("effdate")]
        public DateTime? EffectiveDate { get; set; }

        [DataMember]
        [DALColumn("enddate")]
        public DateTime? EndDate { get; set; }

        [DataMember]
        [DALColumn("send_date")]
        public DateTime? SendDate { get; set; }

        [DataMember]
        [DALColumn("return_date")]
        public DateTime? ReturnDate { get; set; }

        [DALColumn("amount_due")]
        [DataMember]
        public double? AmountDue { get; set; }

        [DALColumn("amount_paid")]
        [DataMember]
        public double? AmountPaid { get; set; }

        [DataMember]
        [DALColumn("deposit_amt_due")]
        public double? DepositAmtDue { get; set; }

        [DataMember]
        [DALColumn("deposit_amt_rec")]
        public double? DepositAmountReceived { get; set; }

        [DataMember]
        [DALColumn("deposit_rec_date")]
        public DateTime? DepositReceivedDate { get; set; }

        /// <summary>
        /// Has no DALColumn mapping; ProspectContractGet fills it from the "tuition" column.
        /// </summary>
        [DataMember]
        public double? Tuition { get; set; }

        [DALColumn("tuition_insurance_ind")]
        [DataMember]
        public bool? TuitionIns { get; set; }

        [DataMember]
        public double? Fees { get; set; }

        [DataMember]
        [DALColumn("hold_ind")]
        public bool? Hold { get; set; }

        [DataMember]
        [DALColumn("contract_hold_type_id")]
        public int? HoldTypeId { get; set; }

        [DALColumn("hold_reason")]
        [DataMember]
        public string HoldReason { get; set; }

        [DataMember]
        [DALColumn("special_comment")]
        public string SpecialComment { get; set; }

        [DataMember]
        [DALColumn("payment_plan_id")]
        public int? PaymentPlanId { get; set; }

        [DALColumn("oa_application_form_id")]
        [DataMember]
        public int? ApplicationFormId { get; set; }

        [DataMember]
        [DALColumn("oa_application_id")]
        public int? ApplicationId { get; set; }

        [DALColumn("no_return_ind")]
        [DataMember]
        public bool? NoReturn { get; set; }

        [DataMember]
        [DALColumn("no_return_conf_by")]
        public int? NoReturnBy { get; set; }

        [DALColumn("no_return_conf_name")]
        [DataMember]
        public string NoReturnByName { get; set; }

        [DALColumn("no_return_conf_date")]
        [DataMember]
        public DateTime? NoReturnDate { get; set; }

        [DALColumn("no_return_comment")]
        [DataMember]
        public string NoReturnComment { get; set; }

        [DataMember]
        [DALColumn("signed_status")]
        public int? SignedStatus { get; set; }

        /// <summary>
        /// Computed from SignedStatus and never stored: 1 gives "signed", 2 gives "signed &amp;
        /// accepted", and any other value, including null, gives an empty string.
        /// </summary>
        [DataMember]
        public string SignedStatusDesc
        {
            get
            {
                string status = string.Empty;
                if (SignedStatus == 1 && SignedStatus.HasValue)
                {
                    status = "signed";
                }
                if (SignedStatus == 2 && SignedStatus.HasValue)
                {
                    status = "signed & accepted";
                }

                return status;
            }
        }

        /// <summary>
        /// Kept as a nullable integer, not a flag; the reader copies the raw lock_ind value.
        /// </summary>
        [DataMember]
        [DALColumn("lock_ind")]
        public int? Locked { get; set; }

        [DALColumn("withdrawn")]
        [DataMember]
        public bool Withdrawn { get; set; }

        /// <summary>
        /// Has no DALColumn mapping; ProspectContractGet fills it from the "duedate" column.
        /// </summary>
        [DataMember]
        public DateTime? DueDate { get; set; }

        [DataMember]
        [DALColumn("reminder_days")]
        public int? ReminderDays { get; set; }

        [DALColumn("duedate_override_ind")]
        [DataMember]
        public bool DuedateOverrideInd { get; set; }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the concrete type name, so this
        /// interface-typed member can be rebuilt as the right class when read back.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ContractType))]
        public quateBex.nBusObjInterfaces.nAdmissions.IContractType ContractType { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ApplicationForm))]
        public IApplicationForm ApplicationForm { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ContractPaymentPlan))]
        public IContractPaymentPlan ContractPaymentPlan { get; set; }

        /// <summary>
        /// Stays null until the reader meets a fee row for this contract; GetFeesXML returns null
        /// instead of XML while it is null.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ProspectContractFees))]
        public List<ProspectContractFees> ProspectFees { get; set; }

        [DataMember]
        [DALColumn("apply_for_financial_aid_ind")]
        public bool? ApplyForAidInd { get; set; }

        [DataMember]
        [DALColumn("contract_status_desc")]
        public string ContractStatusDesc { get; set; }

        [DataMember]
        [DALColumn("contract_status_id")]
        public int? ContractStatusId { get; set; }

        [DataMember]
        [DALColumn("contract_manual_submit_ind")]
        public bool? ContractManualSubmit { get; set; }

        [DataMember]
        [DALColumn("lock_return_date")]
        public bool? LockReturnDate { get; set; }

        #endregion fields

        #region methods

        /// <summary>
        /// Builds contracts from a reader whose rows must come grouped by contract, with each
        /// contract's fee rows next to each other. A new contract starts only when contract_id
        /// changes from the previous row, and a fee is added only when contract_fee_id changes. For
        /// example, rows (5,10), (5,11), (6,null) yield two contracts: contract 5 with fees 10 and
        /// 11, and contract 6 with ProspectFees left null.
        /// </summary>
        public static List<ProspectContract> ProspectContractGet(
            int schoolId,
            int loggedInUserId,
            int userId,
            int? contractId
        )
        {
            var data = new List<ProspectContract>();
            using (var reader = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectContractGet(userId, contractId))
            {
                // Zero means no previous row; both trackers hold the ids seen on the last row
                // read.
                int currentContractId = 0;
                int currentFeeId = 0;
                // Always the contract created most recently, so later fee rows attach to it even
                // when they repeat the contract columns.
                ProspectContract seed = null;
                while (reader.Read())
                {
                    // DBNull converts to an empty string, so rows without a contract id never
                    // start a contract; they can still add fees to the current one.
                    if (!string.IsNullOrEmpty(reader["contract_id"].ToString()) && currentContractId != (int)reader["contract_id"])
                    {
                        seed = new ProspectContract();
                        seed.ContractId = (int)reader["contract_id"];
                        seed.UserId = (int)reader["user_id"];

                        seed.SchoolYearLabel = reader["school_year_label"].ToString();
                        // A null date becomes a default DateTime rather than null, so callers see
                        // HasValue true on every one of these date fields.
                        seed.SendDate = reader["send_date"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["send_date"]);
                        seed.ReturnDate = reader["return_date"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["return_date"]);
                        seed.EffectiveDate = reader["effdate"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["effdate"]);
                        seed.EndDate = reader["enddate"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["enddate"]);
                        // Amounts and ids are guarded one at a time, so a null column leaves the
                        // property null instead of failing in Convert.
                        if (!DBNull.Value.Equals(reader["amount_due"]))
                        {
                            seed.AmountDue = Convert.ToDouble(reader["amount_due"]);
                        }
                        if (!DBNull.Value.Equals(reader["amount_paid"]))
                        {
                            seed.AmountPaid = Convert.ToDouble(reader["amount_paid"]);
                        }
                        if (!DBNull.Value.Equals(reader["deposit_amt_due"]))
                        {
                            seed.DepositAmtDue = Convert.ToDouble(reader["deposit_amt_due"]);
                        }
                        if (!DBNull.Value.Equals(reader["deposit_amt_rec"]))
                        {
                            seed.DepositAmountReceived = Convert.ToDouble(reader["deposit_amt_rec"]);
                        }
                        seed.DepositReceivedDate = reader["deposit_rec_date"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["deposit_rec_date"]);
                        if (!DBNull.Value.Equals(reader["tuition"]))
                        {
                            seed.Tuition = Convert.ToDouble(reader["tuition"]);
                        }
                        if (!DBNull.Value.Equals(reader["payment_plan_id"]))
                        {
                            seed.PaymentPlanId = Convert.ToInt32(reader["payment_plan_id"]);
                        }
                        // Null indicator columns become false, not null, unlike
                        // ContractManualSubmit and LockReturnDate further down.
                        seed.TuitionIns = reader["tuition_insurance_ind"] != DBNull.Value ? Convert.ToBoolean(reader["tuition_insurance_ind"]) : false;
                        seed.Hold = reader["hold_ind"] != DBNull.Value ? Convert.ToBoolean(reader["hold_ind"]) : false;
                        if (!DBNull.Value.Equals(reader["contract_hold_type_id"]))
                        {
                            seed.HoldTypeId = Convert.ToInt32(reader["contract_hold_type_id"]);
                        }
                        // ToString on a DBNull yields an empty string, so these text fields are
                        // never null after loading.
                        seed.HoldReason = reader["hold_reason"].ToString();
                        seed.SpecialComment = reader["special_comment"].ToString();
                        seed.Comment = reader["comment"].ToString();
                        seed.ApplyForAidInd = reader["apply_for_financial_aid_ind"] != DBNull.Value ? Convert.ToBoolean(reader["apply_for_financial_aid_ind"]) : false;
                        seed.ContractStatusDesc = reader["contract_status_desc"].ToString();
                        if (!DBNull.Value.Equals(reader["contract_status_id"]))
                        {
                            seed.ContractStatusId = Convert.ToInt32(reader["contract_status_id"]);
                        }
                        if (!DBNull.Value.Equals(reader["contract_manual_submit_ind"]))
                        {
                            seed.ContractManualSubmit = Convert.ToBoolean(reader["contract_manual_submit_ind"]);
                        }
                        if (!DBNull.Value.Equals(reader["oa_application_form_id"]))
                        {
                            seed.ApplicationFormId = Convert.ToInt32(reader["oa_application_form_id"]);
                        }
                        if (!DBNull.Value.Equals(reader["oa_application_id"]))
                        {
                            seed.ApplicationId = Convert.ToInt32(reader["oa_application_id"]);
                        }

                        seed.NoReturn = reader["no_return_ind"] != DBNull.Value ? Convert.ToBoolean(reader["no_return_ind"]) : false;
                        if (!DBNull.Value.Equals(reader["no_return_conf_by"]))
                        {
                            seed.NoReturnBy = Convert.ToInt32(reader["no_return_conf_by"]);
                        }
                        seed.NoReturnByName = reader["no_return_conf_name"].ToString();
                        seed.NoReturnDate = reader["no_return_conf_date"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["no_return_conf_date"]);
                        seed.NoReturnComment = reader["no_return_comment"].ToString();
                        if (!DBNull.Value.Equals(reader["signed_status"]))
                        {
                            seed.SignedStatus = Convert.ToInt32(reader["signed_status"]);
                        }
                        if (!DBNull.Value.Equals(reader["lock_ind"]))
                        {
                            seed.Locked = Convert.ToInt32(reader["lock_ind"]);
                        }
                        if (!DBNull.Value.Equals(reader["lock_return_date"]))
                        {
                            seed.LockReturnDate = Convert.ToBoolean(reader["lock_return_date"]);
                        }

                        seed.Withdrawn = reader["withdrawn"] != DBNull.Value ? Convert.ToBoolean(reader["withdrawn"]) : false;
                        seed.DueDate = reader["duedate"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(reader["duedate"]);
                        if (!DBNull.Value.Equals(reader["reminder_days"]))
                        {
                            seed.ReminderDays = Convert.ToInt32(reader["reminder_days"]);
                        }
                        seed.DuedateOverrideInd = reader["duedate_override_ind"] != DBNull.Value ? Convert.ToBoolean(reader["duedate_override_ind"]) : false;

                        // An AttachmentFile and a ContractType are always attached, even when
                        // their columns are null, so callers can read their members without a null
                        // check.
                        var attachmentFile = new AttachmentFile();
                        if (!DBNull.Value.Equals(reader["attachment"]))
                        {
                            attachmentFile.Attachment = reader["attachment"].ToString();
                        }
                        seed.AttachmentFile = attachmentFile;

                        var contractType = new ContractType();
                        if (!DBNull.Value.Equals(reader["contract_type_id"]))
                        {
                            contractType.ContractTypeId = Convert.ToInt32(reader["contract_type_id"]);
                        }
                        contractType.ContractTypeName = reader["contract"].ToString();
                        seed.ContractType = contractType;

                        data.Add(seed);
                    }

                    // Runs on every row, including the one that just created the contract, so a
                    // contract's first row can also carry its first fee.
                    if (!string.IsNullOrEmpty(reader["contract_fee_id"].ToString()) && currentFeeId != (int)reader["contract_fee_id"])
                    {
                        if (seed.ProspectFees == null)
                        {
                            seed.ProspectFees = new List<ProspectContractFees>();
                        }
                        var fee = new ProspectContractFees();
                        fee.ContractFeeId = (int)reader["contract_fee_id"];
                        fee.Name = reader["fee_desc"].ToString();
                        if (!DBNull.Value.Equals(reader["amount"]))
                        {
                            // Amount is a decimal here and stays 0 when the column is null.
                            fee.Amount = Convert.ToDecimal(reader["amount"]);
                        }

                        seed.ProspectFees.Add(fee);
                    }

                    // Recorded after both checks so that the next row is compared with this one;
                    // null ids are stored as 0.
                    currentContractId = reader["contract_id"] != DBNull.Value ? (int)reader["contract_id"] : 0;
                    currentFeeId = reader["contract_fee_id"] != DBNull.Value ? (int)reader["contract_fee_id"] : 0;
                }
            }
            return data;
        }

        /// <summary>
        /// Inserts the contract, then files the uploaded attachment under the new id.
        /// AttachmentFile is created when missing so the checks after the save never dereference
        /// null. The move has to follow the save because the file name needs the returned id: with
        /// id 42 and Attachment "form.pdf", the temporary file is moved to "42_form.pdf". Nothing
        /// is moved unless both Attachment and AttachmentTemp are set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
            ContractId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectContractSave(this, GetFeesXML());
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                FileUtility fileUtil = new FileUtility(school_id.Value, loggedInUserId, null);
                fileUtil.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, ContractId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\contracts");
            }
            return (int)ContractId;
        }

        /// <summary>
        /// Forwards to the provider for this school; the method itself checks nothing.
        /// </summary>
        public static void ProspectContractDelete(int schoolId, int loggedInUserId, int masterUserId, int userId, int contractId)
        {
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectContractDelete(userId, contractId, loggedInUserId, masterUserId);
        }

        /// <summary>
        /// Goes through the enrollment-contract provider, not the admissions one, and updates only
        /// the financial-aid flag.
        /// </summary>
        public static void ApplyForAidIndUpdate(int schoolId, int loggedInUserId, int contractId, bool applyForAidInd)
        {
            ((IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId)).ContractRenderApplyForAidIndUpdate(contractId, applyForAidInd, loggedInUserId);
        }

        /// <summary>
        /// Saves changes to an existing contract and keeps the attachment files in step with the
        /// saved name. A new upload (AttachmentTemp set) gets the "&lt;ContractId&gt;_" prefix
        /// before the save, so the database stores the same name the file will carry: with
        /// ContractId 42, "form.pdf" becomes "42_form.pdf", while "42_form.pdf" is left as it is.
        /// File work happens only after the save succeeds.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!this.AttachmentFile.Attachment.StartsWith(ContractId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = ContractId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectContractSave(this, GetFeesXML());

            // FileUtility is built only when there is a file to delete or a name to move to.
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility fileUtil = new FileUtility(school_id.Value, loggedInUserId, null);
                // The name to remove gets the same prefix test, so callers may pass it with or
                // without the id.
                if (!string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(ContractId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = ContractId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    // The deletion runs before the move, so removing and re-uploading the same
                    // name ends with the new file in place.
                    fileUtil.fileFuncs.DeleteFile("admissions\\contracts", this.AttachmentFile.AttachmentRemove);
                }
                // Without AttachmentTemp there is no new upload, and an unchanged Attachment is
                // left alone.
                if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fileUtil.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\contracts");
                }
            }

            return (int)ContractId;
        }

        /// <summary>
        /// Forwards to the provider's ProcessContract; any processing happens there.
        /// </summary>
        public static void ProcessContract(int schoolId, int contractId, int loggedInUserId)
        {
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProcessContract(contractId, loggedInUserId);
        }

        /// <summary>
        /// Serializes ProspectFees into the XML string that ProspectContractSave receives. Each fee
        /// becomes a FEE element under DATA: fee 7 of 150.5 named "Lab" gives FEE pk="7"
        /// amount="150.5" fee_desc="Lab". A fee without ContractFeeId gets no pk attribute, and an
        /// empty list yields an empty DATA element; only a null list gives null.
        /// </summary>
        private string GetFeesXML()
        {
            XElement doc = new XElement("DATA");
            if (ProspectFees != null)
            {
                foreach (ProspectContractFees fee in ProspectFees)
                {
                    XElement ele = new XElement("FEE");
                    if (fee.ContractFeeId != null)
                    {
                        // The invariant culture keeps numbers free of culture-specific separators,
                        // so 150.5 is never written as "150,5".
                        ele.SetAttributeValue("pk", fee.ContractFeeId.Value.ToString(CultureInfo.InvariantCulture));
                    }
                    ele.SetAttributeValue("amount", fee.Amount.ToString(CultureInfo.InvariantCulture));
                    // SetAttributeValue with a null value adds no attribute, so a fee with no name
                    // is sent without fee_desc.
                    ele.SetAttributeValue("fee_desc", fee.Name);
                    doc.Add(ele);
                }
                return doc.ToString();
            }
            return null;
        }
        #endregion methods
    }

    /// <summary>
    /// One fee line on a contract. ProspectContractGet fills only ContractFeeId, Name and Amount;
    /// the other members keep their defaults unless set elsewhere.
    /// </summary>
    [DataContract]
    public class ProspectContractFees : BaseObj, IProspectContractFees
    {
        #region Fields
        [DALColumn("contract_fee_id")]
        [DataMember]
        public int? ContractFeeId { get; set; }

        /// <summary>
        /// Has no DALColumn mapping; ProspectContractGet fills it from the "amount" column, and
        /// GetFeesXML always writes it.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }

        [DALColumn("fee_desc")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("fee_id")]
        [DataMember]
        public int FeeId { get; set; }

        [DataMember]
        [DALColumn("em_fee_type_id")]
        public int FeeType { get; set; }

        [DALColumn("optional_ind")]
        [DataMember]
        public bool Optional { get; set; }

        [DataMember]
        [DALColumn("optional_amt")]
        public double? OptionalAmt { get; set; }

        /// <summary>
        /// Nullable, unlike Optional, so an unset selection stays distinct from false.
        /// </summary>
        [DataMember]
        [DALColumn("fee_selected_ind")]
        public bool? Selected { get; set; }
        #endregion
    }
}
