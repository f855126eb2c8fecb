/*
 * Declares an enum with no named members; its default is 0.
 */
namespace clEnum.cEnum
{
    public enum FilterableViewListType
    {
    }
}
