/*
 * Holds one school year's receivables totals, which the database provider fills in for a school.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
        public class ReceivablesSummary : IReceivablesSummary
        {
            public int SchoolYearId { get; set; }
            public int TotalStudents { get; set; }
            public string BillingYear { get; set; }
            public decimal AmountDue { get; set; }
            public decimal AmountOverDue { get; set; }
            public decimal AmountPaid { get; set; }
            public decimal AmountPending { get; set; }
            public decimal TotalBilled { get; set; }

            /// <summary>
            /// Passes an empty summary to the provider to fill, sending a null schoolYearId on as
            /// null. If BillingYear is still null or empty afterwards, this is taken as no data and
            /// null is returned.
            /// </summary>
            public static ReceivablesSummary ReceivablesSummaryGet(int schoolId, int? schoolYearId, int loggedInUserId)
            {
                ReceivablesSummary summary = new ReceivablesSummary();
                DbProviderFactory.GetDbProvider(schoolId).ReceivablesSummaryGet(loggedInUserId, schoolYearId, summary);

                if (string.IsNullOrEmpty(summary.BillingYear)) { return null; }
                return summary;
            }
        }
}
