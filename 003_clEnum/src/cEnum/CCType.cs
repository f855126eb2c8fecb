/*
 * Six payment types numbered 0 to 5; Visa is the default.
 */
namespace clEnum.cEnum
{
    public enum CCType
    {
        Visa = 0,
        MasterCard = 1,
        Discover = 2,
        Amex = 3,
        ACH = 4,
        BBPAY = 5
    }
}
