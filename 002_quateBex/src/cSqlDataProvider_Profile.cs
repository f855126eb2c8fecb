using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        public IDataReader ContentMaskValuesGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_content_mask_values_get"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }



    }
}
