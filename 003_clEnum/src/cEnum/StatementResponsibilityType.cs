/*
 * Eight statement responsibility kinds numbered 0 to 7, with Override first at 0.
 */
namespace clEnum.cEnum
{
    public enum StatementResponsibilityType
    {
        Override = 0,
        Division = 1,
        Standard = 2,
        Primary = 3,
        Shared = 4,
        Weighted = 5,
        Household = 6,
        Multiple = 7
    }
}
