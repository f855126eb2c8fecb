/*
 * Saves schedule sets and their access assignments, reads a set's full detail and its access list,
 * and bulk-copies sets into a school year. Every call goes through a stored procedure scoped to
 * the current SchoolId. The two save calls that use ExecuteReader dispose the reader at once
 * without reading it, so no procedure output reaches the caller. The reads return either a DataSet
 * filled before return or an open reader that the caller must dispose.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


using quateBex.nBusObjInterfaces.nSchedule;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods related to schedule sets here.
    /// 
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Schedule

        #region Sets
        
        #region Create
        /// <summary>
        /// Save a schedule set.
        /// </summary>
        /// <returns>
        /// Always 0.
        /// </returns>
        public int ScheduleSetSave(int loggedInUser, IScheduleSet set)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_set_save_full"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // ScheduleSetId is sent as given, and nothing is read back, so this method cannot
                // report an id assigned by the procedure.
                _db.AddInParameter(dbCommand, "@schedule_set_id", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, set.LevelNum);
                _db.AddInParameter(dbCommand, "@schedule_set_description", DbType.String, set.ScheduleSetDescription);
                // Effdate and Enddate are turned into short date strings in the current culture,
                // which drops the time of day, and are then sent under DbType.DateTime.
                _db.AddInParameter(dbCommand, "@effdate", DbType.DateTime, set.Effdate.ToShortDateString());
                _db.AddInParameter(dbCommand, "@enddate", DbType.DateTime, set.Enddate.ToShortDateString());
                _db.AddInParameter(dbCommand, "@start_day", DbType.Int32, set.StartDay);
                _db.AddInParameter(dbCommand, "@start_week", DbType.Int32, set.StartWeek);
                _db.AddInParameter(dbCommand, "@max_day", DbType.Int32, set.MaxDay);
                _db.AddInParameter(dbCommand, "@max_week", DbType.Int32, set.MaxWeek);
                _db.AddInParameter(dbCommand, "@sun", DbType.Boolean, set.Sun);
                _db.AddInParameter(dbCommand, "@mon", DbType.Boolean, set.Mon);
                _db.AddInParameter(dbCommand, "@tue", DbType.Boolean, set.Tue);
                _db.AddInParameter(dbCommand, "@wed", DbType.Boolean, set.Wed);
                _db.AddInParameter(dbCommand, "@thu", DbType.Boolean, set.Thu);
                _db.AddInParameter(dbCommand, "@fri", DbType.Boolean, set.Fri);
                _db.AddInParameter(dbCommand, "@sat", DbType.Boolean, set.Sat);
                // The three XML lists (access, meeting time and rotation) go through
                // cNull.GetNull, while the scalar values are sent as given.
                _db.AddInParameter(dbCommand, "@access_list", DbType.Xml, cNull.GetNull(set.AccessListXml));
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, set.OfferingType);

                // new reference columns
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, set.SchoolYearLabel);
                // @meeting_time_id is a single id, sent alongside the @meeting_time_list XML
                // below.
                _db.AddInParameter(dbCommand, "@meeting_time_id", DbType.Int32, set.MeetingTimeId);

                // new parameters
                _db.AddInParameter(dbCommand, "@meeting_time_list", DbType.Xml, cNull.GetNull(set.MeetingTimeListXml));
                _db.AddInParameter(dbCommand, "@defined_rotation_pattern", DbType.Boolean, set.DefinedRotationPattern);
                _db.AddInParameter(dbCommand, "@block_group_id", DbType.Int32, set.BlockGroupId);
                _db.AddInParameter(dbCommand, "@rotation_list", DbType.Xml, cNull.GetNull(set.RotationListXml));
                
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // ExecuteReader only runs the procedure. The empty using block disposes the reader
                // straight away and discards any rows it returned.
                using (IDataReader reader = _db.ExecuteReader(dbCommand))
                {
                }
                return 0;
            }
        }
        #endregion


        /// <summary>
        /// ExecuteDataSet fills every result set of the full-detail procedure before returning, so
        /// no reader stays open.
        /// </summary>
        public DataSet ScheduleSetDetail(int scheduleSetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_set_get_full"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@schedule_set_id", DbType.Int32, scheduleSetId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        #region Access
        /// <summary>
        /// Assign access objects to schedule set.
        /// </summary>
        public void ScheduleSetSaveAccess(IScheduleSetAccess set)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_set_access_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@schedule_set_id", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, set.RoleId);
                // PublishDate is sent as given, unlike ScheduleSetSave, which converts its dates
                // to short strings first.
                _db.AddInParameter(dbCommand, "@publish_date", DbType.DateTime, set.PublishDate);

                // As in ScheduleSetSave, the reader is opened and disposed at once, so no result
                // reaches the caller.
                using (IDataReader reader = _db.ExecuteReader(dbCommand))
                {
                }
            }
        }

        /// <summary>
        /// Get all the access set for set.
        /// </summary>
        public IDataReader ScheduleSetAccessList(int scheduleSetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_set_access_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // The id travels as @schedule_set, not @schedule_set_id as in the other calls, so
                // keep this name when editing the parameter list.
                _db.AddInParameter(dbCommand, "@schedule_set", DbType.Int32, scheduleSetId);

                // The using block disposes only the command, so the caller owns the returned
                // reader and must dispose it.
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #endregion

        #region Copy multiple sets.
        public void ScheduleSetCopy(string schoolYearLabel, string scheduleSetList, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_set_copy_bulk"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                // scheduleSetList is sent under DbType.Xml as given, without the cNull.GetNull
                // wrapping that ScheduleSetSave applies to its XML lists.
                _db.AddInParameter(dbCommand, "@schedule_set_list", DbType.Xml, scheduleSetList);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion
        #endregion
    }
}
