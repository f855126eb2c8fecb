/*
 * No members are declared, so default(MedicalClearanceFrequency) is an unnamed 0.
 */
namespace clEnum.cEnum
{
    public enum MedicalClearanceFrequency
    {
    }
}
