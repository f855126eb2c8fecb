/*
 * Two choices: Older is 0, and so the default, and Younger is 1.
 */
namespace clEnum.cEnum
{
    public enum LateFeeFamilyResponsibilityCharge
    {
        Older = 0,
        Younger = 1
    }
}
