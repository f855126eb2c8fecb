/*
 * Serves the people-search panels, all calls scoped to the current SchoolId. It loads the
 * role-group and task lists for a finder type, and it reads and saves a user's search selection.
 * The save returns the scalar produced by the procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


using quateBex.nBusObjInterfaces.nPeopleFinder;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Search Panels
        /// <summary>
        /// ExecuteDataSet reads every result set into tables before returning, so the caller holds
        /// no open reader.
        /// </summary>
        public DataSet RoleGroupTaskListGet(int finderTypeId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.people_search_tasks_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                
                _db.AddInParameter(dbCommand, "@pf_type_id", DbType.Int32, finderTypeId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }


        /// <summary>
        /// Returns an open reader; the using block disposes only the command, so the caller must
        /// dispose the reader.
        /// </summary>
        public IDataReader UserSelectionGet(int pfTypeId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pf_user_selection_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@pf_type_id", DbType.Int32, pfTypeId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public int UserSelectionSave(IUserSelection selection)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pf_user_selection_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                
                // @pf_user_selection_id is added only when PfUserSelectionId has a value, so a new
                // selection leaves it off. PfUserId, not the logged-in user, travels as @user_id.
                if (selection.PfUserSelectionId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@pf_user_selection_id", DbType.Int32, selection.PfUserSelectionId);
                }

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, selection.PfUserId);
                _db.AddInParameter(dbCommand, "@pf_type_id", DbType.Int32, selection.PfTypeId);
                _db.AddInParameter(dbCommand, "@pf_role_group_id", DbType.Int32, selection.PfRoleGroupId);
                _db.AddInParameter(dbCommand, "@pf_task_id", DbType.Int32, selection.PfTaskId);
                _db.AddInParameter(dbCommand, "@search_string", DbType.String, cNull.GetNull(selection.SearchString));

                // The same unboxing rule as BulletinBoardCreateDefault applies: only a boxed int
                // in the first cell of the result succeeds.
                int result = (int)_db.ExecuteScalar(dbCommand);

                return result;
            }
        }
        #endregion
    }
}
