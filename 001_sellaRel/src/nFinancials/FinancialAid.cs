/*
 * Models one financial aid for a school year, together with its dated disbursement schedule,
 * linked billing items and account distributions, and moves it to and from the database. Loading
 * asks the school's data provider for one reader and walks its three result sets in a fixed order.
 * Saving hands the whole object to the provider, and the three Xml properties render the child
 * lists as attribute-only XML. Errors from a save are matched by message text and rethrown as
 * business exceptions with stable keys. Create, update and delete each call NotLoadedFromDb before
 * reaching the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class FinancialAid : BaseObj, IFinancialAid
    {
        /// <summary>
        /// One row of the disbursement schedule; DatesXml writes it as a sortable date string plus
        /// its multiplier.
        /// </summary>
        [DataContract]
        public class FinancialAidDate
        {
            [DataMember, DALColumn("date")]
            public DateTime Date { get; set; }

            [DataMember, DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }
        /// <summary>
        /// Only the header id is kept, and BillingItemsXml writes it as an attribute named id.
        /// </summary>
        [DataContract]
        public class FinancialAidBillingItem
        {
            [DataMember, DALColumn("billing_item_header_id")]
            public int BillingItemHeaderId { get; set; }

        }
        /// <summary>
        /// One account share of the aid; Id is null for a row that has no database id yet.
        /// </summary>
        [DataContract]
        public class FinancialAidDistribution
        {
            [DataMember, DALColumn("id")]
            public int? Id { get; set; }
            /// <summary>
            /// Both backing fields are written only through StringUtility.ScrubText, so every value
            /// assigned is stored in scrubbed form.
            /// </summary>
            private string _accountName;
            private string _accountNumber;

            [DataMember, DALColumn("account_number")]
            public string AccountNumber
            {
                get { return _accountNumber; }
                set { _accountNumber = StringUtility.ScrubText(value); }
            }
            [DataMember, DALColumn("account_name")]
            public string AccountName
            {
                get { return _accountName; }
                set { _accountName = StringUtility.ScrubText(value); }
            }
            [DataMember, DALColumn("multiplier")]
            public decimal Multiplier { get; set; }
        }

        [DataMember, DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
        public int SchoolYearId { get; set; }

        /// <summary>
        /// Bound to the financial_aid_id column, so the row-to-object mapping fills it from that
        /// column and not from a type-named one.
        /// </summary>
        [DataMember, DALColumn("financial_aid_id")]
        public int FinancialAidTypeId { get; set; }

        private string _name;
        [DataMember, DALColumn("name")]
        public string Name
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }
        private string _description;
        [DataMember, DALColumn("description")]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }


        [DataMember]
        public decimal? DefaultAmount { get; set; }

        [DataMember]
        public int? DisbursementDecisionId { get; set; }

        [DataMember]
        public DisbursementMethod DisbursementMethod { get; set; }

        [DataMember]
        public DateTime? DisbursementDate { get; set; }

        [DataMember]
        public FinancialAidAdjustmentMethod AdjustmentMethod { get; set; }

        [DataMember]
        public ChargeInclusionMethod ChargeInclusionMethod { get; set; }

        /// <summary>
        /// A public field rather than a property; a null list makes DatesXml return an empty
        /// string.
        /// </summary>
        [DataMember]
        public List<FinancialAidDate> Dates;
        /// <summary>
        /// Generate Xml for Dates listing to pass to stored proc
        /// </summary>
        public string DatesXml
        {
            get
            {
                if (Dates != null)
                    return Dates.ToXml("dates", (writer, item) =>
                                                                   {
                                                                       writer.WriteAttributeString("date", item.Date.ToSortableDateString());
                                                                       writer.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture)); 
                                                                   });
                return "";
            }
        }

        [DataMember]
        public List<FinancialAidBillingItem> BillingItems;
        /// <summary>
        /// Generate Xml for BillingItems listing to pass to stored proc
        /// </summary>
        public string BillingItemsXml
        {
            get
            {
                if (BillingItems != null)
                    return BillingItems.ToXml("billing_items", (writer, item) =>
                                                               writer.WriteAttributeString("id", item.BillingItemHeaderId.ToString()));
                return "";
            }
        }

        [DataMember]
        public List<FinancialAidDistribution> Distributions;
        /// <summary>
        /// Generate Xml for Distributions listing to pass to stored proc
        /// </summary>
        public string DistributionsXml
        {
            get
            {

                if (Distributions != null)
                    return Distributions.ToXml("distributions", (writer, item) =>
                                                              {
                                                                  // Rows with no Id are written without an id
                                                                  // attribute; existing rows carry theirs.
                                                                  if(item.Id != null) writer.WriteAttributeString("id", item.Id.ToString());
                                                                  writer.WriteAttributeString("account_number", item.AccountNumber);
                                                                  // The account_name attribute is left out when the
                                                                  // name is null or only whitespace, while
                                                                  // account_number and multiplier are always written.
                                                                  if (!string.IsNullOrWhiteSpace(item.AccountName)) writer.WriteAttributeString("account_name", item.AccountName);
                                                                  writer.WriteAttributeString("multiplier", item.Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                              });
                // With no Distributions list the result is an empty string, not an empty root
                // element.
                return "";
            }
        }

        [DataMember, DALColumn("in_use")]
        public bool InUse { get; set; }

        /// <summary>
        /// Has a DALColumn but no DataMember, so it is filled from the database yet left out of
        /// data-contract serialization.
        /// </summary>
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        public static List<FinancialAid> FinancialAidList(int schoolId, int schoolYearId, int loggedInUserId)
        {
            return cCBO.FillList<FinancialAid>(DbProviderFactory.GetDbProvider(schoolId).FinancialAidList(loggedInUserId, schoolYearId));
        }
        public static FinancialAid FinancialAidGet(int schoolId, int id, int loggedInUserId)
        {
            // result is handed to the provider with the reader call, and its Id is checked after
            // the child sets are read.
            var result = new FinancialAid { school_id = schoolId };
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).FinancialAidGet(loggedInUserId, id, result))
            {
                // The provider leaves the reader on the dates set; each NextResult moves to the
                // next set, so the read order must match the set order: dates (sorted ascending
                // here), billing items, distributions.
                result.Dates = cCBO.FillList<FinancialAidDate>(reader, false).OrderBy(r => r.Date).ToList();
                reader.NextResult();
                result.BillingItems = cCBO.FillList<FinancialAidBillingItem>(reader, false);
                reader.NextResult();
                result.Distributions = cCBO.FillList<FinancialAidDistribution>(reader, false);
            }
            // The lifted comparison is false when Id is null, so both a null Id and an Id of 0
            // give null.
            return result.Id > 0 ? result : null;
        }
        /// <summary>
        /// Save always returns an int, so Id has a value by the time it is returned as the new id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);
            return Id.Value;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // The value Save returns is ignored here, and the method always returns 0.
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }

        /// <summary>
        /// school_id must be set, because school_id.Value throws InvalidOperationException when it
        /// is null.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            try
            {
                return DbProviderFactory.GetDbProvider(school_id.Value).FinancialAidSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // Each check is a case-insensitive substring search of the message, tested in
                // order; the first match is rethrown as a cBLException carrying that key with
                // ExceptionCode.TAMPERED.
                if (ex.Message.IndexOf("ERR_FINANCIALAID_INVALID_DISBURSEMENT_SCHEDULE", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_FINANCIALAID_INVALID_DISBURSEMENT_SCHEDULE", ExceptionCode.TAMPERED);
                if (ex.Message.IndexOf("ERR_FINANCIALAID_BILLING_ITEM_MISSING", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_FINANCIALAID_BILLING_ITEM_MISSING", ExceptionCode.TAMPERED);
                // A hit on this unique index name is reported under the friendlier key
                // ERR_FINANCIALAID_UNIQUENAME.
                if (ex.Message.IndexOf("UIX_si_adm_school_year_financial_aid", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_FINANCIALAID_UNIQUENAME", ExceptionCode.TAMPERED);
                // A primary-key clash on the date table is reported as
                // ERR_FINANCIALAID_UNIQUEDATE, which catches two schedule rows with the same date.
                if (ex.Message.IndexOf("PK_si_adm_school_year_financial_aid_date", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_FINANCIALAID_UNIQUEDATE", ExceptionCode.TAMPERED);
                if (ex.Message.IndexOf("ERR_FINANCIALAID_INVALID_DISTRIBUTION_PERCENTAGES", StringComparison.OrdinalIgnoreCase)>-1)
                    throw new cBLException("ERR_FINANCIALAID_INVALID_DISTRIBUTION_PERCENTAGES", ExceptionCode.TAMPERED);

                // A message with none of the known keys is rethrown unchanged, keeping its
                // original stack trace.
                throw; 
            }
        }
       
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // Like Save, this needs school_id to be set, and it always returns 0.
            DbProviderFactory.GetDbProvider(school_id.Value).FinancialAidDelete(loggedInUserId, this);
            return 0;
        }

    }
}
