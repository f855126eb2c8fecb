/*
 * Yearly at 0, the default, and Monthly at 1.
 */
namespace clEnum.cEnum
{
    public enum CCRecurrFrequency
    {
        Yearly = 0,
        Monthly = 1
    }
}
