/*
 * Returns the photo tag list for the current school by running the tag procedure with @school_id
 * as its only parameter, handing back an open reader the caller must close.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForCMPhoto
    {   
        public IDataReader ContentTagGetList(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ws_photo_tag_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
    }
}
