/*
 * Only Draft is named; at 0 it is also the default.
 */
namespace clEnum.cEnum
{
    public enum BroadcastStatusTypes
    {
        Draft = 0
    }
}
