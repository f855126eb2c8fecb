/*
 * Adds, updates and deletes a user's business or occupation entries through stored procedures,
 * each scoped by `SchoolId`. Add and update send the full field set from an `IOccupation` and read
 * the affected id back from the `@business_id` output parameter. Delete selects one row by user
 * id, business id and the current flag. Update differs from add: it sends a fields-to-null list
 * and fixes the mentor and grouping fields to null.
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
        #region Occupation

        public int OccupationAddCurrent(int modifyUserId, IOccupation sObj)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.ws_business_add"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@business_name", DbType.String, cNull.GetNull(sObj.business_name));
                _db.AddInParameter(dbCommand, "@job_title", DbType.String, cNull.GetNull(sObj.job_title));
                _db.AddInParameter(dbCommand, "@business_url", DbType.String, cNull.GetNull(sObj.business_url));
                _db.AddInParameter(dbCommand, "@industry", DbType.String, cNull.GetNull(sObj.industry));
                _db.AddInParameter(dbCommand, "@organization", DbType.String, cNull.GetNull(sObj.organization));
                _db.AddInParameter(dbCommand, "@occupation", DbType.String, cNull.GetNull(sObj.occupation));
                // `matching_gift` and `current` are bound as given, while the other optional
                // fields pass through `cNull.GetNull`.
                _db.AddInParameter(dbCommand, "@matching_gift", DbType.Boolean, sObj.matching_gift);
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, cNull.GetNull(sObj.begin_date));
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(sObj.end_date));
                _db.AddInParameter(dbCommand, "@specialty", DbType.String, cNull.GetNull(sObj.specialty));
                _db.AddInParameter(dbCommand, "@parent_company", DbType.String, cNull.GetNull(sObj.parent_company));
                _db.AddInParameter(dbCommand, "@job_function", DbType.String, cNull.GetNull(sObj.job_function));
                _db.AddInParameter(dbCommand, "@years_employed", DbType.Int32, cNull.GetNull(sObj.years_employed));
                _db.AddInParameter(dbCommand, "@employmentstatus_id", DbType.Int32, cNull.GetNull(sObj.employmentstatus_id));
                // Unlike `OccupationUpdate`, the add path forwards the object's `include_mentor`
                // value and both grouping ids.
                _db.AddInParameter(dbCommand, "@include_mentor", DbType.Boolean, cNull.GetNull(sObj.include_mentor));
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, sObj.current);
                _db.AddInParameter(dbCommand, "@mnt_group_id_ind", DbType.Int32, cNull.GetNull(sObj.mnt_group_id_ind));
                _db.AddInParameter(dbCommand, "@mnt_group_id_occ", DbType.Int32, cNull.GetNull(sObj.mnt_group_id_occ));

                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                // Size 4 is the byte width of an `Int32`.
                _db.AddOutParameter(dbCommand, "@business_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@business_id"));
            }
        }
        public void OccupationDeleteCurrent(int modifyUserId, int userId, int businessId, bool current)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@bizid", DbType.Int32, businessId);
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, current);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public int OccupationUpdate(int modifyUserId, IOccupation sObj, string[] propertiesToUpdate)
        {
            using (var dbCommand = _db.GetStoredProcCommand("dbo.pd_r_user_business_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, sObj.user_id);
                _db.AddInParameter(dbCommand, "@bizid", DbType.Int32, sObj.business_id);
                _db.AddInParameter(dbCommand, "@business_name", DbType.String, cNull.GetNull(sObj.business_name));
                _db.AddInParameter(dbCommand, "@job_title", DbType.String, cNull.GetNull(sObj.job_title));
                _db.AddInParameter(dbCommand, "@business_url", DbType.String, cNull.GetNull(sObj.business_url));
                _db.AddInParameter(dbCommand, "@industry", DbType.String, cNull.GetNull(sObj.industry));
                _db.AddInParameter(dbCommand, "@organization", DbType.String, cNull.GetNull(sObj.organization));
                _db.AddInParameter(dbCommand, "@occupation", DbType.String, cNull.GetNull(sObj.occupation));
                _db.AddInParameter(dbCommand, "@matching_gift", DbType.Boolean, sObj.matching_gift);
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, cNull.GetNull(sObj.begin_date));
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, cNull.GetNull(sObj.end_date));
                _db.AddInParameter(dbCommand, "@specialty", DbType.String, cNull.GetNull(sObj.specialty));
                _db.AddInParameter(dbCommand, "@parent_company", DbType.String, cNull.GetNull(sObj.parent_company));
                _db.AddInParameter(dbCommand, "@job_function", DbType.String, cNull.GetNull(sObj.job_function));
                _db.AddInParameter(dbCommand, "@years_employed", DbType.Int32, cNull.GetNull(sObj.years_employed));
                _db.AddInParameter(dbCommand, "@employmentstatus_id", DbType.Int32, cNull.GetNull(sObj.employmentstatus_id));
                // `include_mentor` and both grouping ids are always sent as null here, whatever
                // `sObj` holds. Changes to those fields are therefore not carried by this call.
                _db.AddInParameter(dbCommand, "@include_mentor", DbType.Boolean, null);
                _db.AddInParameter(dbCommand, "@current", DbType.Boolean, sObj.current);
                _db.AddInParameter(dbCommand, "@mnt_group_id_ind", DbType.Int32, null);
                _db.AddInParameter(dbCommand, "@mnt_group_id_occ", DbType.Int32, null);
                // `FieldsToNull` is joined into one string by `ConvertToCommaSepString` and then
                // passed through `cNull.GetNull`. The add path sends no such list.
                _db.AddInParameter(dbCommand, "@fields_to_null", DbType.String, cNull.GetNull(sObj.FieldsToNull.ConvertToCommaSepString()));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(modifyUserId));
                _db.AddOutParameter(dbCommand, "@business_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@business_id"));
            }
        }

        #endregion Occupation
    }
}
