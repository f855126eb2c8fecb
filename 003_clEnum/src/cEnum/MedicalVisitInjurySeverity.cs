/*
 * Holds no members, so the default value 0 has no name.
 */
namespace clEnum.cEnum
{
    public enum MedicalVisitInjurySeverity
    {
    }
}
