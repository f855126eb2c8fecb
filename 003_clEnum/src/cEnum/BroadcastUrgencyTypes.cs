/*
 * Names only Normal, at 0, which default(BroadcastUrgencyTypes) also yields.
 */
namespace clEnum.cEnum
{
    public enum BroadcastUrgencyTypes
    {
        Normal = 0
    }
}
