/*
 * One role, WSAPIMANAGER, valued 0, which is the enum's default.
 */
namespace clEnum.cEnum
{
    public enum ParentRole
    {
        WSAPIMANAGER = 0
    }
}
