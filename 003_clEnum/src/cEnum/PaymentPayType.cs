/*
 * Ten pay types numbered 0 to 9; CreditDebitCard is a separate value from CreditCard and
 * DebitCard.
 */
namespace clEnum.cEnum
{
    public enum PaymentPayType
    {
        CreditDebitCard = 0,
        Cash = 1,
        Check = 2,
        CashiersCheck = 3,
        COD = 4,
        ACH = 5,
        ReceivedEtf = 6,
        CreditCard = 7,
        DebitCard = 8,
        Other = 9
    }
}
