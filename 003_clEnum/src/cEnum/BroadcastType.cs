/*
 * Declares an enum without named members; its default is 0.
 */
namespace clEnum.cEnum
{
    public enum BroadcastType
    {
    }
}
