/*
 * Charge states 0 to 3, starting with Posted as the default.
 */
namespace clEnum.cEnum
{
    public enum ChargeStatus
    {
        Posted = 0,
        FullyApplied = 1,
        PartiallyApplied = 2,
        NotYetApplied = 3
    }
}
