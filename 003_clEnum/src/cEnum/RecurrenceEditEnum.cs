/*
 * One edit choice, RECUR_THIS_ITEM_ONLY, valued 0, which is the default.
 */
namespace clEnum.cEnum
{
    public enum RecurrenceEditEnum
    {
        RECUR_THIS_ITEM_ONLY = 0
    }
}
