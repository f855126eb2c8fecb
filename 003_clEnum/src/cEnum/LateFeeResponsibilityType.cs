/*
 * Three kinds: StudentCentric 0 (the default), PayerCentric 1 and FamilyCentric 2.
 */
namespace clEnum.cEnum
{
    public enum LateFeeResponsibilityType
    {
        StudentCentric = 0,
        PayerCentric = 1,
        FamilyCentric = 2
    }
}
