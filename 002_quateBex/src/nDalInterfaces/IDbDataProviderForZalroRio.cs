/*
 * Data calls of the ZalroRio integration, which the provider lists among its interfaces. No file
 * calls one through it, so nothing is added here.
 */
namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForZalroRio
    {
    }
}
