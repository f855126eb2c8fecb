/*
 * Maps content and calendar operations for one school onto SQL Server stored procedures, one
 * method per procedure, through the Enterprise Library Database held in _db. Each method asks _db
 * for a stored-procedure command, binds the school from SchoolId along with its own arguments, and
 * runs it. One delete takes the school as an argument instead. Results come back in one of three
 * shapes: an integer read from an output parameter after ExecuteNonQuery, a disconnected DataSet,
 * or a live IDataReader. No state is kept between calls beyond _db and SchoolId, so the methods
 * can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForCalendar,
        IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForEducation,
        IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,
        IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, 
        IDbDataProviderForAddress, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity,
        IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia,
        IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle,
        IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification,
        IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText,
        IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
        IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload,
        IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook,
        IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading,
        IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
		IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication,
        IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent,
        IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist,
        IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings,
        IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        #region Audio Category Methods
        // Saves an audio category and returns the id the procedure writes to @return_id. The
        // content id is pinned to 165 on the command. The photo count, the six size limits and the
        // preview URL are fixed values that nothing on IAudioCategory can change.
        public int AudioCategorySave(int loggedInUserId, int categoryId, IAudioCategory category)
        {
            // SqlClient passes stored-procedure parameters by name, so the order of the
            // AddInParameter calls does not matter to the procedure, only the names do.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 165);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                // The category's group_name becomes the procedure's short description. There is no
                // long-description text here, only the LongDescriptionInd flag on the next line.
                _db.AddInParameter(cmd, "@short_description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@long_description_ind", DbType.Int32, category.LongDescriptionInd);
                _db.AddInParameter(cmd, "@feed_ind", DbType.Int32, category.FeedInd);
                _db.AddInParameter(cmd, "@max_photo", DbType.Int32, 0);
                _db.AddInParameter(cmd, "@standard_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@standard_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@photo_title_ind", DbType.Int32, category.TitleInd);
                _db.AddInParameter(cmd, "@photo_caption_ind", DbType.Int32, category.CaptionInd);
                _db.AddInParameter(cmd, "@photo_description_ind", DbType.Int32, category.DescriptionInd);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // IsPublic is bound as a 16-bit integer, while PublicGroupInd above goes as a
                // Boolean. Both are taken from the category without any conversion in this method.
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // Size 4 is the byte width of an Int32 output value.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // If the procedure leaves @return_id unset, GetParameterValue yields DBNull and
                // Convert.ToInt32 throws InvalidCastException instead of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes an audio category by id for the current school, recording loggedInUserId as the
        // modifier. Whatever rows the delete procedure selects come back as an open reader.
        public IDataReader AudioCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_album_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 165);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // ExecuteReader returns a reader still tied to an open connection, and disposing
                // the command at the end of the using block does not close it. The caller owns the
                // reader and must dispose it, which also releases the connection. The same holds
                // for every method here that returns IDataReader.
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Poll Category Methods
        // Lists poll categories visible to loggedInUserId, optionally filtered by name and paged.
        // Example: search "" with rowsPerPage 20 and pageNumber null sends only @rows_per_page.
        // That leaves @cat_name and @page_number to the procedure's defaults.
        public IDataReader PollCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pm_get_poll"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Optional values are added only when present, and an omitted parameter falls back
                // to the default declared in the procedure. SQL Server raises an error if that
                // parameter has no default. An empty search string is treated the same as null.
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }

                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                // The ContentEnum value is bound as Int32, so it reaches the procedure as the
                // enum's underlying integer.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, cEnum.ContentEnum.Poll);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Poll Methods
        // Returns the polls of one group as a DataSet with one DataTable per result set. Only
        // @include_questions is chosen by the caller. The other switches are fixed: no single poll
        // id, @viewer 1, @onlyShowPublic 0 and no @include_groups value.
        public DataSet PollList(int loggedInUserId,int groupId,int includeQuestions)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.vPoll"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@poll_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@viewer", DbType.Int32, 1); 
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Int32, 0); 
                _db.AddInParameter(cmd, "@include_groups", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@include_questions", DbType.Int32, includeQuestions);
                // ExecuteDataSet reads every row before returning, so nothing stays open after
                // this call, unlike the reader-returning methods.
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Records one answer to a poll on behalf of loggedInUserId. The return value is the pollId
        // passed in, not anything read back from the database, so it carries no information beyond
        // the argument. Failures surface only as exceptions from ExecuteNonQuery.
        public int PollResponseSave(int loggedInUserId, int pollId, int answerNumber)
        {
            // No @school_id is sent, so the poll is identified by pollId alone.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_poll_response_save"))
            {
                _db.AddInParameter(cmd, "@poll_id", DbType.Int32, pollId);
                _db.AddInParameter(cmd, "@answer_number", DbType.Int32, answerNumber);
                _db.AddInParameter(cmd, "@response_number", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                return pollId;
            }
        }
        #endregion

        #region Trivia Methods
        // Follows the same search and paging rules as PollCategoryList, with ContentEnum.Trivia as
        // the content id. Example: rowsPerPage 10 and pageNumber 3 send both values, while a null
        // or empty search leaves out @cat_name.
        public IDataReader TriviaCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pm_get_trivia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }

                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, cEnum.ContentEnum.Trivia);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one trivia category by groupId for the current school; the returned reader belongs
        // to the caller.
        public IDataReader TriviaCategoryView(int groupId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Saves a trivia category and returns the id the procedure writes to @return_id. Unlike
        // AudioCategorySave, every value comes from a separate argument rather than a category
        // object.
        public int TriviaCategorySave(int? groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax,
                                     bool publicGroupInd, int lastModifyUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@description", DbType.String, description);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, usedIn);
                _db.AddInParameter(cmd, "@photoInd", DbType.Boolean, photoInd);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, previewUrl);
                _db.AddInParameter(cmd, "@answer_max", DbType.Int32, answerMax);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, publicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes a trivia category and returns nothing. The SchoolId parameter shadows the
        // class's SchoolId property, so @school_id below takes the caller's value, not the
        // provider's own school.
        public void TriviaCategoryDelete(int SchoolId, int groupId, int lastModifyUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_group_delete_p3"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.String, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Loads the trivia items of one group into a DataSet, along with any other result sets
        // vTrivia returns.
        public DataSet TriviaItemsViewPC(int schoolId, int groupId,int loggedInUserId)
        {
            using (DbCommand cmd=this._db.GetStoredProcCommand("dbo.vTrivia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Saves a trivia question and returns the id from @return_id. Group membership and answers
        // arrive as XML strings built by the caller and are passed through unchanged. The publish
        // and expire dates may be null.
        public int TriviaItemSave(int id, string select_groups_xml, string question, string answers_xml, int? last_modify_user_id, 
            DateTime? date_publish, DateTime? date_expire)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, select_groups_xml);
                _db.AddInParameter(cmd, "@question", DbType.String, question);
                _db.AddInParameter(cmd, "@answers_xml", DbType.String, answers_xml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(cmd, "@date_publish", DbType.DateTime, date_publish);
                _db.AddInParameter(cmd, "@date_expire", DbType.DateTime, date_expire);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Saves one photo for a trivia item and returns the row id from the @id output. sort_order
        // is bound under the name @sortorder and large_file_name under @large_filename, so these
        // names must match the procedure's parameters exactly.
        public int TriviaItemPhotoSave(int pk, int photo_id, int image_context_id, string orientation, int sort_order,
            string large_file_name, string caption, int? large_width, int? large_height)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_photo_save"))
            {
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                _db.AddInParameter(cmd, "@photo_id", DbType.Int32, photo_id);
                _db.AddInParameter(cmd, "@image_context_id", DbType.Int32, image_context_id);
                _db.AddInParameter(cmd, "@orientation", DbType.String, orientation);
                _db.AddInParameter(cmd, "@sortorder", DbType.Int32, sort_order);
                _db.AddInParameter(cmd, "@large_filename", DbType.String, large_file_name);
                _db.AddInParameter(cmd, "@caption", DbType.String, caption);
                _db.AddInParameter(cmd, "@large_width", DbType.Int32, large_width);
                _db.AddInParameter(cmd, "@large_height", DbType.Int32, large_height);
                // The output here is named @id rather than @return_id, and the read below must use
                // the same name.
                _db.AddOutParameter(cmd, "@id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@id"));
            }
        }

        // Removes trivia photos by large file name alone; no school, item or photo id is sent with
        // it.
        public void TriviaItemPhotoDelete(string large_file_name)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_photo_delete"))
            {
                _db.AddInParameter(cmd, "@large_filename", DbType.String, large_file_name);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Deletes a trivia item in a group for the current school. need_approval and option are
        // passed through for the procedure to act on, with loggedInUserId sent as @edit_user_id.
        public void TriviaItemDelete(int id, int group_id, int loggedInUserId,bool need_approval, int option)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_trivia_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, group_id);
                _db.AddInParameter(cmd, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                // need_approval is a bool bound as Int32, so it arrives as 1 for true and 0 for
                // false.
                _db.AddInParameter(cmd, "@need_approval", DbType.Int32, need_approval);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Public Business Index Methods
        // Reads the business index entries of a group, sending the two optional arguments only
        // when they carry a value. Example: bySubCategory null and loggedInUserId 0 send just
        // @school_id and @group_id. bySubCategory false and loggedInUserId 42 add @by_subcategory
        // false and @user_id 42.
        public IDataReader BusinessIndexItemsViewPC(int groupId, bool? bySubCategory, int? loggedInUserId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.vBusinessIndex"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                if (bySubCategory != null)
                {
                    _db.AddInParameter(cmd, "@by_subcategory", DbType.Boolean, bySubCategory.Value);
                }

                // A user id of zero or less is dropped just like null, so the procedure sees its
                // default rather than a non-positive id.
                if (loggedInUserId != null && loggedInUserId > 0)
                {
                    _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Follows the same optional search and paging rules as the poll and trivia lists, but
        // sends no content id.
        public IDataReader BusinessIndexCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pm_get_business_indexes"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }

                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Calendar Methods
        // Lists the calendar presets available to userId for the current school, with
        // @preset_type_id fixed at 1.
        public IDataReader CalendarViewsGet(int userId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.app_calendar_preset_menu"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(cmd);
            }
        }
        // Reads one preset's settings, using the same fixed preset type as CalendarViewsGet.
        public IDataReader CalendarPresetsGet(int loggedInUserId, int presetId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.app_calendar_preset_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(cmd, "@preset_type_id", DbType.Int32, 1);
                return _db.ExecuteReader(cmd);
            }
        }
        // Reads the filters of a preset as seen by loggedInUserId, who is sent as @viewing_user_id
        // rather than @user_id.
        public IDataReader CalendarFilterGet(int loggedInUserId, int presetId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.app_calendar_preset_filter_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(cmd, "@viewing_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Reads calendar events for a preset between sDate and eDate, passing customFilter through
        // as given. The two flags state whether athletic schedule and practice entries are
        // requested. Both dates go through cNull.GetNull before binding, as the optional values in
        // EventManageGet do.
        public IDataReader EventsGet(int pUserId, int presetId, DateTime sDate, DateTime eDate, string customFilter, bool showAthleticSchedule, bool showAthleticPractice)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.vCalendar"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, pUserId);
                _db.AddInParameter(cmd, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(cmd, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@eDate", DbType.DateTime, cNull.GetNull(eDate));
                _db.AddInParameter(cmd, "@custom_filter", DbType.String, customFilter);
                _db.AddInParameter(cmd, "@show_athletic_schedule", DbType.Boolean, showAthleticSchedule);
                _db.AddInParameter(cmd, "@show_athletic_practice", DbType.Boolean, showAthleticPractice);
                return _db.ExecuteReader(cmd);
            }
        }

        // Runs the same procedure with the same three parameters as CalendarFilterGet. Only the
        // argument names and order differ, so both return the same rows for the same user and
        // preset.
        public IDataReader EventCategoryGet(int userId, int presetId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.app_calendar_preset_filter_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@viewing_user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@preset_id", DbType.Int32, presetId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Searches events for userId at accessLevel within a group and context. The group, both
        // dates and the four text filters go through cNull.GetNull, while contextLabelId and
        // contextValue are bound exactly as given. The dates are bound as DbType.Date, not
        // DateTime as in EventsGet.
        public IDataReader EventManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue,
            DateTime? fromDate, DateTime? toDate, string title, string desc, string location, string searchAll)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_events_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, cNull.GetNull(groupId));
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(cmd, "@fromdate", DbType.Date, cNull.GetNull(fromDate));
                _db.AddInParameter(cmd, "@todate", DbType.Date, cNull.GetNull(toDate));
                _db.AddInParameter(cmd, "@title", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(cmd, "@desc", DbType.String, cNull.GetNull(desc));
                _db.AddInParameter(cmd, "@location", DbType.String, cNull.GetNull(location));
                _db.AddInParameter(cmd, "@all", DbType.String, cNull.GetNull(searchAll));
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Events Category Methods
        // Lists event categories with the same optional search and paging as the other list
        // methods, plus optional iCal-only, sort column and sort direction. Example: icalOnly true
        // and sortAsc false add @ical_only 1 and @sort_asc 0. A null or empty sortBy leaves out
        // @sort_by.
        public IDataReader EventCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber, bool? icalOnly, string sortBy, bool? sortAsc)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pm_get_events"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }

                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }

                // Both bool flags here are bound as Int32, so true and false arrive as 1 and 0.
                if (icalOnly.HasValue)
                {
                    _db.AddInParameter(cmd, "@ical_only", DbType.Int32, icalOnly.Value);
                }

                if (!String.IsNullOrEmpty(sortBy))
                {
                    _db.AddInParameter(cmd, "@sort_by", DbType.String, sortBy);
                }

                if (sortAsc.HasValue)
                {
                    _db.AddInParameter(cmd, "@sort_asc", DbType.Int32, sortAsc.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one event category by Id for the current school, with @content_id pinned to 5.
        public IDataReader EventCategoryDetail(int loggedInUserId, int Id, int contentId)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.cm_events_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, Id);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 5);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
    }
}
