/*
 * Loads, saves and deletes tuition charges and keeps the list of receivables aging periods,
 * passing each through the school's financial data provider. A charge's total is derived from base
 * amount, discount and sales tax. Before saving, the total is split among the people responsible
 * for paying it, and the charge's distributions are checked. A new charge with no distributions
 * gets default ones, saved after the charge itself. Aging periods are validated as an ordered,
 * gap-free run of day ranges and sent to the provider as one XML document, the same way group
 * deletes send charge ids as XML.
 */
namespace sellaRel.nFinancials
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using quateBex;
    using sellaRel.nFinancials;
    using System.Runtime.Serialization;
    using System.Data;
    using System.Text;
    using sellaRel.nBlExceptions;
    using System.Xml.Linq;
    using Newtonsoft.Json;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nFinancials;

    [DataContract()]
    public class Charge : TransactionWithResponsibilityTypeBase, quateBex.nBusObjInterfaces.nFinancials.ICharge
    {
        #region Members
        [DataMember()]
        public int UserId { get; set; }
        [DataMember()]
        public DateTime DueDate { get; set; }
        [DataMember()]
        public int SchoolYearId { get; set; }
        [DataMember()]
        public int BillingItemId { get; set; }
        [DataMember()]
        public decimal BaseAmount { get; set; }
        [DataMember()]
        public decimal DiscountAmount { get; set; }
        /// <summary>
        /// The total is derived, so the setter ignores assigned values. For example, base 100,
        /// discount 10 and tax 5 give 95.
        /// </summary>
        public override decimal Amount
        {
            get { return BaseAmount - DiscountAmount + SalesTax; }
            set { }
        }
        [DataMember()]
        public decimal SalesTax { get; set; }
        [DataMember()]
        public bool IncludeInTRP { get; set; }
        [DataMember()]
        public bool LateFee { get; set; }
        [DataMember()]
        public bool StudentPaymentPlanExists { get; set; }

        public int? GradeId { get; set; }
        #endregion

        public static Charge ChargeGet(int schoolId, int id, int loggedInUserId)
        {
            // school_id is set before the provider call because the provider receives this object.
            Charge charge = new Charge { school_id = schoolId };
            using (IDataReader dataReader = ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).ChargeGet(loggedInUserId, id, charge))
            {
                // The reader returns two result sets in a fixed order, responsibility rows and
                // then distributions, so NextResult must come between the two fills.
                charge.Responsibility = cCBO.FillList<TransactionResponsibility>(dataReader, false);
                dataReader.NextResult();
                charge.Distributions = cCBO.FillList<Distribution>(dataReader, false).DefaultOrder();
            }
            // A null or non-positive Id after the read means no charge was found, and the caller
            // gets null instead of an empty object.
            return (charge.Id > 0) ? charge : null;
        }

        public static List<Transaction> ChargeAppliedTransactionsList(int schoolId, int chargeId, int loggedInUserId)
        {
            return cCBO.FillList<Transaction>(((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).ChargeAppliedTransactionsList(loggedInUserId, chargeId));
        }

        public static DateTime? GetDefaultChargeDueDate(int schoolId, DateTime? date, int loggedInUserId)
        {
            return ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).GetDefaultChargeDueDate(date);
        }

        public static decimal? GetTRPChargeAmount(int schoolId, int schoolYearId, int userId, int loggedInUserId)
        {
            return ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).GetTRPChargeAmount(schoolYearId, userId);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // Save returns the database id, which becomes this object's Id only after Save
            // finishes. Save relies on that, because it tells a new charge apart by Id still being
            // empty.
            Id = Save(loggedInUserId);
            return Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            // Updates report 0; only creates return an id.
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            try
            {
                // Only a new charge is forced to Unposted. Its post date follows Date unless Date
                // was never set.
                if (Id.GetValueOrDefault() == 0)
                {
                    PostStatus = cEnum.TransactionPostStatus.Unposted;
                    if (Date != DateTime.MinValue) PostDate = Date;
                }

                // Responsibility is settled before validation and saving, so percentage splits
                // reach the provider already converted to amounts.
                CalculateResponsibility(loggedInUserId);
                // Distributions are checked against BaseAmount, not against the derived Amount
                // that includes discount and tax.
                Distribution.ValidateDistributions(Distributions, BaseAmount);

                int chargeId = ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).ChargeSave(loggedInUserId, this);

                if (Id.GetValueOrDefault() == 0)
                {
                    // Default distributions are created only for a new charge that arrived without
                    // any. They are saved under the id just returned, since this.Id is not
                    // assigned yet.
                    if (Distributions == null || Distributions.Count == 0)
                    {
                        Distributions = Distribution.CreateChargeDistributions(loggedInUserId, this);
                        Distribution.TransactionDistributionSave(school_id.Value, chargeId, loggedInUserId, Distributions);
                    }
                }

                return chargeId;
            }
            catch (Exception e)
            {
                // Provider errors whose message carries one of these codes become validation
                // errors. Any other error is rethrown unchanged with its stack trace.
                if (e.Message.IndexOf("ERR_CHARGE_OVERAPPLIED", StringComparison.OrdinalIgnoreCase) > -1) throw new cBLException("ERR_CHARGE_OVERAPPLIED", ExceptionCode.ValidationError);
                else if (e.Message.IndexOf("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", StringComparison.OrdinalIgnoreCase) > -1) throw new cBLException("ERR_TRANSACTION_DISTRIBUTION_UNBALANCED", ExceptionCode.ValidationError);
                else throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).ChargeDelete(loggedInUserId, this);
            return 0;
        }

        public static void DeleteGroupCharges(int schoolId, List<int> chargeIds, int loggedInUserId)
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).DeleteGroupCharges(GenerateDeleteXml(chargeIds), loggedInUserId);
        }

        public void CalculateResponsibility(int loggedInUserId)
        {
            // An even split with no responsibility rows is built from the billing item's statement
            // recipients for this user.
            if (ResponsibilityType == cEnum.TransactionResponsibilityType.EvenSplit && (Responsibility == null || Responsibility.Count == 0))
            {
                List<StatementRecipient> recips = StatementRecipient.BillingItemStatementRecipientList(school_id.Value, BillingItemId, UserId, loggedInUserId);
                CalculateResponsibilityForStatementRecipients(recips);
            }
            else
            {
                if (ResponsibilityType == cEnum.TransactionResponsibilityType.Percentage)
                {
                    // Percentages are turned into amounts of the derived total, and the type
                    // becomes Amount, so the sum check below also applies to them.
                    MoneyDistributer.DistributePercentages(Amount, Responsibility);
                    ResponsibilityType = cEnum.TransactionResponsibilityType.Amount;
                }

                Responsibility = TransactionResponsibility.ConsolidateResponsibility(Responsibility);
            }

            // The sum must match exactly. With a total of 95, rows of 50 and 45 pass, while 50 and
            // 40 throw. A null Responsibility gives a null sum, which never equals Amount, so it
            // also throws.
            if (ResponsibilityType == cEnum.TransactionResponsibilityType.Amount && (Amount != Responsibility?.Sum(r => r.Amount)))
            {
                throw new cBLException("Total responsibility must equal the total amount", ExceptionCode.ValidationError);
            }
        }

        internal static string GenerateDeleteXml(List<int> list)
        {
            // A null list gives an empty string, while an empty list still gives
            // "<charges></charges>". For ids 3 and 7 the result is "<charges><item id='3'/><item
            // id='7'/></charges>".
            if (list != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<charges>");
                foreach (var val in list)
                {
                    sb.Append("<item id='" + val + "'/>");
                }
                sb.Append("</charges>");
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }

    }

    /// <summary>
    /// A receivables aging bucket of days overdue. An open-ended last bucket has no EndDay.
    /// </summary>
    [DataContract()]
    public class AgingPeriod : BaseObj, quateBex.nBusObjInterfaces.nFinancials.IAgingPeriod
    {
        string _name;
        string _description;

        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }

        [DataMember()]
        [DALColumn("name")]
        public string Name 
        {
            get { return _name; }
            // Text is scrubbed on assignment, so what the getter returns can differ from what was
            // set.
            set { _name = sellaRel.nTools.StringUtility.ScrubText(value); }
        }
        
        [DataMember()]
        [DALColumn("begin_day")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int BeginDay { get; set; }

        [DALColumn("end_day")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        [DataMember()]
        public int? EndDay { get; set; }

        [DataMember()]
        public string Range 
        { 
            get 
            {
                // For example, 0 and 30 give "0-30 days", and 91 with no end gives "91 days and
                // over".
                if (EndDay.HasValue) return string.Format("{0}-{1} days", BeginDay, EndDay);
                else return string.Format("{0} days and over", BeginDay);
            } 
        }

        [DALColumn("description")]
        [DataMember()]
        public string Description 
        {
            get { return _description; }
            set { _description = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        [DataMember()]
        [DALColumn("last_modify_user_id")]
        public int? LoggedInUserId
        {
            // Stored in the base object's last_modify_user_id, so the DAL column and this property
            // share one value.
            get { return last_modify_user_id; }
            set { last_modify_user_id = value; }
        }




        public static List<AgingPeriod> AgingPeriodListGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<AgingPeriod>(((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).AgingPeriodList(loggedInUserId));
        }

        public static void AgingPeriodListSave(int schoolId, int loggedInUserId, List<AgingPeriod> agingPeriods)
        {
            // Validation runs before any XML is built or the provider is called, so an invalid
            // list never reaches the database.
            ValidateAgingPeriods(agingPeriods);
            try
            {
                ((quateBex.nDalInterfaces.IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).AgingPeriodListSave(loggedInUserId, GetAgingPeriodListXml(agingPeriods));
            }
            catch (Exception e)
            {
                // A unique-name constraint failure is reported as a validation error; other
                // failures are rethrown.
                if (e.Message.IndexOf("UQ_aging_period_name", StringComparison.OrdinalIgnoreCase) > -1) throw new cBLException("ERR_AGINGPERIOD_NAME_UNIQUE", ExceptionCode.ValidationError);
                else throw;
            }
        }

        public static void ValidateAgingPeriods(List<AgingPeriod> agingPeriods)
        {
            // A null or empty list passes. The checks assume the list is already in day order.
            if (agingPeriods == null || agingPeriods.Count < 1) return;

            // For example, 0-30, 31-60 and 61 with no end pass. 0-30 followed by 32-60 fails the
            // contiguity check, and a single period must begin at 0 with no end.
            if (agingPeriods.First().BeginDay != 0) throw new cBLException("ERR_AGINGPERIOD_FIRST_BEGIN_NOT_ZERO", ExceptionCode.ValidationError);
            if (agingPeriods.Last().EndDay != null) throw new cBLException("ERR_AGINGPERIOD_LAST_END_NOT_NULL", ExceptionCode.ValidationError);

            // The loop stops before the last period, whose missing EndDay was already required
            // above. The check at index i compares each period with the next one.
            for (int i = 0; i < agingPeriods.Count - 1; i++)
            {
                // This case is reported as ClientError, unlike the other rules, which are
                // ValidationError.
                if (agingPeriods[i].EndDay == null) throw new cBLException("ERR_AGINGPERIOD_ENDDAY_REQUIRED", ExceptionCode.ClientError);
                if (agingPeriods[i].BeginDay > agingPeriods[i].EndDay) throw new cBLException("ERR_AGINGPERIOD_BEGIN_AFTER_END", ExceptionCode.ValidationError);
                if (agingPeriods[i].EndDay != agingPeriods[i + 1].BeginDay - 1) throw new cBLException("ERR_AGINGPERIOD_NOT_CONTIGUOUS", ExceptionCode.ValidationError);
            }
        }

        public static string GetAgingPeriodListXml(List<AgingPeriod> agingPeriods)
        {
            string xml = null;

            // Unlike GenerateDeleteXml, a null or empty list yields null, not an empty string.
            if (agingPeriods != null && agingPeriods.Count > 0)
            {
                IEnumerable<XElement> periods = agingPeriods.Select(period =>
                {
                    XElement element = new XElement("period");
                    // In LINQ to XML, a null value leaves the attribute out, so a new period
                    // without Id, or one without EndDay, has no id or end attribute.
                    element.SetAttributeValue("id", period.Id);
                    element.SetAttributeValue("name", period.Name);
                    element.SetAttributeValue("begin", period.BeginDay);
                    element.SetAttributeValue("end", period.EndDay);
                    element.SetAttributeValue("desc", period.Description);
                    return element;
                });
                
                // The Select is lazy, so the elements are built only when the root element is
                // constructed here.
                xml = new XElement("periods", periods).ToString();
            }
            return xml;
        }
    }
}
