/*
 * Reads distribution groups for the current school. It returns a filtered group list, and the
 * lists available for a given XML list description and viewer. Both methods return an open reader
 * that the caller must dispose.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nPushpage;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
    {
        /// <summary>
        /// Active is sent as an Int32, not a Boolean, so any integer reaches the procedure. Only
        /// Search passes through cNull.GetNull.
        /// </summary>
        public System.Data.IDataReader DistributionGroupsGet(int Type, int Active, string Search)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_distribution_group_manage_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@type", DbType.Int32, Type);
                _db.AddInParameter(dbcmd, "@active", DbType.Int32, Active);
                _db.AddInParameter(dbcmd, "@search", DbType.String, cNull.GetNull(Search));
                return _db.ExecuteReader(dbcmd);
            }
        }

        /// <summary>
        /// listXML is typed Xml, so malformed text fails when the command runs. viewerID is sent
        /// with it unchanged.
        /// </summary>
        public System.Data.IDataReader DistributionGroupListsAvailable(string listXML, int viewerID)
        {
            using (System.Data.Common.DbCommand dbcmd = _db.GetStoredProcCommand("dbo.pu_available_lists_get"))
            {
                _db.AddInParameter(dbcmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbcmd, "@list_xml", DbType.Xml, listXML);
                _db.AddInParameter(dbcmd, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbcmd);
            }
        }
    }
}
