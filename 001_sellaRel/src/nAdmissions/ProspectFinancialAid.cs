/*
 * Models a prospect's financial aid request as a data-contract object whose properties map to data
 * columns, with nested row types for disbursement dates, billing items, payer responsibility and
 * account distributions. The static read methods take several result sets from one data reader and
 * attach each child row to its parent by FinaidId, while the prep method fills a fresh object with
 * the defaults for an aid type and school year. The create and update overrides normalize the
 * attachment name and fill or rebalance the child lists, then call the shared Save. Save
 * consolidates responsibility rows, persists through the school's provider, generates credits when
 * an amount is granted, and maps known database error text to business exceptions. The Xml
 * properties flatten each child list into an attribute-only XML string, or return an empty string
 * when the list is null.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Xml.Serialization;
using System.Data;
using Newtonsoft.Json;
using System.IO;
using sellaRel.nTools;
using sellaRel.nFinancials;
using sellaRel.nBlExceptions;
using System.Runtime.Serialization;
using clEnum;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The KnownType attributes let the data contract serializer handle the concrete classes behind
    /// the IAttachmentFile and IFinAidDecisionType properties.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AttachmentFile))]
	[KnownType(typeof(FinAidDecisionType))]
    public class ProspectFinancialAid : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IProspectFinancialAid
    {
        /// <summary>
        /// These backing fields hold text that has passed through StringUtility.ScrubText, because
        /// every string setter below routes its value through that call before storing it.
        /// </summary>
        string _financial_aid_description;
        string _decision_description;
        string _decision_type_description;
        string _school_year_label;
        string _candidate_decision_desc;
        string _comment;
        string _student_payment_plan;

        /// <summary>
        /// Null until the first Save returns the generated key in CreateObject. Child rows carry
        /// the same value in their own FinaidId so that the read method can group them under this
        /// record.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        public int? FinaidId { get; set; }

		/// <summary>
		/// The prospect this aid belongs to. ApplyOnAccountDefaults uses it for the defaults
		/// lookup, and Save passes it to credit generation.
		/// </summary>
		[DataMember]
		[DALColumn("user_id")]
        public int userId { get; set; }

        /// <summary>
        /// The aid type id. ApplyOnAccountDefaults passes it to ProspectFinancialAidPrep as
        /// financialAidTypeId.
        /// </summary>
        [DataMember]
        [DALColumn("financial_aid_id")]
        public int FinancialAidId { get; set; }

        [DALColumn("financial_aid_description")]
        [DataMember]
        public string FinancialAidDesc
		{
			get{ return _financial_aid_description; }
			set{ _financial_aid_description = StringUtility.ScrubText(value); }
		}

        [DataMember]
        [DALColumn("decision_id")]
		[DALColumn("financial_aid_decision_id")]
        public int? DecisionId { get; set; }

        [DALColumn("decision_description")]
        [DataMember]
        public string DecisionDesc
		{
			get{ return _decision_description; }
			set{ _decision_description = StringUtility.ScrubText(value); }
		}

        [DataMember]
        [DALColumn("decision_type_id")]
        public int? DecisionTypeId { get; set; }

        [DataMember]
        [DALColumn("decision_type_description")]
        public string DecisionTypeDesc
		{
			get{ return _decision_type_description; }
			set{ _decision_type_description = StringUtility.ScrubText(value); }
		}

        [DALColumn("date_requested")]
        [DataMember]
        public DateTime? DateRequested { get; set; }

        [DataMember]
        [DALColumn("date_granted")]
        public DateTime? DateGranted { get; set; }
        
        [DALColumn("amount_qualified")]
        [DataMember]
        public decimal? AmountQualified { get; set; }

        [DataMember]
        [DALColumn("amount_granted")]
        public decimal? AmountGranted { get; set; }

        [DALColumn("expected_contribution")]
        [DataMember]
        public decimal? ExpectedContribution { get; set; }

        [DataMember]
        [DALColumn("family_income")]
        public decimal? FamilyIncome { get; set; }

        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel
		{
			get{ return _school_year_label; }
			set{ _school_year_label = StringUtility.ScrubText(value); }
		}

        [DALColumn("publish_date")]
        [DataMember]
        public DateTime? PublishDate { get; set; }

        [DALColumn("expire_date")]
        [DataMember]
        public DateTime? ExpireDate { get; set; }

        [DataMember]
        [DALColumn("candidate_decision_type_id")]
        public clEnum.cEnum.CandidateDecision? CandidateDecisionTypeId { get; set; }

        [DALColumn("candidate_decision_desc")]
        [DataMember]
        public string CandidateDecisionDesc
		{
			get{ return _candidate_decision_desc; }
			set{ _candidate_decision_desc = StringUtility.ScrubText(value); }
		}

		[DataMember]
		[DALColumn("candidate_decision_dt")]
		public DateTime? CandidateDecisionDt { get; set; }

		[DALColumn("paperwork")]
		[DataMember]
		public bool? paperwork { get; set; }

		[DALColumn("paperwork_date")]
		[DataMember]
		public DateTime? PaperworkDate { get; set; }

		[DALColumn("lock_ind")]
		[DataMember]
		public int? LockInd { get; set; }

		//Attachment File
		[DataMember]
		[DALSubInfo(typeof(AttachmentFile))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
		public IAttachmentFile AttachmentFile { get; set; }

		//Comment
		[DataMember]
		[DALColumn("comment")]
		public string Comment 
		{
			get { return _comment; }
			set { _comment = StringUtility.ScrubText(value); }
		}

		//FinAidDecisionType
		[DALSubInfo(typeof(FinAidDecisionType))]
		[DataMember]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
		public IFinAidDecisionType FinAidDecisionType { get; set; }

		/// <summary>
		/// Non-nullable, so an unset value is the enum's default member. OnAccount triggers
		/// defaults in CreateObject, and OnTermStart makes UpdateObject check Dates against
		/// AmountGranted.
		/// </summary>
		[DALColumn("disbursement_method_code")]
        [DataMember]
        public clEnum.cEnum.DisbursementMethod DisbursementMethod { get; set; }

        [DALColumn("disbursement_date")]
        [DataMember]
        public DateTime? DisbursementDate { get; set; }

        [DataMember]
        [DALColumn("charge_inclusion_method_code")]
        public clEnum.cEnum.ChargeInclusionMethod ChargeInclusionMethod { get; set; }

        /// <summary>
        /// With Percentage, UpdateObject rebalances Responsibility against AmountGranted. It falls
        /// back to OnAccount when nothing is granted.
        /// </summary>
        [DALColumn("responsibility_type_code")]
        [DataMember]
        public clEnum.cEnum.TransactionResponsibilityType ResponsibilityType { get; set; }

        [DataMember]
        public List<ProspectFinancialAidDate> Dates { get; set; }
        /// <summary>
        /// Writes a "dates" root with a date and an amount attribute per item. The date uses the
        /// sortable "s" pattern yyyy-MM-ddTHH:mm:ss. A null Amount becomes an empty attribute
        /// value, because Nullable.ToString returns "" when there is no value.
        /// </summary>
        public string DatesXml
        {
            get
            {
                if (Dates != null)
                {
                    return Dates.ToXml<ProspectFinancialAidDate>("dates",
                        delegate(System.Xml.XmlWriter writer, ProspectFinancialAidDate item)
                        {
                            writer.WriteAttributeString("date", item.Date.ToString("s"));
                            writer.WriteAttributeString("amount", item.Amount.ToString());
                        }
                    );
                }
                else { return ""; }
            }
        }

        [DataMember]
        public List<ProspectFinancialAidBillingItem> BillingItems { get; set; }
        /// <summary>
        /// Only BillingItemHeaderId is written for each item, so Fee and FinaidId do not appear in
        /// this string.
        /// </summary>
        public string BillingItemsXml
        {
            get
            {
                if (BillingItems != null)
                {
                    return BillingItems.ToXml<ProspectFinancialAidBillingItem>("billing_items",
                        delegate(System.Xml.XmlWriter writer, ProspectFinancialAidBillingItem item)
                        {
                            writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString());
                        }
                    );
                }
                else { return ""; }
            }
        }

        /// <summary>
        /// Implements IPercentageAmountItem so that MoneyDistributer can spread or rescale amounts
        /// across the dates. FinaidId has no DataMember, so it only serves to match rows to a
        /// parent when they are read.
        /// </summary>
        [DataContract]
		public class ProspectFinancialAidDate: IPercentageAmountItem
        {
            [DALColumn("financial_aid_request_id")]
            public int FinaidId { get; set; }

            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal? Amount { get; set; }

            [DataMember]
			[DALColumn("multiplier")]
            public decimal? Multiplier { get; set; }

			/// <summary>
			/// Multiplier is the stored value and Percentage a scaled view of it: a multiplier of
			/// 0.25 reads as 25, and setting 25 stores 0.25. Null passes through unchanged in both
			/// directions.
			/// </summary>
			public decimal? Percentage{get{return Multiplier == null ? (decimal?)null : Multiplier.Value * 100;} set{ Multiplier = value == null ? (decimal?)null : value.Value / 100; }}
        }

        [DataMember]
        public List<ProspectFinancialAidResponsibility> Responsibility { get; set; }
        /// <summary>
        /// user_id is always written, but amount and multiplier are left out entirely when null.
        /// DatesXml behaves differently and writes an empty amount attribute.
        /// </summary>
        public string ResponsibilityXml
        {
            get
            {
                if (Responsibility != null)
                {
                    return Responsibility.ToXml<ProspectFinancialAidResponsibility>("responsibility",
                        delegate(System.Xml.XmlWriter writer, ProspectFinancialAidResponsibility item)
                        {
                            writer.WriteAttributeString("user_id", item.UserId.ToString());
                            if (item.Amount != null)
                            {
                                writer.WriteAttributeString("amount", item.Amount.ToString());
                            }
                            if (item.Multiplier != null)
                            {
                                writer.WriteAttributeString("multiplier", item.Multiplier.ToString());
                            }
                        }
                    );
                }
                else { return ""; }
            }
        }

        /// <summary>
        /// Fee has no DataMember, so it is filled from data reads but is not part of the data
        /// contract.
        /// </summary>
        [DataContract]
        public class ProspectFinancialAidBillingItem
        {
            [DALColumn("financial_aid_request_id")]
            public int FinaidId { get; set; }

            [DataMember]
            [DALColumn("billing_item_header_id")]
            public int BillingItemHeaderId { get; set; }

            string _fee;
            [DALColumn("fee")]
            public string Fee
            {
                get { return _fee; }
                set { _fee = StringUtility.ScrubText(value); }
            }
        }

        /// <summary>
        /// Percentage is inherited from TransactionResponsibility and is the stored value here, the
        /// reverse of ProspectFinancialAidDate. A percentage of 40 surfaces as a multiplier of 0.4
        /// for the "multiplier" column.
        /// </summary>
        [DataContract]
        public class ProspectFinancialAidResponsibility: TransactionResponsibility
        {
            [DALColumn("financial_aid_request_id")]
            public int FinaidId { get; set; }

            [DALColumn("multiplier")]
            public decimal? Multiplier
			{ 
				//Conform internal percentage wtih external multiplier
				get{ return Percentage == null ? (decimal?)null : Percentage.Value / 100; }
				// Setting a multiplier of 0.4 stores a Percentage of 40, and null clears it.
				set{ Percentage = value == null ? (decimal?)null : value.Value * 100; }
			}
        }

		[DataMember]
		[DALColumn("student_payment_plan")]
        public string StudentPaymentPlan
        {
			get{ return _student_payment_plan; }
			set{ _student_payment_plan = StringUtility.ScrubText(value); }
        }

		/// <summary>
		/// Only ProspectFinancialAidPrep fills this list, sorted by date, and no XML property here
		/// serializes it.
		/// </summary>
		[DataMember]
        public List<StudentPaymentPlan.StudentPaymentPlanDate> StudentPaymentPlanDates { get; set; }

        [DataMember]
        public List<ProspectFinancialAidDistribution> Distributions;
        /// <summary>
        /// id is written only when present, so rows that have not yet been stored carry no id.
        /// account_name is written only when it is not blank. account_number and multiplier are
        /// always written, and multiplier is non-nullable, so an unset value writes 0.
        /// </summary>
        public string DistributionsXml
        {
            get
            {
                if (Distributions != null)
                {
                    return Distributions.ToXml<ProspectFinancialAidDistribution>("distributions",
                        delegate(System.Xml.XmlWriter writer, ProspectFinancialAidDistribution item)
                        {
                            if (item.Id != null)
                            {
                                writer.WriteAttributeString("id", item.Id.ToString());
                            }
                            writer.WriteAttributeString("account_number", item.AccountNumber);
                            if (!string.IsNullOrWhiteSpace(item.AccountName))
                            {
                                writer.WriteAttributeString("account_name", item.AccountName);
                            }
                            writer.WriteAttributeString("multiplier", item.Multiplier.ToString());
                        }
                    );
                }
                else { return ""; }
            }
        }

        /// <summary>
        /// Multiplier is a plain decimal, so a row read without a value holds 0 rather than null.
        /// </summary>
        [DataContract]
        public class ProspectFinancialAidDistribution
        {
            [DALColumn("financial_aid_request_id")]
            public int FinaidId { get; set; }

            [DataMember]
			[DALColumn("id")]
            public int? Id { get; set; }

			string _accountNumber;
			[DALColumn("account_number")]
			[DataMember]
            public string AccountNumber
			{
				get{ return _accountNumber; }
				set{ _accountNumber = StringUtility.ScrubText(value); }
			}

			string _accountName;
			[DALColumn("account_name")]
			[DataMember]
            public string AccountName
			{
				get{ return _accountName; }
				set{ _accountName = StringUtility.ScrubText(value); }
			}

			[DataMember]
			[DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }

		/// <summary>
		/// The reader must return five result sets in this order: aid rows, dates, billing items,
		/// responsibility and distributions. Each NextResult call moves to the next set, so
		/// reordering these blocks would fill one row type from another type's set. A child list
		/// stays null when its parent has no rows, and child rows whose FinaidId matches no parent
		/// are dropped.
		/// </summary>
		public static List<ProspectFinancialAid> ProspectFinancialAidGet(int schoolId, int loggedInUserId, int? userId, int? FinaidId, string schoolYearLabel)
        {
            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidGet(userId, FinaidId, schoolYearLabel))
            {
                cList<ProspectFinancialAid> result = rdr.FillList<ProspectFinancialAid>();

                rdr.NextResult();
                // Dates are sorted before they are attached, so each parent's Dates list comes out
                // in chronological order. Distributions are handled the same way by account
                // number.
                List<ProspectFinancialAidDate> dates = rdr.FillList<ProspectFinancialAidDate>()
                                                          .OrderBy(r => r.Date)
                                                          .ToList();

                foreach (ProspectFinancialAidDate row in dates)
                {
                    // A linear search over the parent list for each child row. The comparison is
                    // between int? and int, so a parent with a null FinaidId never matches.
                    ProspectFinancialAid finaid = result.FirstOrDefault(b => b.FinaidId == row.FinaidId);
                    if (finaid != null)
                    {
                        if (finaid.Dates == null) { finaid.Dates = new List<ProspectFinancialAidDate>(); }
                        finaid.Dates.Add(row);
                    }
                }

                rdr.NextResult();
                cList<ProspectFinancialAidBillingItem> billingItems = rdr.FillList<ProspectFinancialAidBillingItem>();

                foreach (ProspectFinancialAidBillingItem row in billingItems)
                {
                    ProspectFinancialAid finaid = result.FirstOrDefault(b => b.FinaidId == row.FinaidId);
                    if (finaid != null)
                    {
                        if (finaid.BillingItems == null) { finaid.BillingItems = new List<ProspectFinancialAidBillingItem>(); }
                        finaid.BillingItems.Add(row);
                    }
                }

                rdr.NextResult();
                cList<ProspectFinancialAidResponsibility> responsibility = rdr.FillList<ProspectFinancialAidResponsibility>();

                foreach (ProspectFinancialAidResponsibility row in responsibility)
                {
                    ProspectFinancialAid finaid = result.FirstOrDefault(b => b.FinaidId == row.FinaidId);
                    if (finaid != null)
                    {
                        if (finaid.Responsibility == null) { finaid.Responsibility = new List<ProspectFinancialAidResponsibility>(); }
                        finaid.Responsibility.Add(row);
                    }
                }

                rdr.NextResult();
                List<ProspectFinancialAidDistribution> distributions = rdr.FillList<ProspectFinancialAidDistribution>()
                                                                          .OrderBy(r => r.AccountNumber)
                                                                          .ToList();

                foreach (ProspectFinancialAidDistribution row in distributions)
                {
                    ProspectFinancialAid finaid = result.FirstOrDefault(b => b.FinaidId == row.FinaidId);
                    if (finaid != null)
                    {
                        if (finaid.Distributions == null) { finaid.Distributions = new List<ProspectFinancialAidDistribution>(); }
                        finaid.Distributions.Add(row);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The new object is handed to the provider together with the lookup keys, so any values
        /// the provider sets on it are kept. The reader then yields four sets in order, with no
        /// parent set first: dates, billing items, student payment plan dates and distributions.
        /// </summary>
        public static ProspectFinancialAid ProspectFinancialAidPrep(int schoolId, int loggedInUserId, int userId, int financialAidTypeId, string schoolYearLabel)
        {
			ProspectFinancialAid obj = new ProspectFinancialAid();
            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidPrep(userId, financialAidTypeId, schoolYearLabel, obj))
            {
                //Get Dates
                List<ProspectFinancialAidDate> dates = rdr.FillList<ProspectFinancialAidDate>()
                                                          .OrderBy(r => r.Date)
                                                          .ToList();
                // An empty list is left as null rather than assigned. ApplyOnAccountDefaults tests
                // ofa.Dates against null, so no rows means no term dates.
                if (dates.Count > 0) { obj.Dates = dates; }

                //Get Billing Items
                rdr.NextResult();
                cList<ProspectFinancialAidBillingItem> billingItems = rdr.FillList<ProspectFinancialAidBillingItem>();
                if (billingItems.Count > 0) { obj.BillingItems = billingItems; }

                //Get Student Payment Plan Dates
                rdr.NextResult();
                List<StudentPaymentPlan.StudentPaymentPlanDate> spps = rdr.FillList<StudentPaymentPlan.StudentPaymentPlanDate>()
                                                                          .OrderBy(r => r.Date)
                                                                          .ToList();
                if (spps.Count > 0) { obj.StudentPaymentPlanDates = spps; }

                //Get Distributions
                rdr.NextResult();
                List<ProspectFinancialAidDistribution> distributions = rdr.FillList<ProspectFinancialAidDistribution>()
                                                                          .OrderBy(r => r.AccountNumber)
                                                                          .ToList();
                if (distributions.Count > 0) { obj.Distributions = distributions; }

				return obj;
            }
        }



        /// <summary>
        /// The order of steps matters. The attachment object must exist before its name is read,
        /// and defaults must be applied before Save so that they are persisted. The key returned by
        /// Save is needed to build the stored file name.
        /// </summary>
        protected override Int32 CreateObject(int loggedInUserId)
        {
		    //***DO NOT DELETE BELOW.  This is values get lost during the obj serialization
			this.last_modify_user_id = loggedInUserId;
			// Replacing a null AttachmentFile with an empty one keeps the property accesses below,
			// and those after Save, from throwing.
			if(this.AttachmentFile == null){this.AttachmentFile = new AttachmentFile();}
			//***

            if(!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // Keeps only the last path segment, for example "dir\aid.pdf" becomes "aid.pdf".
                this.AttachmentFile.Attachment = Path.GetFileName(this.AttachmentFile.Attachment);
            }

            //Set the on account values if they havent been set
            ApplyOnAccountDefaults(loggedInUserId);

			// Save returns the new key, and it is stored here before the attachment step reads
			// FinaidId.Value.
			this.FinaidId = this.Save(loggedInUserId);

            //Process attachment if one does exist
            if(!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility fu = new FileUtility(this.school_id.Value, loggedInUserId);
				// The file is stored under the key and the name, so key 42 with "aid.pdf" becomes
				// "42_aid.pdf" in admissions\finaid. The invariant culture fixes how the key
				// digits are formatted.
				fu.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, FinaidId.Value.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\finaid");
            }
			return FinaidId.Value;
        }

        /// <summary>
        /// Delegates directly to the provider, which takes the aid id first and then the acting
        /// user id.
        /// </summary>
        public static void ProspectFinancialAidDelete(int schoolId, int masterUserId, int finaidId)
        {
            DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidDelete(finaidId, masterUserId);
        }

        /// <summary>
        /// Normalizes the attachment name and rebalances or clears the date and responsibility
        /// lists against AmountGranted, then saves. After saving, it deletes and moves attachment
        /// files.
        /// </summary>
        protected override Int32 UpdateObject(int loggedInUserId)
        {
		    //***DO NOT DELETE BELOW.  This is values get lost during the obj serialization
			this.last_modify_user_id = loggedInUserId;
			if(this.AttachmentFile == null){this.AttachmentFile = new AttachmentFile();}
			//***

			if(!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
				this.AttachmentFile.Attachment = Path.GetFileName(this.AttachmentFile.Attachment);
				// The "<id>_" prefix is added only when there is a new upload and the name lacks
				// it. With id 42, "aid.pdf" becomes "42_aid.pdf", while "42_aid.pdf" is left
				// unchanged rather than doubled.
				if(!this.AttachmentFile.Attachment.StartsWith(FinaidId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
              		this.AttachmentFile.Attachment = FinaidId.ToString() + "_" + this.AttachmentFile.Attachment;
				}
			}

            if (DisbursementMethod == clEnum.cEnum.DisbursementMethod.OnTermStart)
            {
                // A lifted comparison, so a null AmountGranted counts as not greater than zero.
                // Both a null and a zero grant take the else branch.
                if (AmountGranted > 0)
                {
                    // Null date amounts count as 0. For example, dates of 300 and 700 sum to 1000,
                    // so a grant changed to 2000 sends the list and 2000 to
                    // ProportionallyAdjustAmounts.
                    decimal disbursementAmountsSum = (from r in Dates ?? new List<ProspectFinancialAidDate>() select r.Amount.GetValueOrDefault()).Sum();
                    if (Dates != null && disbursementAmountsSum != (decimal)AmountGranted)
                    {
                        // the user must have edited the disbursement amounts, so redistribute them to account for the new total
                        MoneyDistributer.ProportionallyAdjustAmounts<ProspectFinancialAidDate>((decimal)AmountGranted, Dates);
                    }
                }
		 		else
                {
					// With nothing granted there is nothing to spread over term dates, so the
					// method switches to OnTheDate and drops the schedule.
					DisbursementMethod = clEnum.cEnum.DisbursementMethod.OnTheDate;
					Dates = null;
                }
            }

			if(ResponsibilityType == clEnum.cEnum.TransactionResponsibilityType.Percentage)
			{
            	if (AmountGranted > 0)
            	{
                	// The same check as for dates: null amounts count as 0, and a sum that differs
                	// from AmountGranted hands the list to ProportionallyAdjustAmounts.
                	decimal responsibilityAmountsSum = (from r in Responsibility ?? new List<ProspectFinancialAidResponsibility>() select r.Amount.GetValueOrDefault()).Sum();
                	if (Responsibility != null && responsibilityAmountsSum != (decimal)AmountGranted)
                	{
						MoneyDistributer.ProportionallyAdjustAmounts<ProspectFinancialAidResponsibility>((decimal)AmountGranted, Responsibility);
                	}
				}
		 		else
            	{
					// With no grant the split by percentage is dropped, and the responsibility
					// type switches to OnAccount.
					ResponsibilityType = clEnum.cEnum.TransactionResponsibilityType.OnAccount;
					Responsibility = null;
            	}
			}

			// The return value is ignored because FinaidId already holds the key.
			this.Save(loggedInUserId);

			//Process Attachment Files
			if(!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                // The explicit cast throws InvalidOperationException when school_id is null.
                FileUtility fu = new FileUtility((int)this.school_id, loggedInUserId);
                if(!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
					// The name to remove is reduced to its file name and given the "<id>_" prefix
					// if it lacks one. This matches the naming used when files are stored, so
					// "aid.pdf" deletes "42_aid.pdf".
					AttachmentFile.AttachmentRemove = Path.GetFileName(AttachmentFile.AttachmentRemove);
					if(!AttachmentFile.AttachmentRemove.StartsWith(FinaidId.ToString() + "_", StringComparison.Ordinal))
					{
						AttachmentFile.AttachmentRemove = FinaidId.ToString() + "_" + AttachmentFile.AttachmentRemove;
					}
					fu.fileFuncs.DeleteFile("admissions\\finaid", AttachmentFile.AttachmentRemove);
                }
				if(!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
					// Attachment already carries the prefix added earlier in this method, so the
					// temp file is moved directly to that name.
					fu.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment,"admissions\\finaid");
                }
            }
			return FinaidId.Value;
        }
        /// <summary>
        /// Shared by create and update. It returns the key from the provider, and every failure
        /// inside the try, including credit generation, goes through the error mapping below.
        /// </summary>
        private int Save(int loggedInUserId)
        {
			// The explicit cast throws InvalidOperationException when school_id is null.
			int schoolID = (int)this.school_id;

            int result;
            try
            {
                // Convolute multiple responsibility objects with the same user id
                // because the PK is only on FinancialAidRequestId and UserId.
                Responsibility = TransactionResponsibility.ConsolidateResponsibility(Responsibility);

                // Returns the record's key. Credits are generated against that returned key rather
                // than against FinaidId.
                result = DbProviderFactory.GetDbProvider(schoolID).ProspectFinancialAidSave((IProspectFinancialAid)this);
                if (AmountGranted > 0)
                {
                    // Runs only for a positive grant. A null or zero AmountGranted fails the
                    // lifted comparison, so no credits are generated.
                    CreditGenerator.GenerateFinancialAidCredits(result, this.userId, (int)this.school_id, loggedInUserId);
                }
            }
            catch (Exception e)
            {
              // Known tokens are searched for in the message, ignoring case, and the first match
              // is rethrown as a cBLException with that token and ExceptionCode.NotFound. A
              // primary key violation on the date table becomes
              // ERR_PROSPECT_FINANCIALAID_UNIQUEDATE.
              if( e.Message.IndexOf("ERR_PROSPECT_FINANCIALAID_INVALID_DISBURSEMENT_SCHEDULE", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_PROSPECT_FINANCIALAID_INVALID_DISBURSEMENT_SCHEDULE", sellaRel.nBlExceptions.ExceptionCode.NotFound);
                }
					else if( e.Message.IndexOf("ERR_PROSPECT_FINANCIALAID_INVALID_RESPONSIBILITY", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_PROSPECT_FINANCIALAID_INVALID_RESPONSIBILITY", sellaRel.nBlExceptions.ExceptionCode.NotFound);
                }
					else if( e.Message.IndexOf("ERR_PROSPECT_FINANCIALAID_BILLING_ITEM_MISSING", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_PROSPECT_FINANCIALAID_BILLING_ITEM_MISSING", sellaRel.nBlExceptions.ExceptionCode.NotFound);
                }
					else if( e.Message.IndexOf("PK_si_adm_prospect_financialaid_date", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_PROSPECT_FINANCIALAID_UNIQUEDATE", sellaRel.nBlExceptions.ExceptionCode.NotFound);
                }
					else if (e.Message.IndexOf("ERR_PROSPECT_FINANCIALAID_INVALID_DISTRIBUTION_PERCENTAGES", StringComparison.OrdinalIgnoreCase) > -1)
					{
						throw new cBLException("ERR_PROSPECT_FINANCIALAID_INVALID_DISTRIBUTION_PERCENTAGES", sellaRel.nBlExceptions.ExceptionCode.NotFound);
					}
                // Any message without a known token is rethrown with "throw;", which keeps the
                // original stack trace.
                throw;
							
            }

			return result;
        }

        /// <summary>
        /// Acts only when DisbursementMethod is OnAccount. It loads the prep defaults for this aid
        /// type and school year, and it runs before the first Save so that the defaults are
        /// persisted with the record.
        /// </summary>
        private void ApplyOnAccountDefaults(int loggedInUserId)
        {
            if (DisbursementMethod == clEnum.cEnum.DisbursementMethod.OnAccount)
            {
                ProspectFinancialAid ofa = ProspectFinancialAidPrep((int)school_id, loggedInUserId, (int)userId, FinancialAidId, SchoolYearLabel);

                // A default of OnTermStart is adopted only when there is a positive grant and at
                // least one default date. Otherwise the method stays OnAccount and no dates are
                // copied.
                if (ofa.DisbursementMethod == clEnum.cEnum.DisbursementMethod.OnTermStart)
                {
                    if (AmountGranted > 0 && ofa.Dates != null)
                    {
                        DisbursementMethod = ofa.DisbursementMethod;
                        DisbursementDate = ofa.DisbursementDate;
                        Dates = ofa.Dates;

                        // Uses the percentages on the default dates to split AmountGranted across
                        // them.
                        MoneyDistributer.DistributePercentages<ProspectFinancialAidDate>((decimal)AmountGranted, Dates);
                    }
                }
                else
                {
                    // Any other default method is copied together with its date.
                    DisbursementMethod = ofa.DisbursementMethod;
                    DisbursementDate = ofa.DisbursementDate;
                }

                // These three values are overwritten from the defaults in every OnAccount case,
                // replacing whatever the caller sent. The lists become null when the prep returned
                // no rows.
                ChargeInclusionMethod = ofa.ChargeInclusionMethod;

                BillingItems = ofa.BillingItems;
                Distributions = ofa.Distributions;
            }
        }


        // Members that only ProspectFinancialAid.2.cs had (that copy stays out of the build).
        public static List<ProspectFinancialAid> ProspectFinancialAidGet(int schoolId, int loggedInUserId, int userId, int? FinaidId)
        {

            // Returns whatever cCBO.FillList builds from the two-argument provider reader. Unlike
            // the overload that takes a school year, this method has no step that attaches child
            // rows.
            return cCBO.FillList<ProspectFinancialAid>(DbProviderFactory.GetDbProvider(schoolId).ProspectFinancialAidGet(userId, FinaidId));
        }
    }
}
