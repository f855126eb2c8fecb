/*
 * Reads, saves and deletes interest categories and saves single interests through stored
 * procedures scoped to the current SchoolId. In the category calls, optional values are added as
 * parameters only when present, so an absent value leaves that parameter off the call entirely.
 * Both save calls read back an id from an output parameter after execution. The category read
 * returns a DataSet filled before the method returns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using quateBex.nBusObjInterfaces.nInterests;
using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Interests
        public DataSet InterestCategoryGet(int? categoryId = null)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_inq_interest_category_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // @onBoard_ind is fixed to 1 for this read.
                _db.AddInParameter(dbCommand, "@onBoard_ind", DbType.Int32, 1);

                if (categoryId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId.Value);
                }

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public int InterestCategorySave(IInterestCategory category)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_inq_interest_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // A new category has no CategoryId, so @category_id is left off. An existing
                // category sends its id, declared here as DbType.String.
                if (category.CategoryId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@category_id", DbType.String, category.CategoryId.Value);
                }

                _db.AddInParameter(dbCommand, "@category", DbType.String, category.CategoryName);
                
                // @category_inactive is added only when Inactive is true, so an active category
                // omits the parameter rather than sending false.
                if (category.Inactive)
                {
                    _db.AddInParameter(dbCommand, "@category_inactive", DbType.Boolean, cNull.GetNull(category.Inactive));
                }

                // SortOrder likewise reaches the procedure only when it has a value.
                if (category.SortOrder.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@category_sort", DbType.Int32, cNull.GetNull(category.SortOrder.Value));
                }

                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, category.last_modify_user_id);

                _db.AddOutParameter(dbCommand, "@return_category_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The id comes back through @return_category_id once ExecuteNonQuery has run. A
                // DBNull there makes Convert.ToInt32 throw InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_category_id"));
            }
        }

        public void InterestCategoryDelete(IInterestCategory category)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_inq_interest_category_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // Unlike the save, CategoryId is sent as given here, even when it holds no value.
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category.CategoryId);

                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, category.last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public int InterestSave(IInterest interest)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_inq_interest_single_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@interest_id", DbType.String, cNull.GetNull(interest.InterestId));
                _db.AddInParameter(dbCommand, "@category_id", DbType.String, interest.CategoryId);

                _db.AddInParameter(dbCommand, "@short_description", DbType.String, interest.InterestName);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, cNull.GetNull(interest.SortOrder));
                _db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, interest.Inactive);
                _db.AddInParameter(dbCommand, "@adm_ind", DbType.Boolean, interest.AdmInd);

                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, interest.last_modify_user_id);

                _db.AddOutParameter(dbCommand, "@return_interest_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_interest_id"));
            }
        }
        #endregion 
    }
}
