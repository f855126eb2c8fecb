/*
 * Thirteen fields numbered 0 to 12: two separators, Space and Dash, then name and transaction
 * fields.
 */
namespace clEnum.cEnum
{
    public enum PostingReferenceField
    {
        Space = 0,
        Dash = 1,
        UserId = 2,
        LastName = 3,
        MiddleName = 4,
        FirstName = 5,
        TransactionType = 6,
        TransactionId = 7,
        PayType = 8,
        ChargeFor = 9,
        PaymentFor = 10,
        CreditFor = 11,
        EnrollmentDepositFor = 12
    }
}
