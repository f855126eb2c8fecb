/*
 * Declares a memberless enum; values reach it only through int casts.
 */
namespace clEnum.cEnum
{
    public enum BroadCastECTypeId
    {
    }
}
