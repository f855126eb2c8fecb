/*
 * Declares a content-tag list read and an int lookup by label id and content-type string.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForCM
    {
        IDataReader ContentTagGetList(int loggedInUserId);
        int GetContentGroup(int ContextLabelID, string ContentType);
    }
}
