/*
 * Empty abstract base shared by every pushpage content item type.
 */
using System.Data.SqlClient;
using quateBex;
using clEnum;

namespace sellaRel.nPushpage.nContent
{
    public abstract class cBase : BaseObj
    {

    }
}
