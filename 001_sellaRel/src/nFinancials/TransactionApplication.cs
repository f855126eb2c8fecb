/*
 * Turns a payment, a credit or a batch of credits into sources of money, loads the family's open
 * charges and payment-plan date limits from the database, matches sources to charges in two passes
 * and bulk-saves the result as XML. Each public entry point builds SourceTransaction rows and
 * hands them to the internal orchestrator, which reads the destinations, merges and sorts them,
 * then runs the allocation. Sources, destinations and plan-date rows carry mutable running totals
 * that both passes share, so the passes must run in order over the same objects. Allocations for
 * the same source, charge and payer are summed before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nFinancials
{
    #region TransactionApplication

    /// <summary>
    /// Row saved by the bulk save: an amount moved from a source transaction to a destination
    /// charge on behalf of one payer. The DALColumn names match the XML attribute names that
    /// GenerateXml writes.
    /// </summary>
    [DataContract()]
    public class TransactionApplication
    {
        [DALColumn("source_transaction_id")]
        [DataMember()] 
        public int? SourceTransactionId { get; set; }
        
        [DALColumn("destination_transaction_id")]
        [DataMember()] 
        public int? DestinationTransactionId { get; set; }
        
        [DALColumn("responsible_payer_id")]
        [DataMember()] 
        public int? ResponsiblePayerId { get; set; }

        [DALColumn("amount")]
        [DataMember()] 
        public decimal Amount { get; set; }

        public static string GenerateXml(IEnumerable<TransactionApplication> list)
        {
            // Zero and negative amounts are dropped before serializing. A null list yields an
            // empty string rather than XML, which is what SaveApplications sends when the
            // allocation step returned null.
            return list != null ? list.Where(r => r.Amount > 0).ToXml("applications", (writer, item) =>
            {
                // Null ids are left out as attributes rather than written empty; amount is always
                // written.
                if (item.SourceTransactionId != null)
                {
                    writer.WriteAttributeString("source_transaction_id", item.SourceTransactionId.ToString());
                }
                if (item.DestinationTransactionId != null)
                {
                    writer.WriteAttributeString("destination_transaction_id", item.DestinationTransactionId.ToString());
                }
                if (item.ResponsiblePayerId != null)
                {
                    writer.WriteAttributeString("responsible_payer_id", item.ResponsiblePayerId.ToString());
                }
                writer.WriteAttributeString("amount", item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }) : "";
        }

        /// <summary>
        /// Builds one source per responsibility row, each capped at that row's amount. The paying
        /// user is the single payer and the row's user is the payee. Sources built here have no
        /// plan date, so they all take part in the minimum-due pass. Id and each row's Amount must
        /// have values, since .Value throws on null.
        /// </summary>
        public static void GenerateAutoApplications(Payment payment, int loggedInUserId)
        {
            var sourceTransactions = new List<SourceTransaction>();

            if (payment.Responsibility != null && payment.Responsibility.Count > 0)
            {
                foreach (var r in payment.Responsibility)
                {
                    sourceTransactions.Add(new SourceTransaction()
                    {
                        Id = payment.Id.Value,
                        Amount = r.Amount.Value,
                        AmountRemaining = r.Amount.Value,
                        PayerId = payment.UserId,
                        PayeeId = r.UserId,
                    });
                }
            }

            // The paying user is passed as userId to the open-charge query. An empty source list
            // returns before any database call.
            GenerateAutoApplications(sourceTransactions, payment.school_id.Value, payment.UserId, null, null, loggedInUserId);
        }

        /// <summary>
        /// Credit sources run the other way from payments: the credit's user is the payee and the
        /// responsibility rows supply the payers. A collective credit becomes one source for the
        /// full credit amount, shared by all listed payers. An individual credit becomes one source
        /// per payer, holding that payer's share. The credit's plan date carries onto every source,
        /// which keeps them out of the minimum-due pass and caps them by plan-date limits.
        /// </summary>
        public static void GenerateAutoApplications(Credit credit, int loggedInUserId)
        {
            var sourceTransactions = new List<SourceTransaction>();
            
            if (credit.Responsibility != null && credit.Responsibility.Count > 0)
            {
                if (credit.ResponsibilityType == cEnum.TransactionResponsibilityType.Collective)
                {
                    sourceTransactions.Add(new SourceTransaction()
                    {
                        Id = credit.Id.Value,
                        Amount = credit.Amount,
                        AmountRemaining = credit.Amount,
                        StudentPaymentPlanDateId = credit.StudentPaymentPlanDateId,
                        Payers = credit.Responsibility.Select(r => r.UserId).ToList(),
                        PayeeId = credit.UserId
                    });
                }
                else
                {
                    foreach (var r in credit.Responsibility)
                    {
                        sourceTransactions.Add(new SourceTransaction()
                        {
                            Id = credit.Id.Value,
                            Amount = r.Amount.Value,
                            AmountRemaining = r.Amount.Value,
                            StudentPaymentPlanDateId = credit.StudentPaymentPlanDateId,
                            PayerId = r.UserId,
                            PayeeId = credit.UserId,
                        });
                    }
                }
            }

            GenerateAutoApplications(sourceTransactions, credit.school_id.Value, credit.UserId, null, null, loggedInUserId);
        }

        /// <summary>
        /// Batch form of the credit overload, which builds sources the same way for every credit.
        /// No user is passed; the financial aid request and enrollment deposit ids go to the
        /// open-charge query instead.
        /// </summary>
        public static void GenerateAutoApplications(List<Credit> credits, int schoolId, int? financialAidRequestId, int? enrollmentDepositId, int loggedInUserId)
        {
            if (credits == null || credits.Count == 0)
            {
                return;
            }

            var sourceTransactions = new List<SourceTransaction>();

            foreach (var credit in credits)
            {
                if (credit.Responsibility != null && credit.Responsibility.Count > 0)
                {
                    if (credit.ResponsibilityType == cEnum.TransactionResponsibilityType.Collective)
                    {
                        sourceTransactions.Add(new SourceTransaction()
                        {
                            Id = credit.Id.Value,
                            Amount = credit.Amount,
                            AmountRemaining = credit.Amount,
                            StudentPaymentPlanDateId = credit.StudentPaymentPlanDateId,
                            Payers = credit.Responsibility.Select(r => r.UserId).ToList(),
                            PayeeId = credit.UserId
                        });
                    }
                    else
                    {
                        foreach (var r in credit.Responsibility)
                        {
                            sourceTransactions.Add(new SourceTransaction()
                            {
                                Id = credit.Id.Value,
                                Amount = r.Amount.Value,
                                AmountRemaining = r.Amount.Value,
                                StudentPaymentPlanDateId = credit.StudentPaymentPlanDateId,
                                PayerId = r.UserId,
                                PayeeId = credit.UserId,
                            });
                        }
                    }
                }
            }

            GenerateAutoApplications(sourceTransactions, schoolId, null, financialAidRequestId, enrollmentDepositId, loggedInUserId);
        }

        /// <summary>
        /// Loads the data the allocation needs, then allocates and saves. Nothing is saved when
        /// there are no sources or no open charges.
        /// </summary>
        internal static void GenerateAutoApplications(List<SourceTransaction> sourceTransactions, int schoolId, int? userId, int? financialAidRequestId, int? enrollmentDepositId, int loggedInUserId)
        {
            if (sourceTransactions == null || sourceTransactions.Count == 0)
            {
                return;
            }

            List<DestinationTransaction> destinationTransactions;
            List<StudentPaymentPlanDateChargeResponsibility> studentPaymentPlanDateChargePayerResponsibility;

            // The reader returns two result sets in a fixed order: open charges first, then
            // plan-date charge responsibilities. NextResult must be called between the two fills,
            // or the second list would be read from the charges set.
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).OpenChargesApplicationPrep(loggedInUserId, userId, financialAidRequestId, enrollmentDepositId))
            {
                destinationTransactions = cCBO.FillList<DestinationTransaction>(reader, false);
                reader.NextResult();
                studentPaymentPlanDateChargePayerResponsibility = cCBO.FillList<StudentPaymentPlanDateChargeResponsibility>(reader);
            }

            if (destinationTransactions.Count > 0)
            {
                // Destinations are merged and sorted first because the allocation loops apply
                // sources to charges in list order.
                SaveApplications(GenerateAutoApplications(sourceTransactions, SortDestinationApplications(destinationTransactions), studentPaymentPlanDateChargePayerResponsibility), schoolId, loggedInUserId);
            }
        }

        /// <summary>
        /// Orders charges for allocation. Collective charges arrive as one row per payer, all
        /// sharing the same Id, and are collapsed into a single destination whose Payers list holds
        /// every payer.
        /// </summary>
        internal static List<DestinationTransaction> SortDestinationApplications(List<DestinationTransaction> destinationTransactions)
        {
            var individualDestination = destinationTransactions.Where(r => r.ResponsibilityType == cEnum.TransactionResponsibilityType.Individual);

            var collectiveDestination = destinationTransactions.Where(r => r.ResponsibilityType == cEnum.TransactionResponsibilityType.Collective).GroupBy(r => r.Id).Select(r =>
            {
                // The first row of each group is reused and changed in place. Its PayerId is
                // cleared so that matching and payer choice fall through to the Payers list.
                // Example: rows (Id 7, payer 3) and (Id 7, payer 4) become one Id 7 with Payers
                // [3, 4].
                var transaction = r.First();
                transaction.Payers = r.Select(q => q.PayerId.Value).ToList();
                transaction.PayerId = null;

                return transaction;
            }).ToList();

            // Charges sort ahead of other billing item types, because false sorts before true and
            // the order is descending. Ties go to the earliest due date, then to responsibility
            // type in descending enum order.
            return individualDestination.Union(collectiveDestination).OrderByDescending(r => r.BillingItemType == cEnum.BillingItemType.Charge).ThenBy(r => r.DueDate).ThenByDescending(r => r.ResponsibilityType).ToList();
        }

        /// <summary>
        /// Returns null when any input is null or empty, and GenerateXml turns that null into an
        /// empty string. The result is a lazy query that runs when it is serialized.
        /// </summary>
        internal static IEnumerable<TransactionApplication> GenerateAutoApplications(List<SourceTransaction> sourceTransactions, List<DestinationTransaction> destinationTransactions, List<StudentPaymentPlanDateChargeResponsibility> studentPaymentPlanDateChargePayerResponsibility)
        {
            if (sourceTransactions == null || sourceTransactions.Count == 0 || destinationTransactions == null || destinationTransactions.Count == 0 || studentPaymentPlanDateChargePayerResponsibility == null)
            {
                return null;
            }

            var applications = new List<TransactionApplication>();

            #region Before Pay Plan Start

            // The first pass covers only minimum amounts due, and only from sources without a plan
            // date. Plan-dated sources wait for the second pass, where their plan-date limit
            // applies.
            foreach (var source in sourceTransactions)
            {
                foreach (var destination in destinationTransactions)
                {
                    if (IsResponsibilityMatch(destination, source) && source.AmountRemaining > 0 && destination.MinimumDue > 0 && source.StudentPaymentPlanDateId == null)
                    {
                        // The amount is capped by what is left of the source and of the minimum
                        // not yet covered. Example: a source with 100 left and a charge minimum of
                        // 30 with nothing applied gives 30, leaving the source at 70 and the
                        // charge's AmountApplied at 30.
                        decimal amount = Math.Min(source.AmountRemaining, destination.MinimumDue - destination.AmountApplied);

                        // Both running totals must move together. The source total stops the same
                        // money being spent twice, and AmountApplied carries into the second pass
                        // so the minimum is not paid again.
                        source.AmountRemaining -= amount;

                        destination.AmountApplied += amount;
                        
                        // The payer is the charge's single payer, else the source's single payer,
                        // else the first payer both lists share. IsResponsibilityMatch has already
                        // required that shared payer to exist, so First does not throw.
                        applications.Add(new TransactionApplication()
                        {
                            SourceTransactionId = source.Id,
                            DestinationTransactionId = destination.Id,
                            Amount = amount,
                            ResponsiblePayerId = destination.PayerId ?? source.PayerId ?? destination.Payers.Intersect(source.Payers).First(),
                        });
                    }
                }
            }

            #endregion

            // The second pass spreads what remains of each source over each charge's outstanding
            // balance. That balance is AmountRemaining less what both passes have applied so far.
            foreach (var source in sourceTransactions)
            {
                foreach (var destination in destinationTransactions)
                {
                    if (IsResponsibilityMatch(destination, source) && source.AmountRemaining > 0 && (destination.AmountRemaining - destination.AmountApplied) > 0)
                    {
                        decimal amount = 0;
                        int payerId = destination.PayerId ?? source.PayerId ?? destination.Payers.Intersect(source.Payers).First();

                        if (source.StudentPaymentPlanDateId != null)
                        {
                            // For a plan-dated source, finds the limit row for this charge, this
                            // plan date and this payer. A row with no payer applies to any payer.
                            StudentPaymentPlanDateChargeResponsibility temp = studentPaymentPlanDateChargePayerResponsibility.FirstOrDefault(r => r.ChargeId == destination.Id && (r.PayerId == null || r.PayerId == payerId) && r.StudentPaymentPlanDateId == source.StudentPaymentPlanDateId);

                            // With no limit row, or one already used up, the amount stays zero and
                            // this charge is skipped for this source.
                            if (temp != null && temp.AmountRemaining - temp.AmountApplied > 0)
                            {
                                // Takes the smallest of three values: what is left of the source,
                                // of the charge balance and of the plan-date limit. Example:
                                // source 200, charge balance 150, limit 50 with 20 already applied
                                // gives 30.
                                amount = Math.Min(Math.Min(source.AmountRemaining, destination.AmountRemaining - destination.AmountApplied), temp.AmountRemaining - temp.AmountApplied);

                                // The limit row's AmountApplied builds up across all sources that
                                // share it, so later sources see only what remains.
                                temp.AmountApplied += amount;
                            }
                        }
                        else
                        {
                            amount = Math.Min(source.AmountRemaining, destination.AmountRemaining - destination.AmountApplied);
                        }

                        if (amount > 0)
                        {
                            source.AmountRemaining -= amount;

                            destination.AmountApplied += amount;

                            applications.Add(new TransactionApplication()
                            {
                                SourceTransactionId = source.Id,
                                DestinationTransactionId = destination.Id,
                                Amount = amount,
                                ResponsiblePayerId = payerId,
                            });
                        }
                    }
                }
            }

            // Merges rows for the same source, charge and payer, which arise when both passes
            // touch the same pair. Example: 30 from the minimum-due pass and 40 from the balance
            // pass are saved as one row of 70.
            return applications.GroupBy(r => new {r.SourceTransactionId, r.DestinationTransactionId, r.ResponsiblePayerId}).Select(s => new TransactionApplication() {
                SourceTransactionId = s.First().SourceTransactionId,
                DestinationTransactionId = s.First().DestinationTransactionId,
                ResponsiblePayerId = s.First().ResponsiblePayerId,
                Amount = s.Sum(x => x.Amount)
            });
        }

        /// <summary>
        /// A source and a charge match only when they have the same payee and at least one payer in
        /// common, comparing a single PayerId or a Payers list on either side.
        /// </summary>
        internal static bool IsResponsibilityMatch(DestinationTransaction destination, SourceTransaction source)
        {
            if (source.PayeeId != destination.PayeeId)
            {
                return false;
            }

            // A single payer on the source must equal the charge's single payer or appear in the
            // charge's list.
            if (source.PayerId != null)
            {
                if (destination.PayerId != null)
                {
                    return source.PayerId.Value == destination.PayerId.Value;
                }
                else if (destination.Payers != null)
                {
                    return destination.Payers.Contains(source.PayerId.Value);
                }
                else
                {
                    return false;
                }
            }
            else if (destination.PayerId != null)
            {
                // A single payer on the charge must appear in the source's list.
                if (source.Payers != null)
                {
                    return source.Payers.Contains(destination.PayerId.Value);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // When both sides are collective, their payer lists must overlap.
                return destination.Payers != null && source.Payers != null && destination.Payers.Intersect(source.Payers).Any();
            }
        }

        /// <summary>
        /// All allocations go to the database in one bulk call, as one XML document.
        /// </summary>
        internal static void SaveApplications(IEnumerable<TransactionApplication> applications, int schoolId, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).TransactionApplicationBulkSave(loggedInUserId, GenerateXml(applications));
        }

        #region Nested Types

        /// <summary>
        /// In-memory source of money. The builders above set exactly one of PayerId or Payers.
        /// AmountRemaining starts at the source amount and falls as allocations are made, while
        /// Amount keeps the starting value.
        /// </summary>
        public class SourceTransaction
        {
            public int Id { get; set; }
            public decimal Amount { get; set; }
            public decimal AmountRemaining { get; set; }
            public int? StudentPaymentPlanDateId { get; set; }
            public int? PayerId { get; set; }
            public List<int> Payers { get; set; }
            public int PayeeId { get; set; }
        }

        /// <summary>
        /// Open charge loaded from the first result set. Payers is filled only for collective
        /// charges, by SortDestinationApplications. AmountApplied has no column: it starts at zero
        /// and holds, in memory only, what both passes have applied.
        /// </summary>
        public class DestinationTransaction
        {
            [DALColumn("id")]
            public int Id { get; set; }

            [DALColumn("payee_id")]
            public int PayeeId { get; set; }

            [DALColumn("payer_id")]
            public int? PayerId { get; set; }

            public List<int> Payers { get; set; }

            [DALColumn("amount")]
            public decimal Amount { get; set; }

            /// <summary>
            /// The part of the charge that the first pass covers; zero keeps the charge out of that
            /// pass.
            /// </summary>
            [DALColumn("minimum_due")]
            public decimal MinimumDue { get; set; }

            [DALColumn("amount_remaining")]
            public decimal AmountRemaining { get; set; }

            [DALColumn("on_payment_plan")]
            public bool OnPaymentPlan { get; set; }

            [DALColumn("due_date")]
            public DateTime DueDate { get; set; }

            [DALColumn("billing_item_type_code")]
            public cEnum.BillingItemType BillingItemType { get; set; }
            
            [DALColumn("responsibility_type_code")]
            public cEnum.TransactionResponsibilityType ResponsibilityType { get; set; }

            public decimal AmountApplied { get; set; }
        }

        /// <summary>
        /// Per-plan-date cap on a charge, loaded from the second result set. A null PayerId matches
        /// any payer. AmountApplied, as on destinations, is tracked only in memory.
        /// </summary>
        public class StudentPaymentPlanDateChargeResponsibility
        {
            [DALColumn("charge_id")]
            public int ChargeId { get; set; }

            [DALColumn("payer_id")]
            public int? PayerId { get; set; }

            [DALColumn("student_payment_plan_date_id")]
            public int StudentPaymentPlanDateId { get; set; }

            [DALColumn("amount")]
            public decimal Amount { get; set; }

            [DALColumn("amount_remaining")]
            public decimal AmountRemaining { get; set; }

            public decimal AmountApplied { get; set; }
        }

        #endregion
    }

    #endregion
}
