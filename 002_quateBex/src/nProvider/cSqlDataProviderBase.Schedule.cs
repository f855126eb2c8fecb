/*
 * Wraps a set of database stored procedures as methods for student medical contact cards,
 * admissions prospect checklists, and class schedules. Each method follows the same path: get a
 * stored-procedure command from the shared _db object, add parameters, run it, and return a
 * reader, a DataSet, an id or nothing. Every call sends the provider's SchoolId, so all reads and
 * writes are scoped to that one school. Methods returning an IDataReader leave it open for the
 * caller, who must read and close it. Methods returning a DataSet have already buffered every
 * result set in memory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;


using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nMedical;

using System.Messaging;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory, IDbDataProviderForAdmProfileSettings, IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmChecklist, IDbDataProviderForEnrollment, IDbDataProviderForEnrollmentContract, IDbDataProviderForIntermediateLM,
        IDbDataProviderForLti, IDbDataProviderForConnectRE, IDbDataProviderForMedical, IDbDataProviderForProspectChecklist,
        IDbDataProviderForSchedule, IDbDataProviderForSchoolForm, IDbDataProviderForPaymentServices, IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb, IDbDataProviderForVenue, IDbDataProviderForFinancials

    {
        #region medical

        /// <summary>
        /// Fills contactCard's Title and Duration from output parameters and returns the card rows
        /// as a reader over an in-memory copy.
        /// </summary>
        public IDataReader StudentMedicalContactCardGet(int loggedInUserId, int sectionId, IStudentMedicalContactCard contactCard)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.medical_contact_card"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@title", DbType.String, 151);
                _db.AddOutParameter(cmd, "@duration", DbType.String, 77);
                // SQL Server only sets output parameters once all result sets have been read.
                // ExecuteDataSet reads everything first, so @title and @duration are ready on the
                // next lines; reading them from a live reader would find them unset.
                DataSet ds = _db.ExecuteDataSet(cmd);
                
                // contactCard is changed in place as a side effect, so the caller's object carries
                // the title and duration after the call returns.
                contactCard.Title = _db.GetParameterValueOrDefault<string>(cmd, "@title");
                contactCard.Duration = _db.GetParameterValueOrDefault<string>(cmd, "@duration");
                
                // The DataSet's tables are served through a DataTableReader, so the caller gets
                // the same IDataReader shape as the other methods, but no connection stays open
                // behind it.
                return ds.CreateDataReader();
            }
        }

        public IDataReader StudentMedicalContactCardParentGet(int loggedInUserId, int studentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.medical_contact_card_parent"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);

                // The reader keeps the connection open until the caller closes it.
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region prospect checklist

        /// <summary>
        /// this gets the student detail and the checklist - generic SP that can be passed to the StudentDetailLoad function
        /// </summary>
        /// <param name="prospectInstanceId"></param>
        /// <param name="publishInd"></param>
        /// <returns></returns>
        public DataSet ProspectChecklistGet(int prospectInstanceId, bool publishInd)
        {
            // ProspectChecklistItemGet and ProspectChecklistRecommendItemGet call this same
            // procedure with different parameters. Parameters that are not added take whatever
            // defaults the procedure declares, so which ones are supplied decides the lookup.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_detail_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                // publishInd is passed straight through as a boolean; this method is the only one
                // of the three lookups that sends it.
                _db.AddInParameter(cmd, "@publish_ind", DbType.Boolean, publishInd);

                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// this gets a specific item - generic SP that can be passed to the StudentDetailLoad function
        /// </summary>
        /// <param name="prospectInstanceId"></param>
        /// <param name="checklistItemId"></param>
        /// <returns></returns>
        public DataSet ProspectChecklistItemGet(int prospectInstanceId, int checklistItemId)
        {
            // Shares its procedure with ProspectChecklistGet but adds @checklist_item_id and
            // leaves out @publish_ind.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_detail_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklistItemId);
                
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Saves one checklist item's dates and comment and returns the item id. The caller must
        /// set ChecklistItemId, because the id returned is the one passed in, not one produced by
        /// the procedure.
        /// </summary>
        public int ProspectChecklistItemUpdate(IProspectChecklistItem checklist)
        {
            int newChecklistItemId;

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_item_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, null); //not used
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, checklist.ProspectInstanceId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, checklist.ChecklistItemId);
                // All four dates and the comment are sent on every call, so the caller must hold
                // the item's full current state, not only the changed fields.
                _db.AddInParameter(cmd, "@date_completed", DbType.DateTime, cNull.GetNull(checklist.DateCompleted));
                _db.AddInParameter(cmd, "@date_waived", DbType.DateTime, cNull.GetNull(checklist.DateWaived));
                _db.AddInParameter(cmd, "@date_due", DbType.DateTime, cNull.GetNull(checklist.DateDue));
                _db.AddInParameter(cmd, "@date_requested", DbType.DateTime, cNull.GetNull(checklist.DateRequested));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(checklist.Comment));
                _db.AddInParameter(cmd, "@dates_only", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@checklist_step_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, checklist.last_modify_user_id);
                // FieldsToNull is turned into one string through cNull.ConvertToCommaSepString, so
                // the procedure receives every listed field name in a single parameter.
                _db.AddInParameter(cmd, "@fields_to_null", DbType.String, cNull.GetNull(cNull.ConvertToCommaSepString(checklist.FieldsToNull)));
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, (int)nConstants.AdmissionOnBoard.IncludeAll);
                _db.ExecuteNonQuery(cmd);

                // Reading .Value happens after ExecuteNonQuery, so the update has already been
                // sent when the id is read back.
                newChecklistItemId = checklist.ChecklistItemId.Value;
            }
            return newChecklistItemId;
        }

        /// <summary>
        /// Moves a prospect instance onto the checklist given by checklistId. officerId is optional
        /// and may be left null.
        /// </summary>
        public void ProspectChecklistChange(int prospectInstanceId, int checklistId, int modifyUserId, int? officerId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_change"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@new_checklist_id", DbType.Int32, checklistId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modifyUserId);
                _db.AddInParameter(cmd, "@adm_officer_id", DbType.Int32, cNull.GetNull(officerId));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// this gets a list of prospects who can have an uploaded file for this item type
        /// </summary>
        /// <param name="prospectInstanceId"></param>
        /// <param name="dataCollectionTypeId">this is the item type from the si_adm_checklist_item table.  they can have a pk and a data collection type 
        ///                                 when these are not null, only the prospects with that data collection of that type will be returned</param>
        /// <param name="dataCollectionPk">see above</param>
        /// <returns>it returns a datareader - with all enrolled items including a prosp==prospectInstanceId column</returns>
        public IDataReader ProspectDataCollectionPkItems(int prospectInstanceId, int dataCollectionTypeId, int? dataCollectionPk)
        {
            // Runs a lookup and leaves its result open as a reader. The caller must close it to
            // free the connection.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_data_collection_checklist_items"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                _db.AddInParameter(cmd, "@data_collection_type_id", DbType.Int32, dataCollectionTypeId);
                _db.AddInParameter(cmd, "@data_collection_pk", DbType.Int32, cNull.GetNull(dataCollectionPk));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves an upload record and returns the procedure's result rows as an open reader.
        /// UploadId and RecommendationId are optional; ProspectInstanceId, ChecklistItemId and the
        /// attachment are always sent.
        /// </summary>
        public IDataReader ProspectUploadSave(IProspectChecklistUpload upload)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@si_adm_prospect_checklist_upload_id", DbType.Int32, cNull.GetNull(upload.UploadId));
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, upload.ProspectInstanceId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, upload.ChecklistItemId);
                _db.AddInParameter(cmd, "@checklist_recommend_id", DbType.Int32, cNull.GetNull(upload.RecommendationId));
                // upload.AttachmentFile must not be null, or reading its Attachment throws
                // NullReferenceException before any database call is made.
                _db.AddInParameter(cmd, "@attachment", DbType.String, upload.AttachmentFile.Attachment);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, upload.last_modify_user_id);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// gets the reminder list for a target date
        /// </summary>
        /// <param name="targetDate"></param>
        /// <returns></returns>
        public IDataReader ProspectChecklistReminderGet(DateTime targetDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_prospect_checklist_reminder_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // DbType.Date sends only the date part, so a targetDate carrying a time of day
                // matches the same reminders as midnight of that day.
                _db.AddInParameter(cmd, "@target_date", DbType.Date, targetDate);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Dismisses one reminder. The reminder is identified by the combination of prospect
        /// instance, checklist, checklist item and admissions officer, so all four must be set on
        /// the object passed in.
        /// </summary>
        public void ProspectChecklistReminderDismiss(IProspectChecklistReminder reminder)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.adm_prospect_checklist_reminder_dismiss"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, reminder.ProspectInstanceId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, reminder.ChecklistId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, reminder.ChecklistItemId);
                _db.AddInParameter(cmd, "@admissions_officer_id", DbType.Int32, reminder.AdmOfficerId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, reminder.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Looks up a checklist entry by recommendation id alone, using the same detail procedure
        /// as ProspectChecklistGet.
        /// </summary>
        public DataSet ProspectChecklistRecommendItemGet(int recommendId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_detail_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@checklist_recommend_id", DbType.Int32, recommendId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Creates a teacher recommendation request, or resends one, and returns the id from the
        /// first column of the first row the procedure yields.
        /// </summary>
        public int ProspectChecklistRecommendSave(IProspectChecklistRecommendation recommendation)
        {
            int recommendationId;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_recommendation_request"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, recommendation.ProspectInstanceId);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, recommendation.CheckListId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, recommendation.ChecklistItemId);
                _db.AddInParameter(cmd, "@teacher_name", DbType.String, recommendation.TeacherName);
                _db.AddInParameter(cmd, "@teacher_email", DbType.String, recommendation.TeacherEmail);
                _db.AddInParameter(cmd, "@request_comments", DbType.String, recommendation.RequestComments);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, recommendation.last_modify_user_id);
                // The cast to object is needed because bool and DBNull share no common type for
                // the conditional. Resend null sends a database null; true or false is sent as
                // that boolean.
                _db.AddInParameter(cmd, "@resend_ind", DbType.Boolean, recommendation.Resend.HasValue ? (object)recommendation.Resend.Value : System.DBNull.Value);
                // Convert.ToInt32 gives 0 when ExecuteScalar returns null, meaning no rows. It
                // throws InvalidCastException when the first cell is DBNull.
                recommendationId = Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
            return recommendationId;
        }

        /// <summary>
        /// Passes the accept and decline links for an existing request. RecommendationId must
        /// already identify a saved request, such as the id returned by
        /// ProspectChecklistRecommendSave.
        /// </summary>
        public void ProspectChecklistRecommendSend(IProspectChecklistRecommendation recommendation)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_recommend_send"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@checklist_recommend_id", DbType.Int32, recommendation.RecommendationId);
                _db.AddInParameter(cmd, "@accept_url", DbType.String, recommendation.AcceptUrl);
                _db.AddInParameter(cmd, "@decline_url", DbType.String, recommendation.DeclineUrl);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, recommendation.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Records a teacher's answer to a request. Decline and RecommendationDisallowed are both
        /// sent as Int32 flags together with the request, prospect and item ids.
        /// </summary>
        public void ProspectChecklistRecommendResponse(IProspectChecklistRecommendation recommendation)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_recommendation_response"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@checklist_recommend_id", DbType.Int32, recommendation.RecommendationId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, recommendation.ProspectInstanceId);
                _db.AddInParameter(cmd, "@checklist_item_id", DbType.Int32, recommendation.ChecklistItemId);
                _db.AddInParameter(cmd, "@decline_ind", DbType.Int32, recommendation.Decline);
                _db.AddInParameter(cmd, "@recommend_disallowed_ind", DbType.Int32, recommendation.RecommendationDisallowed);

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Schedule

        /// <summary>
        /// ShowId goes to the procedure as given, while the viewer id passes through cNull.GetNull
        /// like the other optional values in this region.
        /// </summary>
        public IDataReader ScheduleViewerType(int loggedInUserId, int ShowId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vSchedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@show_id", DbType.Int32, ShowId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ScheduleFacultyList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_faculty"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                // DbType.Date drops any time of day from sDate and eDate, so the range covers
                // whole days.
                _db.AddInParameter(cmd, "@sdate", DbType.Date, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@edate", DbType.Date, cNull.GetNull(eDate));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Mirrors ScheduleFacultyList parameter for parameter, with a different procedure behind
        /// it.
        /// </summary>
        public IDataReader ScheduleStudentList(int viewId, int loggedInUserId, DateTime sDate, DateTime eDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@sdate", DbType.Date, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@edate", DbType.Date, cNull.GetNull(eDate));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Returns the day announcement for a faculty user on mydayDate as seen by the logged-in
        /// viewer. mydayDate is nullable and may be left out.
        /// </summary>
        public IDataReader ScheduleCurrentDayAnnouncment(int userId, DateTime? mydayDate, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday_announcement"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// A counterpart of ScheduleCurrentDayAnnouncment for parent and student views. It calls a
        /// day-label procedure that also takes the viewer's persona, and it takes the viewer id as
        /// nullable instead of using the logged-in user.
        /// </summary>
        public IDataReader ScheduleCurrentDayAnnouncmentParentStudent(int userId, DateTime? mydayDate, int? viewerId, int? viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_day_label_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@schedule_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(viewerId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Same inputs as ScheduleCurrentDayAnnouncment plus the viewer's persona, sent to the
        /// myday calendar procedure.
        /// </summary>
        public IDataReader ScheduleMyDayCalendar(int userId, DateTime? mydayDate, int loggedInUserId, int? viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@myday_date", DbType.Date, cNull.GetNull(mydayDate));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));

                return _db.ExecuteReader(cmd);
            }
        }

        //this called myday_student sp
        public IDataReader ScheduleMyDayCalendarStudent(int userId, int loggedInUserId, DateTime? scheduleDate, int personaId)
        {
            // Unlike ScheduleMyDayCalendar, personaId here is a plain int and goes to @persona_id,
            // not @viewer_persona_id.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_myday_student"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(cmd, "@schedule_date", DbType.Date, cNull.GetNull(scheduleDate));
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, cNull.GetNull(personaId));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Returns a user's schedule between startDate and endDate. The persona of the schedule's
        /// owner and the viewer's persona are sent separately.
        /// </summary>
        public IDataReader UserScheduleGet(int loggedInUserId, int viewId, DateTime startDate, DateTime endDate, int personaId, int viewerPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_user"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@view_id", DbType.Int32, cNull.GetNull(viewId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                // These are DbType.DateTime, not Date as in the faculty and student lists, so any
                // time of day in startDate and endDate is sent along.
                _db.AddInParameter(cmd, "@sdate", DbType.DateTime, cNull.GetNull(startDate));
                _db.AddInParameter(cmd, "@edate", DbType.DateTime, cNull.GetNull(endDate));
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, cNull.GetNull(personaId));
                _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, cNull.GetNull(viewerPersonaId));

                return _db.ExecuteReader(cmd);
            }

        }

        /// <summary>
        /// startNum and numRows pick a window of rows to return. For example, startNum 21 with
        /// numRows 20 asks for the rows from the 21st onward, 20 at most.
        /// </summary>
        public IDataReader ScheduleSectionInfo(int offeringType, int levelNum, int durationId, int? departmentId, int startNum, int numRows, int showType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_section_info_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                // departmentId is a nullable int and is added as given, without going through
                // cNull.GetNull.
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, departmentId);
                _db.AddInParameter(cmd, "@start_num", DbType.Int32, startNum);
                _db.AddInParameter(cmd, "@num_rows_to_return", DbType.Int32, numRows);
                _db.AddInParameter(cmd, "@show_type", DbType.Int32, showType);

                return _db.ExecuteReader(cmd);
            }

        }

        /// <summary>
        /// Lists the schedule sets for one school year label, offering type and level.
        /// </summary>
        public IDataReader ScheduleSetList(string schoolYearLabel, int offeringType, int levelNum)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_sets_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);

                return _db.ExecuteReader(cmd);
            }

        }

        /// <summary>
        /// delete a schedule set.  this does a soft delete
        /// </summary>
        public void ScheduleSetDelete(int loggedInUser, IScheduleSet set)
        {
            // Only ScheduleSetId is read from set. The logged-in user is recorded as the last
            // modifier.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@schedule_set", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// update a schedule set
        /// </summary>
        public int ScheduleSetSave(int loggedInUser, IScheduleSet set)
        {
            // Saves a schedule set and its access, meeting time and rotation lists in a single
            // call. ScheduleSetId is sent in and read back, and the result is written onto set and
            // also returned.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_save_full"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // The in-out parameter lets the procedure hand back the id it saved under, so a
                // new set comes back with its assigned id.
                _db.AddInOutParameter(cmd, "@schedule_set_id", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, set.LevelNum);
                _db.AddInParameter(cmd, "@schedule_set_description", DbType.String, set.ScheduleSetDescription);
                // ToShortDateString drops the time of day, so only the date of Effdate and Enddate
                // reaches the procedure.
                _db.AddInParameter(cmd, "@effdate", DbType.DateTime, set.Effdate.ToShortDateString());
                _db.AddInParameter(cmd, "@enddate", DbType.DateTime, set.Enddate.ToShortDateString());
                _db.AddInParameter(cmd, "@start_day", DbType.Int32, set.StartDay);
                _db.AddInParameter(cmd, "@start_week", DbType.Int32, set.StartWeek);
                _db.AddInParameter(cmd, "@max_day", DbType.Int32, set.MaxDay);
                _db.AddInParameter(cmd, "@max_week", DbType.Int32, set.MaxWeek);
                // One flag per weekday marks the days the set applies to.
                _db.AddInParameter(cmd, "@sun", DbType.Boolean, set.Sun);
                _db.AddInParameter(cmd, "@mon", DbType.Boolean, set.Mon);
                _db.AddInParameter(cmd, "@tue", DbType.Boolean, set.Tue);
                _db.AddInParameter(cmd, "@wed", DbType.Boolean, set.Wed);
                _db.AddInParameter(cmd, "@thu", DbType.Boolean, set.Thu);
                _db.AddInParameter(cmd, "@fri", DbType.Boolean, set.Fri);
                _db.AddInParameter(cmd, "@sat", DbType.Boolean, set.Sat);
                // The three lists go as XML text in one parameter each, so the whole list is
                // replaced in the same call as the set itself.
                _db.AddInParameter(cmd, "@access_list", DbType.Xml, cNull.GetNull(set.AccessListXml));
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, set.OfferingType);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, set.SchoolYearLabel);
                _db.AddInParameter(cmd, "@meeting_time_id", DbType.Int32, set.MeetingTimeId);
                _db.AddInParameter(cmd, "@meeting_time_list", DbType.Xml, cNull.GetNull(set.MeetingTimeListXml));
                _db.AddInParameter(cmd, "@defined_rotation_pattern", DbType.Boolean, set.DefinedRotationPattern);
                _db.AddInParameter(cmd, "@block_group_id", DbType.Int32, set.BlockGroupId);
                _db.AddInParameter(cmd, "@rotation_list", DbType.Xml, cNull.GetNull(set.RotationListXml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                _db.ExecuteNonQuery(cmd);

                // Must run after ExecuteNonQuery, because the output value is only set once the
                // procedure has finished.
                set.ScheduleSetId = _db.GetParameterValueOrDefault<int>(cmd, "@schedule_set_id");

                return set.ScheduleSetId;
            }
        }

        public DataSet ScheduleSetDetail(int scheduleSetId)
        {
            // Returns every result set of the full detail procedure buffered in one DataSet, so no
            // connection stays open afterwards.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_get_full"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@schedule_set_id", DbType.Int32, scheduleSetId);
                
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Saves access for one role on one set, with its publish date. Several roles take one call
        /// each.
        /// </summary>
        public void ScheduleSetSaveAccess(IScheduleSetAccess set)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_access_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@schedule_set_id", DbType.Int32, set.ScheduleSetId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, set.RoleId);
                _db.AddInParameter(cmd, "@publish_date", DbType.DateTime, set.PublishDate);

                _db.ExecuteNonQuery(cmd);
            }
        }

        public IDataReader ScheduleSetAccessList(int scheduleSetId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_access_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // This procedure takes the id as @schedule_set, the same name ScheduleSetDelete
                // uses, rather than @schedule_set_id; the names must match the procedure.
                _db.AddInParameter(cmd, "@schedule_set", DbType.Int32, scheduleSetId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// scheduleSetList must be XML text naming the sets to copy into the school year
        /// schoolYearLabel. masterUserId is recorded as the last modifier.
        /// </summary>
        public void ScheduleSetCopy(string schoolYearLabel, string scheduleSetList, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_set_copy_bulk"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@schedule_set_list", DbType.Xml, scheduleSetList);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(cmd);
            }

        }

        /// <summary>
        /// Sends the school, school year label and level to the snapshot prep procedure and returns
        /// its rows as an open reader.
        /// </summary>
        public IDataReader ScheduleSnapshotPrep(int loggedInUserId, string schoolYearLabel, int schoolLevelId, IScheduleSnapshot item)
        {
           using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@school_level_id", DbType.Int32, schoolLevelId);

                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

    }
}
