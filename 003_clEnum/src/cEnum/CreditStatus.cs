/*
 * Credit states 0 to 2, matching ChargeStatus names without Posted.
 */
namespace clEnum.cEnum
{
    public enum CreditStatus
    {
        FullyApplied = 0,
        PartiallyApplied = 1,
        NotYetApplied = 2
    }
}
