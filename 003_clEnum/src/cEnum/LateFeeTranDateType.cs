/*
 * Has no named members, so any value, including the default 0, is unnamed.
 */
namespace clEnum.cEnum
{
    public enum LateFeeTranDateType
    {
    }
}
