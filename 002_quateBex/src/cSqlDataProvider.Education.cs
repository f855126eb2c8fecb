/*
 * Reads and writes a user's education entries through stored procedures on `_db`, and every
 * command is scoped to the current school by sending `SchoolId` as `@school_id`. Each method
 * builds one stored-procedure command inside a `using` block, adds its parameters and runs it. The
 * two read methods return an open `IDataReader`, which stays open after the command is disposed,
 * so the caller must dispose it. Adding returns the new key from an output parameter. Updating
 * sends the whole entry plus a list of fields to clear.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nUserManagement;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Education

        public IDataReader EducationGetList(int? userId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_education"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Fetches education rows by user and entry. Both ids are optional and are converted the
        /// same way as in `EducationGetList`.
        /// </summary>
        public IDataReader EducationGet(int? userId, int? educationId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_education_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(dbCommand, "@education_id", DbType.Int32, cNull.GetNull_Obsolete<int>(educationId));
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Inserts a new education entry for `sObj.user_id`, records `modifyUserId` as the modifier
        /// and returns the id of the new row.
        /// </summary>
        public int EducationAdd(int modifyUserId, IEducation sObj)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_education_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddInParameter(dbCommand, "@school", DbType.String, cNull.GetNull(sObj.school));
                _db.AddInParameter(dbCommand, "@degree", DbType.String, cNull.GetNull(sObj.degree));
                _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(sObj.grad_year));
                _db.AddInParameter(dbCommand, "@major", DbType.String, cNull.GetNull(sObj.major));
                _db.AddInParameter(dbCommand, "@field", DbType.String, cNull.GetNull(sObj.field));
                // The insert procedure names this parameter `@sortorder`, while the update
                // procedure uses `@sort_order`. Each name must match its own procedure exactly.
                _db.AddInParameter(dbCommand, "@sortorder", DbType.Int32, cNull.GetNull(sObj.sort_order));

                // Size 4 is the byte width of an `Int32`. The value is read only after
                // `ExecuteNonQuery`. If it comes back as `DBNull`, `Convert.ToInt32` throws
                // `InvalidCastException`.
                _db.AddOutParameter(dbCommand, "@education_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@education_id"));
            }
        }
        /// <summary>
        /// Deletes the entry with this id within the current school and returns `educationId`
        /// unchanged. The result therefore does not show whether a row was actually removed.
        /// </summary>
        public int EducationDelete(int educationId)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_education_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, educationId);
                _db.ExecuteNonQuery(dbCommand);
            }

            return educationId;
        }
        /// <summary>
        /// Overwrites the entry identified by `education.id` and `education.user_id`, with
        /// `modUserId` recorded as the last modifier. `sort_order` is bound directly rather than
        /// through `cNull.GetNull`. The three grouping ids are always sent as null from here.
        /// `FieldsToNull` travels as one string built by `ConvertToCommaSepString`.
        /// </summary>
        public void EducationUpdate(int modUserId, IEducation education)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_education_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, education.user_id);
                _db.AddInParameter(dbCommand, "@education_id", DbType.Int32, education.id);
                _db.AddInParameter(dbCommand, "@school", DbType.String, cNull.GetNull(education.school));
                _db.AddInParameter(dbCommand, "@degree", DbType.String, cNull.GetNull(education.degree));
                _db.AddInParameter(dbCommand, "@grad_year", DbType.String, cNull.GetNull(education.grad_year));
                _db.AddInParameter(dbCommand, "@major", DbType.String, cNull.GetNull(education.major));
                _db.AddInParameter(dbCommand, "@field", DbType.String, cNull.GetNull(education.field));
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, education.sort_order);
                _db.AddInParameter(dbCommand, "@mnt_group_id_school", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_degree", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_major", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(education.FieldsToNull.ConvertToCommaSepString()));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, modUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion Education
    }
}
