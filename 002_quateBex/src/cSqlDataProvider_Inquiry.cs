using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


using quateBex.nBusObjInterfaces.nGroups;

using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods related to inquiry forms here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Inquiry Form

        public IDataReader InqCurrentGradeGet(int? sendingGradeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_current_grade_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (sendingGradeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@sending_grade_id", DbType.Int32, sendingGradeId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqCurrentGradeListUpdate(string gradesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_current_grades_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, gradesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader InqReferralTypeGet(int? howHearId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_application_how_hear_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (howHearId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@how_hear_id", DbType.Int32, howHearId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqReferralTypeListUpdate(string referraltypesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_referral_types_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, referraltypesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                 _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion
        #region Inquiry
        public IDataReader InqSourceGet(int? sourceId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_inquiry_source_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (sourceId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@inquiry_source_id", DbType.Int32, sourceId);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void InqSourceListUpdate(string sourcesXml, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.inq_sources_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@xml_list", DbType.Xml, sourcesXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region On Boarding
        public IDataReader OnboardInquiryMigrationStatusGet(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.adm_inquiry_migrate_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void OnboardInquiryFormImport(int loggedInUserId, bool? reImport)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_import_inquiry_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                if (reImport.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@reimport", DbType.Boolean, reImport);
                }
                
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void OnboardInquiryDataMigrate(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_inquiry_import_migrate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        // Loads the master-schedule department seat figures for one school year, offering type,
        // level and duration into a DataSet. All result sets are read into tables before the
        // method returns, so the caller holds no open connection. durationId is sent as given, so
        // -1 reaches the procedure as -1, not as DBNull.
        public DataSet DepartmentSeatGet(string schoolYear, int offeringType, int levelNum, int durationId)
        {
            DataSet result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_master_schedule_department_seat "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                // ExecuteDataSet runs the procedure and fills every result set it returns. The
                // using block then disposes only the command object.
                result = _db.ExecuteDataSet(dbCommand);
            }
            return result;
        }

        // Saves a student scheduling job for the given year, offering type, level and duration,
        // together with the enrollment and room-capacity flags, the acting user and a snapshot
        // name. It returns nothing, so any outcome must be read back through other calls.
        public void ScheduleMakerStudentJobSave(string schoolYear, int offeringType, int levelNum, int durationId, bool enrollmentInd, bool ignoreRoomCapacityInd, int lastModifyUserId, string snapshotName)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_student_job_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                // -1 is the marker for no duration. Example: durationId = -1 sends @duration_id as
                // DBNull, while durationId = 3 sends 3. Any other negative value is passed through
                // unchanged.
                if (durationId == -1)
                {
                    _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, DBNull.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                }
                // The caller's enrollmentInd travels under the SQL name @clear_enrollment_ind. The
                // C# and SQL names differ, so search for both when tracing this flag.
                _db.AddInParameter(dbCommand, "@clear_enrollment_ind", DbType.Boolean, enrollmentInd);
                _db.AddInParameter(dbCommand, "@ignore_room_capacity_ind", DbType.Boolean, ignoreRoomCapacityInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@snapshot_name", DbType.String, snapshotName);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Mirrors DepartmentSeatGet parameter for parameter but calls the student-schedule seat
        // procedure, so a parameter added to one usually needs adding to the other. durationId is
        // again sent as given, with no -1 mapping.
        public DataSet DepartmentSeatStudentGet(string schoolYear, int offeringType, int levelNum, int durationId)
        {
            DataSet result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedulemaker_student_schedule_department_seat  "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYear);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                result = _db.ExecuteDataSet(dbCommand);
            }
            return result;
        }

        // Merges a duplicate pair. removeUserId goes in @user_id1 and keepUser.UserId in
        // @user_id2, together with keepUser's PreserveDBFieldsXml and the acting user. The two ids
        // travel in fixed slots, so callers must not swap them, and keepUser must be non-null or
        // reading UserId throws NullReferenceException before any command runs.
        public void DuplicateUserManage(int lastModifyUserId, int removeUserId, IPotentialDuplicateUserDetail keepUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.potential_dup_users_manage_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id1", DbType.Int32, removeUserId);
                _db.AddInParameter(dbCommand, "@user_id2", DbType.Int32, keepUser.UserId);
                _db.AddInParameter(dbCommand, "@preserve_fields", DbType.String, keepUser.PreserveDBFieldsXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the default bulletin board layouts for a user, with the same userId filling both
        // @user_id and @last_modify_user_id.
        public IDataReader DefaultBulletinBoardsGet(int userId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, userId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Reads one default layout by its bulletin board layout id within the current school,
        // returned as an open reader.
        public IDataReader BulletinBoardLayoutGet(int bulletinBoardLayoutId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_get_by_id"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoardLayoutId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Sends only @association_id, with no @school_id, so the association id alone decides
        // which content rows come back.
        public IDataReader BulletinBoardPossibleContentGet(int assocationId)
        {
            IDataReader result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.bulletin_board_possible_content_get"))
            {
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, assocationId);
                result = _db.ExecuteReader(dbCommand);
            }
            return result;
        }

        // Updates an existing default layout. BulletinBoardLayoutId picks the row, and LayoutId,
        // LayoutXml and ChangeLayout carry the new content. This method,
        // BulletinBoardCreateDefault and BulletinBoardRemoveDefault all call
        // dbo.app_association_bb_layout_save and differ only in the parameters they add, so adding
        // a parameter here changes what the procedure sees from only this caller.
        public void BulletinBoardDefaultLayoutSave(IBulletinBoard bulletinBoard)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoard.BulletinBoardLayoutId);
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, bulletinBoard.LayoutId);
                _db.AddInParameter(dbCommand, "@layout_xml", DbType.Xml, cNull.GetNull(bulletinBoard.LayoutXml));
                _db.AddInParameter(dbCommand, "@change_layout", DbType.Boolean, bulletinBoard.ChangeLayout);
                // last_modify_user_id is nullable and read with .Value, so it must be set. A null
                // throws InvalidOperationException before the procedure runs, and the same holds
                // in the create and remove methods below.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Creates a default layout for AssociationId at LevelNum. It sends no @bb_layout_id and no
        // layout content, which is what separates this call from the update, and it returns the
        // scalar the procedure produces.
        public int BulletinBoardCreateDefault(IBulletinBoard bulletinBoard)
        {
            int result;
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, bulletinBoard.AssociationId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, bulletinBoard.LevelNum);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                // The direct (int) cast needs the first column of the first row to be a boxed int.
                // A null result throws NullReferenceException, and DBNull or another numeric type
                // such as a decimal throws InvalidCastException.
                result = (int)_db.ExecuteScalar(dbCommand);
            }
            return result;
        }

        // Resets a default layout by sending its BulletinBoardLayoutId with @reset_to_default
        // fixed to true and no layout id, XML or change flag.
        public void BulletinBoardRemoveDefault(IBulletinBoard bulletinBoard)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_association_bb_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@bb_layout_id", DbType.Int32, bulletinBoard.BulletinBoardLayoutId);
                _db.AddInParameter(dbCommand, "@reset_to_default", DbType.Boolean, true);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, bulletinBoard.last_modify_user_id.Value);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Deletes one inquiry. ApplicationRequestId is sent as @inq_id, together with the
        // request's last_modify_user_id and master_user_id. request must be non-null, or reading
        // its properties throws before any command runs.
        public void ApplicationRequestDelete(IApplicationRequest request)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.in_inquiry_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@inq_id", DbType.Int32, request.ApplicationRequestId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, request.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, request.master_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }

}
