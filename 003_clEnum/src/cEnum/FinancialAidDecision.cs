/*
 * Declares an enum without named members; default is the unnamed 0.
 */
namespace clEnum.cEnum
{
    public enum FinancialAidDecision
    {
    }
}
