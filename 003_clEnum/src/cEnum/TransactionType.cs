/*
 * Four kinds: Charge 0, Payment 1, Credit 2 and EnrollmentDeposit 3.
 */
namespace clEnum.cEnum
{
    public enum TransactionType
    {
        Charge = 0,
        Payment = 1,
        Credit = 2,
        EnrollmentDeposit = 3
    }
}
