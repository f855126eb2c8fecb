/*
 * The name some callers use for the process-wide RuntimeCache; it adds nothing of its own.
 */
namespace clCache
{
    public class CacheManager : RuntimeCache
    {
    }
}
