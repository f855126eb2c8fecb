/*
 * Holds one named value, PostponeAll, fixed at 2 rather than 0.
 */
namespace clEnum.cEnum
{
    public enum DepositMethodType
    {
        PostponeAll = 2
    }
}
