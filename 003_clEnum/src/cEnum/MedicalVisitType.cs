/*
 * Six visit kinds numbered 0 to 5, with Other last at 5.
 */
namespace clEnum.cEnum
{
    public enum MedicalVisitType
    {
        Illness = 0,
        AllergyCondition = 1,
        Injury = 2,
        Checkup = 3,
        Medication = 4,
        Other = 5
    }
}
