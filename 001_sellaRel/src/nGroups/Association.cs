/*
 * Declares an empty Association class with no fields or methods.
 */
namespace sellaRel.nGroups
{
    public class Association
    {
    }
}
