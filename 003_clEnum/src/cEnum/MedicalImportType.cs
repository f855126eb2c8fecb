/*
 * Four import kinds numbered 0 to 3; the last four names are aliases, so ToString may give either
 * name.
 */
namespace clEnum.cEnum
{
    public enum MedicalImportType
    {
        StudentSummary = 0,
        StudentMedication = 1,
        StudentAllergy = 2,
        StudentCondition = 3,
        Allergy = StudentAllergy,
        Condition = StudentCondition,
        StudentMedicalSummary = StudentSummary,
        Medication = StudentMedication
    }
}
