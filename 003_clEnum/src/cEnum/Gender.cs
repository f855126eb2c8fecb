/*
 * GenderMale (0) and GenderFemale (1), with uppercase aliases MALE and FEMALE.
 */
namespace clEnum.cEnum
{
    public enum Gender
    {
        GenderMale = 0,
        GenderFemale = 1,
        MALE = GenderMale,
        FEMALE = GenderFemale
    }
}
