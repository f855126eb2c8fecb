/*
 * Contract for a matched import row: a student flag and integer user, billing item and school year
 * Ids, next to text values for the names, dates, fee and amount.
 */
namespace quateBex.nBusObjInterfaces.nFinancials.Import
{
  public interface IChargeImportResult
  {
	bool IsStudent { get; set; }
	string StudentId { get; set; }
	int UserId { get; set; }
	string FirstName { get; set; }
	string LastName { get; set; }
	string Date { get; set; }
	string DueDate { get; set; }
	string Fee { get; set; }
	int BillingItemId { get; set; }
	string SchoolYear { get; set; }
	int SchoolYearId { get; set; }
	string Amount { get; set; }
  }
}
