namespace clEnum.cEnum
{
    public enum MedicalImportType
    {
        StudentSummary = 0,
        StudentMedication = 1,
        StudentAllergy = 2,
        StudentCondition = 3,
        Allergy = 4,
        Condition = 5,
        StudentMedicalSummary = 6,
        Medication = 7
    }
}
