/*
 * Empty abstract base shared by every pushpage content item type.
 */
using System.Data.SqlClient;
using quateBex;
using clSiteUtilities;
using clCBO;
using clEnum;
using nContext;

namespace sellaRel.nPushpage.nContent
{
    public abstract class cBase : BaseObj
    {

    }
}
