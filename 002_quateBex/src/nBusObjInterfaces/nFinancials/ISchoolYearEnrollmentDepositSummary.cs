/*
 * Read model of the same deposit rule, carrying only a nullable Id, the amount, aid and faculty
 * methods, and the multiplier.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface ISchoolYearEnrollmentDepositSummary
  {
	int? Id { get; set; }
	EnrollmentDepositAmountMethod AmountMethod { get; set; }
	decimal? Multiplier { get; set; }
	EnrollmentDepositFinancialAidMethod FinancialAidMethod { get; set; }
	EnrollmentDepositFacultyMethod FacultyMethod { get; set; }
  }

}
