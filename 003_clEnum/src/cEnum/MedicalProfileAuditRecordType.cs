/*
 * Declares no names, so ToString gives the bare number for any value.
 */
namespace clEnum.cEnum
{
    public enum MedicalProfileAuditRecordType
    {
    }
}
