/*
 * Holds a single group, CCLA_SSO, valued 0, which is the enum's default.
 */
namespace clEnum.cEnum
{
    public enum IntgSSOGroup
    {
        CCLA_SSO = 0
    }
}
