/*
 * Read model of receivables for one billing year: the student count and the amounts due, overdue,
 * paid, pending and billed.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IReceivablesSummary
  {
	int SchoolYearId { get; set; }
	int TotalStudents { get; set; }
	string BillingYear { get; set; }
	decimal AmountDue { get; set; }
	decimal AmountOverDue { get; set; }
	decimal AmountPaid { get; set; }
	decimal AmountPending { get; set; }
	decimal TotalBilled { get; set; }
  }
}
