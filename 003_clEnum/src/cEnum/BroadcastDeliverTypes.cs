/*
 * Holds one named value, DoNotSend, at 0, the default.
 */
namespace clEnum.cEnum
{
    public enum BroadcastDeliverTypes
    {
        DoNotSend = 0
    }
}
