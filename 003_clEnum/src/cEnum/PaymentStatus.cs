/*
 * Three states: FullyApplied 0, PartiallyApplied 1 and NotYetApplied 2.
 */
namespace clEnum.cEnum
{
    public enum PaymentStatus
    {
        FullyApplied = 0,
        PartiallyApplied = 1,
        NotYetApplied = 2
    }
}
