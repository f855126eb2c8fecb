/*
 * Wraps stored procedures of the school database as one part of the cSqlDataProvider partial
 * class. Every method asks _db for a stored-procedure command, binds its arguments as named input
 * parameters, runs it, and disposes the command when the using block ends. Most school-scoped
 * calls take the school from the class's SchoolId member. The impersonation and favorite calls
 * take an explicit schoolId argument, and the demo-site calls send no school at all. Methods
 * returning IDataReader hand back an open reader that the caller must read and dispose to free the
 * connection; void methods use ExecuteNonQuery and report nothing. No method keeps state between
 * calls, so they may be called in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nDalInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider
    {
        #region Method
        /// <summary>
        /// Saves an attendance recording method and returns the first column of the first row the
        /// procedure yields, converted to int. Convert.ToInt32 gives 0 when the scalar is null
        /// because no row came back, but throws InvalidCastException if that cell holds DBNull. The
        /// offering list and meeting list travel as strings typed DbType.Xml and are not checked on
        /// this side.
        /// </summary>
        public int AttendanceRecordMethodSave(nBusObjInterfaces.nAttendance.IAttendanceRecordMethod recordMethod)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_att_record_method_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@record_method_id", DbType.Int32, recordMethod.RecordMethodId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, recordMethod.SchoolYear);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, recordMethod.LevelNum);
                _db.AddInParameter(dbCommand, "@method_type", DbType.Int32, recordMethod.MethodType);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, recordMethod.OfferingType);
                _db.AddInParameter(dbCommand, "@record_by", DbType.Int32, recordMethod.RecordBy);
                _db.AddInParameter(dbCommand, "@offering_list", DbType.Xml, recordMethod.OfferingXML);
                _db.AddInParameter(dbCommand, "@meeting_list", DbType.Xml, recordMethod.ScheduleSetXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, recordMethod.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, recordMethod.ViewerId);
                _db.AddInParameter(dbCommand, "@viewer_persona_id", DbType.Int32, recordMethod.ViewerPersonaId);
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }
        #endregion

        #region AttendanceRecord

        /// <summary>
        /// Returns a reader over course sections filtered by year, level, duration and offering
        /// type for the logged-in user. The enum arguments are boxed and bound as Int32, so their
        /// underlying numbers reach the procedure. Department, grade, search mode and title pass
        /// through cNull.GetNull before binding, while the remaining filters are always sent
        /// exactly as given.
        /// </summary>
        public IDataReader GetSections(int loggedInUserId, cEnum.AssociationEnum association, string schoolYearLabel, int levelNum, int durationId, 
                                       cEnum.OfferingTypeEnum offeringType, int deparmentId, int gradeId, int searchBy, string title)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_section_manage"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, association);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@department_id", DbType.Int32, cNull.GetNull(deparmentId));
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, cNull.GetNull(gradeId));
                _db.AddInParameter(dbCommand, "@search_by", DbType.Int32, cNull.GetNull(searchBy));
                _db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull(title));
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Reads the roster of one section for the given logged-in user within the current
        /// SchoolId.
        /// </summary>
        public IDataReader EnrollmentGet(int loggedInUserId, int sectionId)
        {

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pl_ac_roster_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Reads a single offering by id within the current SchoolId.
        /// </summary>
        public IDataReader OfferingGet(int offeringId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Enrolls in bulk: enrollmentItems is an XML string of items that all share one
        /// durationId, offering type and begin date. Unlike the enum-typed methods, offeringType
        /// arrives here as a plain int and is bound unchanged.
        /// </summary>
        public void EnrollmentAdd(int durationId, int offeringType, string enrollmentItems, DateTime enrollDate, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_enrollment_group"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@items_xml", DbType.Xml, enrollmentItems);
                _db.AddInParameter(dbCommand, "@begin_date", DbType.DateTime, enrollDate);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Drops one student from one section, recording an end date, a free-text comment and the
        /// acting user. The two flags are sent as Int32 through Convert.ToInt32, so true becomes 1
        /// and false becomes 0.
        /// </summary>
        public void EnrollmentDrop(int studentId, int durationId, int offeringId, int sectionId, DateTime? dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_enrollment_drop"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, dropDate);
                _db.AddInParameter(dbCommand, "@changed_sections", DbType.Int32, Convert.ToInt32(changedSections));
                _db.AddInParameter(dbCommand, "@schedule_error", DbType.Int32, Convert.ToInt32(scheduleError));
                _db.AddInParameter(dbCommand, "@comment", DbType.String, comment);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Lists the sections of one offering for a given duration and school year in the current
        /// school.
        /// </summary>
        public IDataReader SectionGetByOffering(int offeringId, int durationId, string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_section_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Deletes an offering in the current school and records the acting user; anything else the
        /// delete touches is decided by the procedure.
        /// </summary>
        public void OfferingDelete(int offeringId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }


        /// <summary>
        /// Returns the grade-detail rows for one user in one section rather than a bool, so any
        /// has-data test has to be made from the rows that come back.
        /// </summary>
        public IDataReader HasGradeData(int userId, int sectionId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.gr_ac_grade_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion


        #region GroupOwner
        /// <summary>
        /// Reads the owner types for the given offering type in the current school. The enum is
        /// converted to int explicitly before binding, giving the same number the boxed enum
        /// carries in GetSections.
        /// </summary>
        public IDataReader GroupOwnerTypeGet(cEnum.OfferingTypeEnum offeringType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_owner_type"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, Convert.ToInt32(offeringType));
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves new owners for several sections in one call. sectionIdList is a single string and
        /// newOwnerXml is bound as DbType.String rather than Xml, so both reach the procedure as
        /// text for it to parse. modifiedBy is stored next to the numeric last_modify_user_id.
        /// </summary>
        public void GroupOwnerAdd(string sectionIdList, cEnum.OfferingTypeEnum offeringType, string newOwnerXml, int loggedInUserId, string modifiedBy)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_owner_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id_list", DbType.String, sectionIdList);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, Convert.ToInt32(offeringType));
                _db.AddInParameter(dbCommand, "@new_owners", DbType.String, newOwnerXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@modified_by", DbType.String, modifiedBy);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion


        #region Manage Roster
        /// <summary>
        /// Saves the owners and members of a roster in one call, each set passed as an XML string.
        /// </summary>
        public void RosterManagementSave(int? sectionId, int lastModifyUserId, string ownersXml, string membersXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.manage_roster_save"))
            {
                
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // A null sectionId is bound as DBNull.Value so the parameter goes out as SQL NULL.
                // The (object) cast is needed because int and DBNull share no type, and the
                // conditional operator requires both branches to have one.
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId.HasValue? (object)sectionId.Value: DBNull.Value);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(dbCommand, "@owner_xml", DbType.Xml, ownersXml);
                _db.AddInParameter(dbCommand, "@member_xml", DbType.Xml, membersXml);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Reads the faculty attached to one section in the current school.
        /// </summary>
        public IDataReader FacultyView(int sectionId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_faculty_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, sectionId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void FacultyDelete(int sectionId, int userId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_faculty_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(dbCommand, "@member_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Manage Block
        /// <summary>
        /// Reads schedule blocks for a level and offering type as seen by the logged-in user.
        /// blockTypeId and inactiveInd are nullable and bound as given, so a caller can leave
        /// either filter unset.
        /// </summary>
        public IDataReader ManageBlocksGet(int levelNum, cEnum.OfferingTypeEnum offeringType, int loggedInUserId, int? blockTypeId, int? inactiveInd)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_schedule_manage_blocks_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@block_type_id", DbType.Int32, blockTypeId);
                _db.AddInParameter(dbCommand, "@inactive_ind", DbType.Int32, inactiveInd);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Impersonate
        public IDataReader SchoolsGet(int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_get"))
            {
                if (masterUserId > 0)
                {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Marks a school as a favorite of the master user. The school comes from the schoolId
        /// argument rather than SchoolId, so a favorite can be set for any school, not only the
        /// provider's current one.
        /// </summary>
        public void SchoolFavoriteAdd(int schoolId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_fav_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Undoes SchoolFavoriteAdd for the same school and master user pair.
        /// </summary>
        public void SchoolFavoriteRemove(int schoolId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_schools_fav_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Reads the users the master user has saved for impersonation in the given school.
        /// </summary>
        public IDataReader ImpersonateUsersGet(int schoolId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_users_fav_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ImpersonateUsersFind(int schoolId, int masterUserId, string filter)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.whc_user_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);

                // Empty tokens are dropped, so "Jane  Doe" sends "Jane" and "Doe", and an empty
                // filter sends an empty first term. A null filter throws NullReferenceException here.
                string[] split = filter.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                _db.AddInParameter(dbCommand, "@search_str", DbType.String, cNull.GetNull(split.Length > 0 ? split[0] : string.Empty));
                // @search_str2 is added only when a second token exists, so a one-word search
                // sends just @search_str.
                if (split.Length > 1)
                {
                    _db.AddInParameter(dbCommand, "@search_str2", DbType.String, cNull.GetNull(split[1]));
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ImpersonateUsersQuickList(int schoolId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.whc_user_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@smart_ind", DbType.Boolean, true);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Sends userXml as an XML list of users for the given school and returns whatever rows the
        /// procedure produces for that list.
        /// </summary>
        public IDataReader ImpersonateUsersValidate(int schoolId, string userXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_list_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@user_xml", DbType.Xml, userXml);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void ImpersonateUserFavoriteAdd(int schoolId, int masterUserId, int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_fav_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                // masterUserId goes to @wh_user_id and the impersonated userId to @school_user_id;
                // swapping the arguments would save the pair the wrong way round.
                _db.AddInParameter(dbCommand, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@school_user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@type_ind", DbType.Int32, 0);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void ImpersonateUserFavoriteRemove(int schoolId, int masterUserId, int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_fav_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@school_user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void ImpersonateUserRecentAdd(int schoolId, int masterUserId, int userId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_fav_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@wh_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@school_user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@type_ind", DbType.Int32, 1);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Demo schools

        /// <summary>
        /// Lists demo schools; it takes no parameters and sends no SchoolId.
        /// </summary>
        public IDataReader DemoSchoolsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.demo_schools_get"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Lists demo users, also without any parameters.
        /// </summary>
        public IDataReader DemoUsersGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.demo_users_get"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Provisions a demo instance for the named user and returns the procedure's rows, with
        /// sandbox sent as Int16 1 or 0. The three optional settings are added only when supplied.
        /// A null dbVersion or freezeTime, or a null or empty purposeTag, leaves that parameter off
        /// the command entirely instead of sending NULL.
        /// </summary>
        public IDataReader DemoSiteCreate(
            string whUserName, int whUser, bool sandbox,
            int? dbVersion, DateTime? freezeTime, string purposeTag)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.create_demo_instance"))
            {
                // Sets the timeout to 300 seconds, five minutes. Refresh, backup and delete below
                // leave the command's default timeout in place, so only creation gets the longer
                // limit.
                dbCommand.CommandTimeout = 300;
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                _db.AddInParameter(dbCommand, "@sand_box", DbType.Int16, sandbox ? 1 : 0);
                if (dbVersion.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@version", DbType.Int16, dbVersion);
                }
                if (freezeTime.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@freeze_date", DbType.DateTime, freezeTime);
                }
                if (!string.IsNullOrEmpty(purposeTag))
                {
                    _db.AddInParameter(dbCommand, "@purpose", DbType.String, purposeTag);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Refreshes the demo instance of the named user; like backup and delete, it sends only the
        /// user name and id.
        /// </summary>
        public IDataReader DemoSiteRefresh(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.refresh_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Backs up the demo instance of the named user and returns the procedure's rows.
        /// </summary>
        public IDataReader DemoSiteBackup(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.backup_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Drops the demo instance of the named user and returns the procedure's rows.
        /// </summary>
        public IDataReader DemoSiteDelete(string whUserName, int whUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.drop_demo_instance"))
            {
                _db.AddInParameter(dbCommand, "@user_name", DbType.String, whUserName);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, whUser);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Reads the rows of demo_master_picker without any parameters.
        /// </summary>
        public IDataReader DemoSiteMasterList()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.demo_master_picker"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region login
        /// <summary>
        /// Reads login parameters for user_id in the current SchoolId and passes master_user_id as
        /// well. The snake_case argument names map one to one onto the procedure's parameter names.
        /// </summary>
        public IDataReader GetUserParamP3(int user_id,int master_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.p3_user_param"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, user_id);
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, master_user_id);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion
    }
}
