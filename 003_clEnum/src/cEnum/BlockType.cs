/*
 * Declares an enum with no named members; default(BlockType) is 0.
 */
namespace clEnum.cEnum
{
    public enum BlockType
    {
    }
}
