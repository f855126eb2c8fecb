/*
 * Builds and saves late-fee charges for one school year from a single stored-procedure read.
 * GenerateLateFees runs the steps in order. LoadLateFeeData fills a FeeConfiguration with
 * settings, distributions and past-due charges. CreateLateCharges groups those charges by the
 * configured responsibility type, drops groups below the minimum balance, and prices each group
 * and builds its distributions. SaveCharges bulk-saves the charges, copies the returned ids back
 * by position, and then saves one source row for each merged past-due charge. Charge_WithSource
 * carries the running total and the source list from grouping through to saving.
 */
using quateBex;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace sellaRel.nFinancials
{
    public static class LateFeeGenerator
    {
        public static void GenerateLateFees(int schoolId, int schoolYearId, int loggedInUserId)
        {
            FeeConfiguration config = LoadLateFeeData(schoolId, schoolYearId, loggedInUserId);
            // A null configuration means the read returned no configuration row, so nothing is
            // created or saved.
            if (config != null)
            {
                SaveCharges(CreateLateCharges(config), schoolId, loggedInUserId);
            }
        }

        internal static FeeConfiguration LoadLateFeeData(int schoolId, int schoolYearId, int loggedInUserId)
        {
            FeeConfiguration ret;
            // The reader holds five result sets, read strictly in order: the configuration row,
            // the distribution setting, the distribution list, the past-due charges and the
            // charge-to-user pairs. Each NextResult moves to the next set, so reordering these
            // reads would fill the wrong types.
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).StudentPastDueChargesGet(loggedInUserId, schoolYearId))
            {
                ret = cCBO.FillList<FeeConfiguration>(dr).FirstOrDefault();
                // With no configuration row the later result sets are never read and the caller
                // skips the run.
                if (ret == null)
                {
                    return null;
                }

                dr.NextResult();
                ret.BillingDistSetting = cCBO.FillList<BillingDistributionSetting>(dr).FirstOrDefault();
                dr.NextResult();
                ret.Distributions = cCBO.FillList<BillingItem.BillingItemDistribution>(dr);
                dr.NextResult();
                ret.Charges = cCBO.FillList<PastDueCharge>(dr);
                dr.NextResult();

                // Each pair adds one user to the Payers list of the charge with the same id. Pairs
                // whose charge id is not among the loaded charges are ignored. Charges with no
                // pair keep a null Payers list, which the grouping keys and the Charge_WithSource
                // constructor treat as having no extra payers.
                var payers = cCBO.FillList<PastDueCharge_AnyPayer>(dr);
                foreach (var payer in payers)
                {
                    var charge = ret.Charges.FirstOrDefault(r => r.ChargeId == payer.ChargeId);
                    if (charge != null)
                    {
                        if (charge.Payers == null)
                        {
                            charge.Payers = new List<int>();
                        }
                        charge.Payers.Add(payer.UserId);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns past-due charges into late-fee charges. It groups them, filters on the minimum,
        /// then prices each group and builds its distributions. An unknown responsibility type
        /// yields an empty list.
        /// </summary>
        internal static List<Charge_WithSource> CreateLateCharges(FeeConfiguration config)
        {
            IEnumerable<Charge_WithSource> source;

            switch (config.ResponsibilityType)
            {
                case LateFeeResponsibilityType.StudentCentric:
                    source = ConsolidateLateCharges_StudentCentric(config);
                    break;
                case LateFeeResponsibilityType.PayerCentric:
                    source = ConsolidateLateCharges_PayerCentric(config);
                    break;
                case LateFeeResponsibilityType.FamilyCentric:
                    source = ConsolidateLateCharges_FamilyCentric(config);
                    break;
                default:
                    return new List<Charge_WithSource>();
            }

            // The minimum is tested against a group's summed past-due amount, not against single
            // charges, and the test is inclusive: a group with 40 past due passes a minimum of 40.
            var charges = source.Where(r => r.TotalPastDue >= config.MinimumBalance).ToList();

            // Every distribution is built with the post-date method.
            var postSetting = new BillingItem.BillingItemPostSetting()
            {
                PostMethodCode = BillingItemPostMethod.PostDate
            };

            charges.ForEach(r =>
            {
                r.BillingItemId = config.BillingItemId;
                r.Date = config.ChargeDate;
                // DueDate is still MinValue when no grouped charge had a late-charge due date.
                // Otherwise the earliest one is kept unless it falls after the default, so the
                // result is never later than DefaultDueDate.
                if (r.DueDate == DateTime.MinValue || r.DueDate > config.DefaultDueDate)
                {
                    r.DueDate = config.DefaultDueDate;
                }

                // A missing Amount or Multiplier counts as zero. With TotalPastDue 1234.56 and
                // multiplier 0.015, the proportional fee is 18.5184, rounded to 18.52. With a
                // fixed Amount of 25, the greater-of method gives 25.00 instead. Math.Round here
                // rounds midpoints to even. Any other method leaves BaseAmount unset here.
                switch (config.AmountMethod)
                {
                    case BillingItemAmountMethod.Amount:
                        r.BaseAmount = config.Amount.GetValueOrDefault();
                        break;
                    case BillingItemAmountMethod.SourceAmount_Multiplier:
                        r.BaseAmount = Math.Round(r.TotalPastDue * config.Multiplier.GetValueOrDefault(), 2);
                        break;
                    case BillingItemAmountMethod.MaximumAmount_OR_SourceAmount_Multiplier:
                        r.BaseAmount = Math.Round(Math.Max(config.Amount.GetValueOrDefault(), r.TotalPastDue * config.Multiplier.GetValueOrDefault()), 2);
                        break;
                }

                // Distributions use the group's grade id, which comes from the first charge in the
                // group.
                r.Distributions = Distribution.CreateChargeDistributions(config.Distributions, postSetting, r, r.GradeId, config.BillingDistSetting);
            });

            // Charges whose Amount is zero or negative at this point are dropped and never saved.
            return charges.Where(r => r.Amount > 0).ToList();
        }

        /// <summary>
        /// Groups by student and payer set. The key is the payee id, a dash, then the single payer
        /// id, or else the extra payers joined by dashes, or else nothing. Payee 12 with payer 5
        /// gives 12-5, with extra payers 3 and 7 gives 12-3-7, and with neither gives 12-. Null is
        /// passed to the merge, so the named student never changes within a group.
        /// </summary>
        internal static IEnumerable<Charge_WithSource> ConsolidateLateCharges_StudentCentric(FeeConfiguration config)
        {
            Dictionary<string, Charge_WithSource> result = new Dictionary<string, Charge_WithSource>(StringComparer.Ordinal);

            foreach (var item in config.Charges)
            {
                string key = string.Format("{0}-{1}", item.PayeeId, item.PayerId.HasValue ? item.PayerId.Value.ToString() : (item.Payers != null ? string.Join("-", item.Payers) : ""));

                Charge_WithSource charge = null;

                if (result.TryGetValue(key, out charge))
                {
                    charge.MergePastDueCharge(item, null);
                }
                else
                {
                    result.Add(key, new Charge_WithSource(item));
                }
            }

            return result.Values;
        }
        /// <summary>
        /// Groups by who pays: the single payer id, else the extra payers joined by dashes, else
        /// the payee id. Payer 5 gives key 5 and extra payers 3 and 7 give 3-7, whichever students
        /// the charges belong to. The family setting is passed to each merge and decides which
        /// student the group's charge names.
        /// </summary>
        internal static IEnumerable<Charge_WithSource> ConsolidateLateCharges_PayerCentric(FeeConfiguration config)
        {
            Dictionary<string, Charge_WithSource> result = new Dictionary<string, Charge_WithSource>(StringComparer.Ordinal);

            foreach (var item in config.Charges)
            {
                string key = item.PayerId.HasValue ? item.PayerId.Value.ToString() : (item.Payers == null ? item.PayeeId.ToString() : string.Join("-", item.Payers));

                Charge_WithSource charge = null;

                if (result.TryGetValue(key, out charge))
                {
                    charge.MergePastDueCharge(item, config.FamilyResponsibilityCharge);
                }
                else
                {
                    result.Add(key, new Charge_WithSource(item));
                }
            }
            return result.Values;
        }
        /// <summary>
        /// Uses exactly the payer grouping, including the family setting passed to each merge.
        /// </summary>
        internal static IEnumerable<Charge_WithSource> ConsolidateLateCharges_FamilyCentric(FeeConfiguration config)
        {
            return ConsolidateLateCharges_PayerCentric(config);
        }
        internal static void SaveCharges(List<Charge_WithSource> charges, int schoolId, int loggedInUserId)
        {
            if (charges == null || charges.Count == 0)
                return;

            var provider = DbProviderFactory.GetDbProvider(schoolId);

            // Result row i is assigned to charge i, so the bulk save is expected to return one id
            // per charge, in the order the XML listed them. Charges beyond the returned rows keep
            // a null Id.
            using (var dr = provider.ChargeBulkSave(loggedInUserId, ChargeGenerator.GenerateXml(charges), null))
            {
                var results = cCBO.FillList<ChargeGenerator.ChargeBulkSaveResult>(dr);
                if (results.Count > 0)
                {
                    for (int index = 0; index < results.Count; index++)
                    {
                        charges[index].Id = results[index].Id;
                    }
                }
            }

            // Each charge yields one row per past-due charge merged into it, carrying that
            // charge's own amounts and due date. Charges without an id are left out.
            // ResponsiblePayerId takes only the single payer id, so sources with only extra payers
            // get none.
            List<ChargeSource> chargeSourceList = new List<ChargeSource>();
            foreach(var charge in charges)
            {
                foreach (var source in charge.Sources)
                {
                    if (charge.Id.HasValue)
                    {
                        chargeSourceList.Add(new ChargeSource()
                        {
                            ChargeId = charge.Id.Value,
                            SourceChargeId = source.ChargeId,
                            ResponsiblePayerId = source.PayerId,
                            StudentPaymentPlanDateId = source.StudentPaymentPlanDateId,
                            Amount = source.Amount,
                            AmountPastDue = source.AmountPastDue,
                            DueDate = source.DueDate
                        });
                    }
                }
            }

            // This must run after the charge save, because the rows need the new charge ids.
            provider.ChargeSourceBulkSave(loggedInUserId, GenerateXml(chargeSourceList));
        }

        /// <summary>
        /// Writes one element per source under charge_sources. The payer and payment-plan date
        /// attributes appear only when set, and a null list gives an empty string.
        /// </summary>
        internal static string GenerateXml(IEnumerable<ChargeSource> list)
        {
            if (list != null)
            {
                var xmlDoc = list.ToXml("charge_sources", (writer, item) =>
                {
                    writer.WriteAttributeString("charge_id", item.ChargeId.ToString());
                    writer.WriteAttributeString("source_charge_id", item.SourceChargeId.ToString());
                    if (item.ResponsiblePayerId.HasValue)
                    {
                        writer.WriteAttributeString("payer_id", item.ResponsiblePayerId.ToString());
                    }
                    if (item.StudentPaymentPlanDateId.HasValue)
                    {
                        writer.WriteAttributeString("student_payment_plan_date_id", item.StudentPaymentPlanDateId.ToString());
                    }
                    writer.WriteAttributeString("amount", item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("amount_past_due", item.AmountPastDue.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Due dates use the sortable date format.
                    writer.WriteAttributeString("due_date", item.DueDate.ToSortableDateString());
                });
                return xmlDoc;
            }
            return "";
        }


        #region Dedicated class

        /// <summary>
        /// The mapped settings come from the first result set by column name. The last three
        /// properties are filled from later result sets in LoadLateFeeData.
        /// </summary>
        public class FeeConfiguration
        {
            [DALColumn("late_fee_billing_item_id")]
            public int BillingItemId { get; set; }
            [DALColumn("late_fee_min_balance")]
            public decimal MinimumBalance { get; set; }
            [DALColumn("late_charge_date")]
            public DateTime ChargeDate { get; set; }
            [DALColumn("default_late_charge_due_date")]
            public DateTime DefaultDueDate { get; set; }
            [DALColumn("late_fee_responsibility_type_code")]
            public LateFeeResponsibilityType ResponsibilityType { get; set; }
            [DALColumn("late_fee_family_responsibility_charge_code")]
            public LateFeeFamilyResponsibilityCharge? FamilyResponsibilityCharge { get; set; }
            [DALColumn("late_fee_amount_method_code")]
            public BillingItemAmountMethod AmountMethod { get; set; }
            [DALColumn("late_fee_amount")]
            public decimal? Amount { get; set; }
            [DALColumn("late_fee_multiplier")]
            public decimal? Multiplier { get; set; }

            public BillingDistributionSetting BillingDistSetting { get; set; }
            public List<BillingItem.BillingItemDistribution> Distributions { get; set; }
            public List<PastDueCharge> Charges { get; set; }
        }
        public class PastDueCharge
        {
            [DALColumn("charge_id")]
            public int ChargeId { get; set; }
            [DALColumn("payee_id")]
            public int PayeeId { get; set; }
            /// <summary>
            /// Null when the charge has no single payer. Payers may then hold its users.
            /// </summary>
            [DALColumn("payer_id")]
            public int? PayerId { get; set; }
            [DALColumn("due_date")]
            public DateTime DueDate { get; set; }
            [DALColumn("billing_item_id")]
            public int BillingItemId { get; set; }
            [DALColumn("student_payment_plan_date_id")]
            public int? StudentPaymentPlanDateId { get; set; }
            [DALColumn("amount")]
            public decimal Amount { get; set; }
            [DALColumn("amount_past_due")]
            public decimal AmountPastDue { get; set; }
            [DALColumn("birth_date")]
            public DateTime? BirthDate { get; set; }
            [DALColumn("grade_id")]
            public int? GradeId { get; set; }
            /// <summary>
            /// The earliest of these within a group becomes the fee's due date.
            /// </summary>
            [DALColumn("late_charge_due_date")]
            public DateTime? LateChargeDueDate { get; set; }

            /// <summary>
            /// Filled only from the charge-to-user result set, and stays null when no rows match.
            /// </summary>
            public List<int> Payers { get; set; }
        }
        /// <summary>
        /// One row of the fifth result set, linking a charge to one extra responsible user.
        /// </summary>
        public class PastDueCharge_AnyPayer
        {
            [DALColumn("charge_id")]
            public int ChargeId { get; set; }
            [DALColumn("user_id")]
            public int UserId { get; set; }
        }

        /// <summary>
        /// A late-fee charge under construction. It starts from one past-due charge and absorbs the
        /// rest of its group, keeping every member in Sources for the link rows.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public class Charge_WithSource : Charge
        {
            public Charge_WithSource() { }
            /// <summary>
            /// The first charge sets the payee, birth date, grade and responsibility for the whole
            /// group. Later merges change only the total, sources, due date and possibly payee and
            /// birth date. Responsibility is the single payer, else one entry per extra payer, else
            /// null.
            /// </summary>
            public Charge_WithSource(PastDueCharge item)
            {
                TotalPastDue = item.AmountPastDue;
                BirthDate = item.BirthDate;
                UserId = item.PayeeId;
                GradeId = item.GradeId;
                if (item.LateChargeDueDate.HasValue)
                {
                    DueDate = item.LateChargeDueDate.Value;
                }
                ResponsibilityType = TransactionResponsibilityType.Payer;
                Responsibility = item.PayerId.HasValue ? new List<TransactionResponsibility>() { new TransactionResponsibility() { UserId = item.PayerId.Value } } :
                    (item.Payers != null ? item.Payers.Select(q => new TransactionResponsibility() { UserId = q }).ToList() : null);
                Sources = new List<PastDueCharge>() { item };
            }

            /// <summary>
            /// Adds the item's past-due amount, appends it to Sources and keeps the earlier of the
            /// two late due dates. With Older, the payee switches to the item when its birth date
            /// is later than the held one. With Younger, it switches when the birth date is
            /// earlier. Both dates must be present, and equal dates keep the current payee.
            /// </summary>
            public void MergePastDueCharge(PastDueCharge item, LateFeeFamilyResponsibilityCharge? familyResponsibilityCharge)
            {
                TotalPastDue += item.AmountPastDue;
                Sources.Add(item);

                if (item.LateChargeDueDate.HasValue && (DueDate == DateTime.MinValue || DueDate > item.LateChargeDueDate.Value))
                {
                    DueDate = item.LateChargeDueDate.Value;
                }

                if (
                    (
                        (familyResponsibilityCharge == LateFeeFamilyResponsibilityCharge.Older) &&
                        (item.BirthDate.HasValue &&
                         BirthDate.HasValue &&
                         (item.BirthDate.GetValueOrDefault() > BirthDate.GetValueOrDefault()))
                    )
                    ||
                    (
                        (familyResponsibilityCharge == LateFeeFamilyResponsibilityCharge.Younger) &&
                        (item.BirthDate.HasValue &&
                         BirthDate.HasValue &&
                         (item.BirthDate.GetValueOrDefault() < BirthDate.GetValueOrDefault()))
                    )
                )
                {
                    UserId = item.PayeeId;
                    BirthDate = item.BirthDate;
                }
            }

            /// <summary>
            /// The sum of AmountPastDue over Sources. It is the basis for the minimum check and for
            /// proportional fees.
            /// </summary>
            public decimal TotalPastDue { get; set; }
            public DateTime? BirthDate { get; set; }
            public List<PastDueCharge> Sources { get; set; }
        }

        /// <summary>
        /// One link row between a saved late fee and a source charge, serialized by GenerateXml.
        /// </summary>
        public class ChargeSource
        {
            public int ChargeId { get; set; }
            public int SourceChargeId { get; set; }
            public int? ResponsiblePayerId { get; set; }
            public int? StudentPaymentPlanDateId { get; set; }
            public decimal Amount { get; set; }
            public decimal AmountPastDue { get; set; }
            public DateTime DueDate { get; set; }
        }
        #endregion
    }
}
