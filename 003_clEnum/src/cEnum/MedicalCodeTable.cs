/*
 * Four code tables numbered 0 to 3, with Medication as the default.
 */
namespace clEnum.cEnum
{
    public enum MedicalCodeTable
    {
        Medication = 0,
        Allergy = 1,
        StudentMedicalConditionList = 2,
        MedicationLocation = 3
    }
}
