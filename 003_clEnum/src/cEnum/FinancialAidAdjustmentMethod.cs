/*
 * Declares a memberless enum; values exist only through int casts.
 */
namespace clEnum.cEnum
{
    public enum FinancialAidAdjustmentMethod
    {
    }
}
