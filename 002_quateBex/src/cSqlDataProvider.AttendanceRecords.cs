/*
 * Attendance, scheduling, course-offering and group-access-integration requests are mapped onto
 * SQL Server stored procedures. Every method builds a stored-procedure command from the shared _db
 * helper and adds @school_id from this.SchoolId first. It then adds its own parameters and either
 * runs the command for its side effects, reads back a single id, or returns an open IDataReader to
 * the caller. The methods share no state beyond _db and SchoolId, so they can be called in any
 * order. Some procedures are reached from more than one method, for example the absence-edit
 * procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGradeBook;
using System.Data.SqlTypes;
using clEnum;

namespace quateBex {
    /// <summary>
    /// Sql Server ADO.NET Database Provider
    /// </summary>
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
        IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship,
        IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM,
        IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia,
         IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification,
        IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents,
        IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
        IDbDataProviderForFormsCommerce

        , IDbDataProviderForDirectory,
        IDbDataProviderForAttendance,
        IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate,
        IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV,
        IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader, IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq,
        IDbDataProviderForOffer,

        IDbDataProviderForContent, IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity,
        IDbDataProviderForAnnualFund,
        IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField,
        IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM,
        IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess,
         IDbDataProviderForScoreboardSettings,
         IDbDataProviderForTestScores,
         IDbDataProviderForInterests,
         IDbDataProviderForProspectChecklist,
         IDbDataProviderPreferenceSetting,
         IDbDataProviderForAdmProcessFile,
         IDbDataProviderForEEConnect,IDbDataProviderForAdmNeedsChecklist,
         IDbDataProviderForVenue,
         IDbDataProviderForSchoolForm,
         IDbDataProviderForMedical,
         IDbDataProviderForTransferSchool
    {
        // Creates an offering and returns the id the procedure reports, or -1 when the procedure
        // returns no row. The enum value is passed as an Int32 parameter. The department/grade and
        // thumbnail data arrive as XML strings that the procedure unpacks.
        public int OfferingSave(cEnum.OfferingTypeEnum offeringType, string courseCode,
            string courseTitle, string courseDescription, int courseLength, int levelNum,
            bool published, bool inactive, Int16 permissions, int loggedInUser, string departmentGradeXml, string photoXml)
        {
            // The command is disposed when this block ends. Because the reader is read and closed
            // inside the block, nothing escapes it.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_offering_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // @offering_id is always DBNull, so every call to this method goes down the
                // procedure's no-existing-id path; it is never used for updating a known offering
                // id.
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@course_title", DbType.String, courseTitle);
                _db.AddInParameter(cmd, "@course_code", DbType.String, courseCode);
                _db.AddInParameter(cmd, "@course_description", DbType.String, courseDescription);
                _db.AddInParameter(cmd, "@course_length", DbType.Int32, courseLength);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, inactive);
                _db.AddInParameter(cmd, "@publish_ind", DbType.Boolean, published);
                _db.AddInParameter(cmd, "@permission_level", DbType.Int16, permissions);
                // @department_id is also fixed to DBNull here. Department data reaches the
                // procedure only through the @dg_xml string.
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@dg_xml", DbType.String, departmentGradeXml);
                _db.AddInParameter(cmd, "@thumb_xml", DbType.String, photoXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // -1 is the sentinel left in place when the reader has no first row.
                int returnId = -1;
                using (IDataReader rdr = _db.ExecuteReader(cmd))
                {
                    if (rdr.Read())
                    {
                        // Only the first row is examined, and any further rows are ignored. The
                        // column value goes through ToString and int.Parse, so a value of 42 in
                        // return_id yields 42.
                        returnId = int.Parse(rdr["return_id"].ToString());
                    }
                }

                return returnId;
            }
        }

        // Resets integration-driven group access for one record, identified by the association and
        // the primary key pk. This method returns nothing. Success is simply the procedure
        // finishing without an exception.
        public void GroupIntegrationAccessReset(cEnum.AssociationEnum associationId, int pk, string schoolYearLabel,
            int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_group_access_integration_reset"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                // The school-year parameter is added only when cNull.CheckNull gives a non-empty
                // string. When it is left off, the procedure falls back on its own default for
                // @school_year_label instead of receiving an explicit value.
                if ((cNull.CheckNull(schoolYearLabel)).Length > 0)
                {
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                }

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Lists the sections for one association and school year. The returned reader is still
        // open and owned by the caller, who must close it. The using block disposes only the
        // command object.
        public IDataReader GroupIntegrationAccessSectionGet(int associationId, string schoolYearLabel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_group_access_integration_sections_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                return _db.ExecuteReader(cmd);
            }
        }

        // Runs the vSchedule procedure for the given viewer and show id and hands back its open
        // reader. As with every reader-returning method here, closing the reader is the caller's
        // job.
        public IDataReader ScheduleViewerType(int loggedInUserId, int ShowId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vSchedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowId);
                return _db.ExecuteReader(cmd);
            }

        }

        // Faculty schedule between two dates. Both dates are sent as DbType.Date, so any
        // time-of-day part on sDate or eDate is not carried into the query.
        public IDataReader ScheduleFacultyList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_faculty"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@sdate", DbType.Date, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@edate", DbType.Date, cNull.GetNull(eDate));
                // The same loggedInUserId fills both @viewer_id and @user_id, so this method
                // always lists the schedule as seen by the user it belongs to.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Student counterpart of ScheduleFacultyList. It sends the same parameter set to the
        // student schedule procedure, including the doubled use of loggedInUserId.
        public IDataReader ScheduleStudentList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@sdate", DbType.Date, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@edate", DbType.Date, cNull.GetNull(eDate));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Announcement for one faculty member's day. The nullable date goes through cNull.GetNull
        // like the ids, and the procedure receives whatever value that produces.
        public IDataReader ScheduleCurrentDayAnnouncment(int userId, DateTime? mydayDate, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday_announcement"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Parent/student view of the day label. Unlike the faculty version, this one takes the
        // viewer and viewer persona as separate nullable arguments rather than reusing the user
        // id.
        public IDataReader ScheduleCurrentDayAnnouncmentParentStudent(int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_day_label_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@schedule_date", DbType.Date, cNull.GetNull(mydayDate));
                // viewerId is an int? here, while the faculty methods take a plain int for the
                // viewer.
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(viewerId)); 
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }
        }

        // The faculty "my day" calendar. userId goes to @faculty_user_id, while loggedInUserId and
        // viewerPersonaId describe who is looking.
        public IDataReader ScheduleMyDayCalendar(int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }
        }


        // Student "my day" calendar for one date. Here personaId is a plain int and is sent as
        // @persona_id, not as a viewer persona.
        public IDataReader ScheduleMyDayCalendarStudent(int userId, int loggedInUserId, DateTime? scheduleDate, int personaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@schedule_date", DbType.Date, cNull.GetNull(scheduleDate));
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, cNull.GetNull(personaId));
                return _db.ExecuteReader(cmd);
            }
        }


        // Schedule for a user over a range. The range bounds are sent as DbType.DateTime rather
        // than Date, so their time parts reach the procedure. For example, an end of 17:00 is not
        // widened to the whole day by this code.
        public IDataReader UserScheduleGet(int loggedInUserId, int viewId, DateTime startDate, DateTime endDate, int personaId, int viewerPersonaId)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_user"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@sdate", DbType.DateTime, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@edate", DbType.DateTime, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, cNull.GetNull(personaId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Attendance records for a list of sections on one day. sectionList is a single string
        // passed unchanged, and its format is whatever si_attendance_record_get parses.
        public IDataReader AttendanceGet(string sectionList, DateTime attendanceDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_record_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@section_list", DbType.String, sectionList);
                _db.AddInParameter(cmd, "@attendance_date", DbType.Date, cNull.GetNull(attendanceDate));

                return _db.ExecuteReader(cmd);
            }
        }

        // Attendance for one section at a specific class meeting. The day goes in as Date, while
        // the class date-time and the class time go in as DateTime, so their time parts are kept.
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
                // loggedInUserId is sent twice, as @user_id and as @viewer_id.
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(cmd);
            }
        }

        // Lists excuse entries for the school as requested by the given user. The caller closes
        // the reader.
        public IDataReader AttendanceExcuseGet(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_excuse_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                return _db.ExecuteReader(cmd);
            }
        }


        // Writes one section's attendance for one calendar date and block. The per-student detail
        // travels in xmlString, and didNotMeet flags a meeting that did not take place.
        public void AttendanceSave(int loggedInUserId, int masterUserId, int sectionId, DateTime calDate, bool didNotMeet, int blockId, string xmlString)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_attendance_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@cal_date", DbType.Date, cNull.GetNull(calDate));
                _db.AddInParameter(cmd, "@did_not_meet", DbType.Boolean, didNotMeet);
                _db.AddInParameter(cmd, "@block_id", DbType.Int32, blockId);
                // sectionId fills both @section_id and @calendar_section_id, so the two always
                // carry the same id from this method.
                _db.AddInParameter(cmd, "@calendar_section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@xml_string", DbType.String, cNull.GetNull(xmlString));
                // The audit column takes masterUserId, not loggedInUserId, so the stamp names the
                // master account when the two differ.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));

                _db.ExecuteNonQuery(cmd);
            }

        }

        // Takes the same section, date, block and XML inputs as AttendanceSave, but returns the
        // procedure's result set instead of writing through ExecuteNonQuery. The caller gets an
        // open reader.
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
                // Here the acting user is sent as @user_id. There is no @last_modify_user_id,
                // because this path reads rather than saves.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(cmd);
            }
        }


        // Detail rows for one section in the current school.
        public IDataReader SectionDetailGet(int sectionId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_section_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves absences for several sections on one date in a single call. The procedure's result
        // comes back as an open reader that the caller must close.
        public IDataReader AttendanceSaveMultiple(string sectionAbsenceList, DateTime attendanceDate, int masterUserId, bool? isManager, int loggedInUserId, int viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_attendance_record_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@section_absence_list", DbType.String, cNull.GetNull(sectionAbsenceList));
                _db.AddInParameter(cmd, "@attendance_date", DbType.Date, cNull.GetNull(attendanceDate));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                // @is_manager is sent only when the nullable has a value. A null leaves the
                // parameter off so the procedure's default applies, which is not the same as
                // sending false.
                if (isManager.HasValue)
                {
                    _db.AddInParameter(cmd, "@is_manager", DbType.Boolean, isManager);
                }

                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }

        }

        
        // Records an absence for one student over a date range, with a start time and end time
        // given as strings. The date and the time parts are sent separately.
        public void AttendanceRecordAbsenceSave(int studentUserId, DateTime beginDate, DateTime endDate, string startTime, string endTime, int excuseTypeId, string excuseComment, int loggedInUserId, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_record_absence_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(cmd, "@begin_date", DbType.Date, cNull.GetNull(beginDate));
                _db.AddInParameter(cmd, "@end_date", DbType.Date, cNull.GetNull(endDate));
                // Each time string is prefixed with the fixed date 1/1/1900 and parsed with
                // Convert.ToDateTime, using the current culture. For example, "8:30 AM" becomes
                // 1900-01-01 08:30. Because both day and month are 1, the date part reads the same
                // in month-first and day-first cultures. A null time string leaves just the date
                // and parses as midnight. A string that is not a time makes Convert.ToDateTime
                // throw before the procedure runs.
                _db.AddInParameter(cmd, "@start_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + startTime));
                _db.AddInParameter(cmd, "@end_time", DbType.DateTime, Convert.ToDateTime("1/1/1900 " + endTime));
                _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                _db.AddInParameter(cmd, "@excuse_comment", DbType.String, excuseComment);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                _db.ExecuteNonQuery(cmd);
            }

        }

        // Edits an existing absence by id. It uses the same procedure as AttendanceStudentSave but
        // takes loose arguments instead of an IAttendanceStudent.
        public void AttendanceEditAbsenceSave(int absenceId, int? excuseTypeId, string excuseComment, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_edit_absence_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@absence_id", DbType.Int32, absenceId);
                // A null excuse type omits @excuse_type_id so the procedure's default applies. Any
                // non-null value is sent, including 0.
                if (excuseTypeId.HasValue)
                {
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                }

                _db.AddInParameter(cmd, "@excuse_comment", DbType.String, cNull.GetNull(excuseComment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(masterUserId));
                _db.ExecuteNonQuery(cmd);
            }

        }

        // Sections for attendance on a day, filtered by level, offering type and record status.
        // offeringType is a string here, whereas OfferingSave takes the enum.
        public IDataReader AttendanceSectionList(int levelNum, DateTime useDate, int? userId, int? durationId, int viewerId, string offeringType, int recStatus, int viewerPersonaId)
            
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_section_attendance_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@use_date", DbType.Date, useDate);
                // The nullable userId and durationId are handed straight to AddInParameter, not
                // through cNull.GetNull as viewerPersonaId is below.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringType);
                _db.AddInParameter(cmd, "@rec_status", DbType.Int32, recStatus);
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }
        }

        // Students for attendance on one day at a level, optionally narrowed by excuse type. The
        // nullable excuseTypeId is passed directly, without cNull.
        public IDataReader AttendanceStudentList(int levelNum, int viewerId, DateTime useDate, string offeringType, int? excuseTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_student_attendance_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                // The use date is sent under the name @day, not @use_date as in
                // AttendanceSectionList.
                _db.AddInParameter(cmd, "@day", DbType.Date, useDate);
                _db.AddInParameter(cmd, "@offering_type", DbType.String, offeringType);
                _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, excuseTypeId);
                return _db.ExecuteReader(cmd);

            }
        }


        // Saves one student's absence edit from an attendance object through the same procedure as
        // AttendanceEditAbsenceSave. It differs in how optional parameters are chosen and always
        // marks the caller as a manager.
        public void AttendanceStudentSave(quateBex.nBusObjInterfaces.nAttendance.IAttendanceStudent attendance)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_att_edit_absence_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@absence_id", DbType.Int32, attendance.AbsenceId);
                // An excuse type is sent only when it is greater than 0. A value of 0 or a
                // negative value leaves the parameter off, so the procedure's default applies,
                // rather than being stored.
                if (attendance.ExcuseTypeId > 0)
                {
                    _db.AddInParameter(cmd, "@excuse_type_id", DbType.Int32, attendance.ExcuseTypeId);
                }

                _db.AddInParameter(cmd, "@excuse_comment", DbType.String, cNull.GetNull(attendance.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(attendance.last_modify_user_id));
                // @attendance_type is added only when AttendanceType is true. A false value is
                // never sent explicitly, so the procedure's default decides that case.
                if (attendance.AttendanceType)
                {
                    _db.AddInParameter(cmd, "@attendance_type", DbType.Boolean, cNull.GetNull(attendance.AttendanceType));
                }
                // @is_manager is hard-coded to true on this path, unlike AttendanceSaveMultiple,
                // where it is optional.
                _db.AddInParameter(cmd, "@is_manager", DbType.Boolean, true);

                _db.ExecuteNonQuery(cmd);
            }
        }
    }
}
