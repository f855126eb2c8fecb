/*
 * Numeric codes for four question kinds, starting at 1, so zero is undefined.
 */
namespace clEnum
{
    public enum QuestionTypes
    {
        ESSAY = 1,
        FILL_IN_THE_BLANK = 2,
        MULTIPLE_CHOICE_MULTIPLE = 3,
        MULTIPLE_CHOICE_SINGLE = 4
    }
}
