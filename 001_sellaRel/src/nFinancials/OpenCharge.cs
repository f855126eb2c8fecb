/*
 * Maps a payer's open charges from the financial provider and summarizes them. The summary gives
 * the charges newest first, the total minimum due, and a full amount that counts only charges the
 * user is responsible for. It repeats both totals per payee. Every text column is cleaned by
 * StringUtility.ScrubText as it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Resources;
using quateBex.nDalInterfaces;
using System.Data.Common;

namespace sellaRel.nFinancials
{
    public class OpenCharge
    {
        /// <summary>
        /// Backing fields for the cleaned text properties. They stay null until a value is
        /// assigned.
        /// </summary>
        private string _fee = null;
        private string _payee_name = null;
        private string _responsibility = null;
        [DALColumn("id")]
        public int Id { get; set; }
        [DALColumn("date")]
        public DateTime Date { get; set; }
        [DALColumn("amount")]
        public decimal Amount { get; set; }
        [DALColumn("amount_due")]
        public decimal AmountDue { get; set; }
        [DALColumn("minimum_due")]
        public decimal MinimumDue { get; set; }
        [DALColumn("fee")]
        public string Fee
        {
            get
            {
                return _fee;
            }
            set
            {
                // Every assignment goes through ScrubText, including the one made while mapping
                // data rows, so the getter returns only cleaned text.
                _fee = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("payee_id")]
        public int PayeeId { get; set; }
        [DALColumn("payee_name")]
        public string PayeeName
        {
            get
            {
                return _payee_name;
            }
            set
            {
                _payee_name = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("responsible_payer_id")]
        public int? ResponsiblePayerId { get; set; }
        [DALColumn("responsibility")]
        public string Responsibility
        {
            get
            {
                return _responsibility;
            }
            set
            {
                _responsibility = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("amount_applied"), DataMember]
        public decimal? AmountApplied { get; set; }
        [DALColumn("amount_remaining"), DataMember]
        public decimal? AmountRemaining { get; set; }

        /// <summary>
        /// The totals returned by GetOpenChargesSummary. The Responsibility dictionary is keyed by
        /// PayeeId.
        /// </summary>
        public class OpenChargesSummary
        {
            public List<OpenCharge> Charges { get; set; }
            public decimal MinimumDue { get; set; }
            public decimal FullAmount { get; set; }
            public Dictionary<int, ResponsibilityDetail> Responsibility { get; set; }
        }
        public class ResponsibilityDetail
        {
            public decimal MinimumDue { get; set; }
            public decimal FullAmount { get; set; }
        }
        /// <summary>
        /// MinimumDue always sums every charge. FullAmount leaves out a charge's AmountDue when the
        /// charge names a responsible payer other than userId and its payee is not userId. For
        /// example, for userId 5: charge A has payee 7, responsible payer 9, due 100 and minimum
        /// 20; charge B has payee 5, no responsible payer, due 50 and minimum 10. This gives
        /// MinimumDue 30, FullAmount 50, and Responsibility {7: 20/0, 5: 10/50}.
        /// </summary>
        public static OpenChargesSummary GetOpenChargesSummary(int schoolId, int userId, int loggedInUserId)
        {

            var charges = cCBO.FillList<OpenCharge>((DbProviderFactory.GetDbProvider(schoolId) as quateBex.nDalInterfaces.IDbDataProviderForFinancials).OpenChargesList(loggedInUserId, userId));
            return new OpenChargesSummary
            {
                Charges = (from r in charges orderby r.Date descending select r).ToList(),
                MinimumDue = (from r in charges select r.MinimumDue).Sum(),
                FullAmount = (from r in charges
                              select (r.ResponsiblePayerId.HasValue && r.ResponsiblePayerId != userId && r.PayeeId != userId)
                                ? 0 : r.AmountDue).Sum(),
                Responsibility = charges.GroupBy(r => r.PayeeId).ToDictionary(s => s.Key, s => new ResponsibilityDetail
                {
                    MinimumDue = (from r in s select r.MinimumDue).Sum(),
                    FullAmount = (from r in s
                                  select (r.ResponsiblePayerId.HasValue && r.ResponsiblePayerId != userId && r.PayeeId != userId)
                                    ? 0 : r.AmountDue).Sum()
                })
            };
        }

        /// <summary>
        /// Returns the provider's rows for charges where the user is the responsible payer, mapped
        /// as they are, with no sorting or totals.
        /// </summary>
        public static List<OpenCharge> PayerResponsibleOpenChargesGet(int schoolId, int userId, int loggedInUserId)
        {
            return cCBO.FillList<OpenCharge>((DbProviderFactory.GetDbProvider(schoolId) as quateBex.nDalInterfaces.IDbDataProviderForFinancials).PayerResponsibleOpenChargesList(loggedInUserId, userId));
        }



    }
}
