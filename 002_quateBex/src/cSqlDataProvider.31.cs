/*
 * Maps each attendance operation onto one stored procedure call made through the shared _db
 * object. Every method follows the same path: build a stored-procedure command, add @school_id
 * from this.SchoolId first so each call is confined to the current school, add that operation's
 * own parameters, then run it as a reader, a non-query, a scalar or a data set. Reads return open
 * IDataReader objects, and the caller takes over their lifetime. Saves, deletes and sort updates
 * return nothing or a new id. AttendanceValidate and AttendanceSave take the same class, date,
 * block and XML inputs, so one set of values can be checked first and then written. No state is
 * kept between calls beyond _db and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Configuration.Provider;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nProvider;
using clEnum;
using clEnum.nDAL_Enums;
using clEnum.nNotification;
using clEnum.nMedia;
using clEnum.nAttendance;
using clEnum.nCalendar;
using clEnum.nAssignment;
using clEnum.nSecurity;


namespace quateBex
{
     public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
                                            IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,
                                            IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo,
                                            IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia,
                                            IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups,
                                            IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
                                            IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents,
                                            IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
                                            IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,IDbDataProviderForP3Engine,
                                            IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading,
                                            IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic,
                                            IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
                                            IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList,
                                            IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
                                            IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField,
                                            IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment,
                                            IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers,
                                            IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry,
                                            IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores,
                                            IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect,
                                            IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool,
                                            IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials,
                                            IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory,
                                            IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition,
                                            IDbDataProviderForSsatb
     {
          #region Attendance

          // Reads recorded attendance for several sections on one date. sectionList goes to the
          // procedure unchanged as a single string, so any splitting of that list happens in
          // si_attendance_record_get, not here.
          public IDataReader AttendanceGet(string sectionList, DateTime attendanceDate)
          {
               // The using block disposes only the command. The reader returned from inside it
               // stays open after the block exits, and the caller must close it to release its
               // connection. The same holds for every reader-returning method below.
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_record_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@section_list", DbType.String, sectionList);
                    // Only the date goes through cNull.GetNull. The section list is sent as given,
                    // so a null sectionList reaches the parameter as a plain null.
                    _db.AddInParameter(cmd, "@attendance_date", DbType.Date, cNull.GetNull(attendanceDate));
                    return _db.ExecuteReader(cmd);
               }
          }

          // Overload that loads one section's attendance for a class meeting as seen by the
          // logged-in user. The date is typed DbType.Date and the class date-time and time
          // DbType.DateTime; all three pass through cNull.GetNull before being bound.
          public IDataReader AttendanceGet(int loggedInUserId, int sectionId, DateTime dateToday, DateTime classDatetime, DateTime classTime)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_attendance_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@date_today", DbType.Date, cNull.GetNull(dateToday));
                    _db.AddInParameter(cmd, "@class_datetime", DbType.DateTime, cNull.GetNull(classDatetime));
                    _db.AddInParameter(cmd, "@class_time", DbType.DateTime, cNull.GetNull(classTime));

                    // loggedInUserId fills @viewer_id as well as @user_id, so the procedure sees
                    // the same person as both the subject user and the viewer.
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    return _db.ExecuteReader(cmd);
               }
          }

          // Returns the excuse types available to the given user in the current school, as an open
          // reader.
          public IDataReader AttendanceExcuseGet(int loggedInUserId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_excuse_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    return _db.ExecuteReader(cmd);
               }
          }

          // Writes one class meeting's attendance in a single call. xmlString carries the
          // per-student entries, didNotMeet flags that the section did not meet on calDate, and
          // blockId identifies the block. Nothing is returned, so any rejection from the procedure
          // surfaces only as an exception from ExecuteNonQuery.
          public void AttendanceSave(int loggedInUserId, int masterUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_attendance_save"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@cal_date", DbType.Date, cNull.GetNull(calDate));
                    _db.AddInParameter(cmd, "@did_not_meet", DbType.Boolean, didNotMeet);
                    _db.AddInParameter(cmd, "@block_id", DbType.Int32, blockId);
                    _db.AddInParameter(cmd, "@calendar_section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@xml_string", DbType.String, cNull.GetNull(xmlString));
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Sends exactly the same section, date, did-not-meet, block and XML values as
          // AttendanceSave, but to si_absence_record_validation. It returns the procedure's result
          // rows instead of writing, which lets a caller check entries before saving them. The
          // user goes out as @user_id here rather than @last_modify_user_id.
          public IDataReader AttendanceValidate(int loggedInUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_absence_record_validation"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@cal_date", DbType.Date, cNull.GetNull(calDate));
                    _db.AddInParameter(cmd, "@did_not_meet", DbType.Boolean, didNotMeet);
                    _db.AddInParameter(cmd, "@block_id", DbType.Int32, blockId);
                    _db.AddInParameter(cmd, "@calendar_section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@xml_string", DbType.String, cNull.GetNull(xmlString));
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    return _db.ExecuteReader(cmd);
               }
          }


          // Returns the detail row set for one section of the current school. sectionId is sent as
          // given, with no cNull.GetNull wrapping.
          public IDataReader SectionDetailGet(int sectionId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_section_detail"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                    return _db.ExecuteReader(cmd);
               }
          }

          // Saves absences for many sections at once from one encoded string and returns the
          // procedure's result rows. Two identities are involved: masterUserId is recorded as
          // @last_modify_user_id, while loggedInUserId and viewerPersonaId describe the viewer.
          public IDataReader AttendanceSaveMultiple(string sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_record_save"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@section_absence_list", DbType.String, cNull.GetNull(sectionAbsenceList));
                    _db.AddInParameter(cmd, "@attendance_date", DbType.Date, cNull.GetNull(attendanceDate));
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                    // When isManager is null, @is_manager is left out of the command entirely, so
                    // the procedure decides what an absent flag means. True and false are both
                    // sent explicitly.
                    if (isManager.HasValue)
                    {
                         _db.AddInParameter(cmd, "@is_manager", DbType.Boolean, isManager);
                    }
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));

                    return _db.ExecuteReader(cmd);
               }
          }

          // Records one absence for a single student over the date range beginDate to endDate and
          // a time window given as text. excuseComment is bound as given, while the two user ids
          // pass through cNull.GetNull.
          public void AttendanceRecordAbsenceSave(int studentUserId, DateTime beginDate, DateTime endDate, string startTime, string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_record_absence_save"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, studentUserId);
                    _db.AddInParameter(cmd, "@begin_date", DbType.Date, cNull.GetNull(beginDate));
                    _db.AddInParameter(cmd, "@end_date", DbType.Date, cNull.GetNull(endDate));
                    // The time text is prefixed with the date 1/1/1900 and parsed with
                    // Convert.ToDateTime under the current culture. For example, "8:30 AM" becomes
                    // 1/1/1900 08:30. Day and month are both 1, so the date part reads the same in
                    // month-first and day-first cultures. Text that is not a time throws
                    // FormatException before the database is touched. A null string concatenates
                    // as empty and yields midnight.
                    _db.AddInParameter(cmd, "@start_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + startTime));
                    // The end time is built the same way as the start time. Nothing here checks
                    // that it falls after the start time.
                    _db.AddInParameter(cmd, "@end_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + endTime));
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                    _db.AddInParameter(cmd, "@excuse_comment", DbType.String, excuseComment);
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Changes the excuse type and comment on an existing absence identified by absenceId. It
          // uses the same procedure as AttendanceStudentSave, but with fewer parameters.
          public void AttendanceEditAbsenceSave(int absenceId, int? excuseTypeId, string excuseComment, int masterUserId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_edit_absence_save"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@absence_id", DbType.Int32, absenceId);
                    // A null excuseTypeId omits @excuse_type_id from the call, so the procedure
                    // decides what happens to the stored excuse type. A value, including 0, is
                    // sent as given.
                    if (excuseTypeId.HasValue)
                    {
                         _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                    }
                    _db.AddInParameter(cmd, "@excuse_comment", DbType.String, cNull.GetNull(excuseComment));
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Lists the sections to take attendance for at one level on useDate. userId and
          // durationId are nullable and bound as they are, so a null goes out as a null parameter
          // value rather than through cNull.GetNull. Only viewerPersonaId is wrapped.
          public IDataReader AttendanceSectionList(int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, string offeringType, int recStatus, int viewerPersonaId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_section_attendance_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                    _db.AddInParameter(cmd, "@use_date", DbType.Date, useDate);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                    _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringType);
                    _db.AddInParameter(cmd, "@rec_status", DbType.Int32, recStatus);
                    _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                    return _db.ExecuteReader(cmd);
               }
          }

          // Lists students' attendance for one day at a level. useDate is bound as @day without
          // cNull.GetNull. A null excuseTypeId is passed straight through as the parameter value.
          public IDataReader AttendanceStudentList(int levelNum, int viewerId, DateTime useDate, string offeringType, int? excuseTypeId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_student_attendance_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                    _db.AddInParameter(cmd, "@day", DbType.Date, useDate);
                    _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringType);
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                    return _db.ExecuteReader(cmd);
               }
          }

          // Saves an edited absence taken from an IAttendanceStudent through
          // si_att_edit_absence_save, the procedure AttendanceEditAbsenceSave also calls. It
          // differs in how the excuse type is tested, and it adds @attendance_type and
          // @is_manager.
          public void AttendanceStudentSave(IAttendanceStudent attendance)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_edit_absence_save"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@absence_id", DbType.Int32, attendance.AbsenceId);
                    // Only a positive ExcuseTypeId is sent. An ExcuseTypeId of 0 leaves
                    // @excuse_type_id off the command, while 7 is sent as 7. This differs from
                    // AttendanceEditAbsenceSave, which would send 0.
                    if (attendance.ExcuseTypeId > 0)
                    {
                        _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, attendance.ExcuseTypeId);
                    }
                    _db.AddInParameter(cmd, "@excuse_comment", DbType.String, cNull.GetNull(attendance.Comment));
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(attendance.last_modify_user_id));
                    // @attendance_type is added only when AttendanceType is true. A false value
                    // therefore reaches the procedure the same way as no value at all.
                    if (attendance.AttendanceType)
                    {
                         _db.AddInParameter(cmd, "@attendance_type", DbType.Boolean, cNull.GetNull(attendance.AttendanceType));
                    }
                    // @is_manager is always sent as true here. AttendanceSaveMultiple, by
                    // contrast, sends it only when the caller supplies it.
                    _db.AddInParameter(cmd, "@is_manager", DbType.Boolean, true);
                    _db.ExecuteNonQuery(cmd);
               }
          }


          // Searches students for absence entry within one school year, offering type, level and
          // duration. Grade and section are optional filters passed as nullable values.
          // offeringType is an Int32 here, while the section and student list methods send it as a
          // string.
          public IDataReader AttendanceStudentSearch(string schoolYear, int offeringType, int levelNum, int durationId, int? gradeId, int? sectionId, string searchType, string search)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_absence_user_search"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYear);
                    _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                    _db.AddInParameter(cmd, "@grade_id", DbType.Int32, gradeId);
                    _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                    _db.AddInParameter(cmd, "@search_type", DbType.String, searchType);
                    // searchType and search are passed unchanged, so matching rules such as
                    // partial names are decided by the procedure.
                    _db.AddInParameter(cmd, "@search_val", DbType.String, search);

                    return _db.ExecuteReader(cmd);
               }
          }

          // Writes one absence for every student listed in StudentListXml in one call. It covers
          // the StartDate to EndDate range and the StartTime to EndTime window, with ExcuseTypeId
          // and Comment applied to all of them. Unlike most methods here, none of its values go
          // through cNull.GetNull.
          public void AttendanceStudentRecordSave(IAttendanceStudent attendance)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_absence_record_summary"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, attendance.SchoolYearLabel);
                    _db.AddInParameter(cmd, "@begin_date", DbType.DateTime, attendance.StartDate);
                    _db.AddInParameter(cmd, "@end_date", DbType.DateTime, attendance.EndDate);
                    // ToShortTimeString keeps only hours and minutes in the current culture's
                    // short time pattern, and that text is reparsed onto 1/1/1900. Under en-US, a
                    // StartTime of 14:45:30 on any day becomes 1/1/1900 2:45 PM and the seconds
                    // are dropped. Formatting and parsing both use the current culture, so they
                    // must agree.
                    _db.AddInParameter(cmd, "@start_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + attendance.StartTime.ToShortTimeString()));
                    _db.AddInParameter(cmd, "@end_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + attendance.EndTime.ToShortTimeString()));
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, attendance.ExcuseTypeId);
                    _db.AddInParameter(cmd, "@excuse_comment", DbType.String, attendance.Comment);
                    _db.AddInParameter(cmd, "@member_xml", DbType.String, attendance.StudentListXml);
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, attendance.last_modify_user_id);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, attendance.UserId);
                    _db.ExecuteNonQuery(cmd);

               }
          }

          // Returns the attendance types for one excuse category as a filled DataSet. The rows are
          // already loaded when it returns, so unlike the reader methods nothing is left open for
          // the caller to close.
          public DataSet AttendanceCategoryList(int categoryId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_attendance_types_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@excuse_category_id", DbType.Int32, categoryId);
                    return _db.ExecuteDataSet(cmd);
               }
          }

          // Deletes one excuse category of the current school by CategoryId. The category's
          // last_modify_user_id is sent as @user_id.
          public void AttendanceCategoryDelete(IAttendanceCategory category)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_excuse_category_delete"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@excuse_category_id", DbType.String, category.CategoryId);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, category.last_modify_user_id);
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Deletes one excuse type by ExcuseTypeId, recording the excuse's last_modify_user_id as
          // @user_id.
          public void AttendanceExcuseDelete(IAttendanceExcuse excuse)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_excuse_delete "))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.String, excuse.ExcuseTypeId);
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, excuse.last_modify_user_id);
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Inserts or updates a single excuse type within a category, including its sort
          // position, active and public flags, excused value and attendance type. It returns the
          // first column of the first row the procedure yields, converted to int.
          public int AttendanceExcuseSave(IAttendanceExcuse excuse)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save_single "))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@excuse_category_id", DbType.Int32, excuse.CategoryId);
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuse.ExcuseTypeId);
                    _db.AddInParameter(cmd, "@sort_order", DbType.Int32, excuse.SortOrder);
                    _db.AddInParameter(cmd, "@excuse_description", DbType.String, excuse.ExcuseDescription);
                    _db.AddInParameter(cmd, "@inactive_excuse", DbType.Boolean, excuse.InactiveExcuse);
                    _db.AddInParameter(cmd, "@public_ind", DbType.Boolean, excuse.PublicInd);
                    _db.AddInParameter(cmd, "@excused", DbType.Int32, excuse.Excused);
                    _db.AddInParameter(cmd, "@att_type", DbType.Int32, excuse.AttTypeId);
                    // If the procedure returns no rows, ExecuteScalar gives null and
                    // Convert.ToInt32 turns it into 0. If it returns a database NULL, the
                    // conversion throws InvalidCastException.
                    return Convert.ToInt32(_db.ExecuteScalar(cmd));
               }
          }

          // Reorders attendance types in one call from an XML document of sort positions. It
          // returns nothing, so a caller rereads the list with AttendanceCategoryList to see the
          // new order.
          public void AttendanceCategorySort(string categoryXML)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save_order"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    // The parameter is typed DbType.Xml, so SQL Server rejects categoryXML if it
                    // is not well-formed XML.
                    _db.AddInParameter(cmd, "@sort_order", DbType.Xml, categoryXML);
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Saves a category's description, sort position and inactive flag together with its
          // excuse types, which are carried as XML in ExcuseXml, in one procedure call.
          public int AttendanceCategorySave(IAttendanceCategory category)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_attendance_types_save  "))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@excuse_category_id", DbType.Int32, category.CategoryId);
                    _db.AddInParameter(cmd, "@category_description", DbType.String, category.CategoryDescription);
                    _db.AddInParameter(cmd, "@category_sort", DbType.Int32, category.CategorySort);
                    _db.AddInParameter(cmd, "@category_inactive", DbType.Boolean, category.CategoryInactive);
                    _db.AddInParameter(cmd, "@excuse_types", DbType.String, category.ExcuseXml);
                    // Returns the procedure's scalar as an int, with the same rules as
                    // AttendanceExcuseSave: no rows gives 0, and a database NULL throws.
                    return Convert.ToInt32(_db.ExecuteScalar(cmd));
               }
          }

          // Returns a student's attendance detail for one excuse category in the named school
          // year, as an open reader.
          public IDataReader AttendanceStudentRecordDetail(int userId, int excuseCategoryId, string schoolYear)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_user_attendance_info_detail_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYear);
                    _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, userId);
                    _db.AddInParameter(cmd, "@excuse_category_id", DbType.Int32, excuseCategoryId);
                    return _db.ExecuteReader(cmd);
               }
          }

          // Sets whether the attendance record identified by attendanceId may be edited again.
          // allowEdit is sent as given, so the same call both unlocks and relocks.
          public void AttendanceSectionUnlock(int attendanceId, bool allowEdit, int masterUserId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_section_attendance_unlock "))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@attendance_id", DbType.Int32, attendanceId);
                    _db.AddInParameter(cmd, "@allow_edit", DbType.Boolean, allowEdit);
                    // masterUserId is recorded as the last modifier of the lock change.
                    _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                    _db.ExecuteNonQuery(cmd);
               }
          }

          // Lists the attendance recording methods for a school year as seen by userId. That user
          // is sent as @viewer_id, not @user_id.
          public IDataReader AttendanceRecordMethodList(string schoolYear, int userId)
          {
               using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_record_method_get"))
               {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYear);
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, userId);
                    return _db.ExecuteReader(cmd);
               }
          }

          #endregion
     }	
}
