/*
 * Empty enum: every value, the default 0 included, prints as a number.
 */
namespace clEnum.cEnum
{
    public enum MedicalProfileAuditChangeType
    {
    }
}
