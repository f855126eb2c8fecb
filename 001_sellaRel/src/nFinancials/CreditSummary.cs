/*
 * Reads a credit's summary for display: its amounts, post status, payment-plan link, payer
 * responsibility and the fees it pays off. CreditSummaryGet has the provider fill the scalar
 * fields and return a reader with two result sets, read strictly in order. The first set holds the
 * responsibility rows and the second the billing items, whose fee names are joined into PaysOff.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nFilterableView;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using sellaRel.nFinancials;

namespace sellaRel.nFinancials
{
    public class CreditSummary : ICreditSummary
    {
        /// <summary>
        /// Exists only to read the "fee" column of the second result set.
        /// </summary>
        public class BillingItem
        {
            [DALColumn("fee")]
            public string Fee { get; set;  }
        }
        #region Properties
        public int Id { get; set; }

        public int UserId { get; set; }
        public string UserName { get; set; }

        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public cEnum.TransactionPostStatus PostStatus { get; set; }
        public DateTime? PostDate { get; set; }

        public decimal TotalApplied { get; set; }
        public bool InUse { get; set; }
        public string StudentPaymentPlan { get; set; }
        public int? StudentPaymentPlanId { get; set; }
        public DateTime? StudentPaymentPlanDate { get; set; }

        public List<TransactionResponsibility> Responsibility { get; set; }

        public string FinancialAid { get; set; }

        private string _paysOff;
        /// <summary>
        /// Scrubbed on assignment; CreditSummaryGet sets it to the joined fee names.
        /// </summary>
        public string PaysOff
        {
            get { return _paysOff; }

            set { _paysOff = nTools.StringUtility.ScrubText(value); }
        }
        #endregion

        public static CreditSummary CreditSummaryGet(int schoolId, int id, int loggedInUserId)
        {
            CreditSummary summary = new CreditSummary();

            // The provider fills the summary's own fields and returns the reader; the disposing
            // using block closes it after both result sets are read.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).CreditSummaryGet(loggedInUserId, id, summary))
            {
                summary.Responsibility = cCBO.FillList<TransactionResponsibility>(reader);
                // Moves to the billing-item result set; without this call the fee rows would be
                // read from the responsibility set.
                reader.NextResult();
                // Fees "Tuition" and "Bus" become "Tuition, Bus"; with no rows the result is an
                // empty string.
                summary.PaysOff = String.Join(", ", cCBO.FillList<BillingItem>(reader).Select(r => r.Fee));
            }

            // An Id that stays at 0 means the provider found no credit, so null is returned even
            // though the lists were read.
            if (summary.Id <= 0)
                return null;
            else
                return summary;
        }
    }
}
