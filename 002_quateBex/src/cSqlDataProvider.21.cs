/*
 * Runs stored procedures on the _db database object for school messaging links, opt-outs, resends,
 * bounces, service logs, style templates and assignments. Each method builds a stored-procedure
 * command, binds its parameters, runs it, and returns nothing, an open IDataReader, a fully read
 * DataSet, or an integer taken from an output parameter. Most calls are scoped to the provider's
 * SchoolId. A few take the school from the caller or send none at all. The methods share no state
 * besides _db and SchoolId, and need no call order among themselves. Optional inputs are left off
 * the command, so the procedure's own parameter default applies.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;
using quateBex.nProvider;
using quateBex.nDalInterfaces;

namespace quateBex {
	public partial class cSqlDataProvider : cSqlDataProviderBase, IDbDataProvider, 
		IDbDataProviderForAthletics, IDbDataProviderForAuthorization, 
		IDbDataProviderForCalendar, IDbDataProviderForAddress, 
		IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, 
		IDbDataProviderForMedia, IDbDataProviderForOccupation, 
		IDbDataProviderForPhone, IDbDataProviderForRelationship, 
		IDbDataProviderForRole, IDbDataProviderForSchoolInfo, 
		IDbDataProviderForSecurity, IDbDataProviderForUser,
		IDbDataProviderForVendor, IDbDataProviderForCM,
		IDbDataProviderForCMPhoto, IDbDataProviderForAudio,
		IDbDataProviderForVideo, IDbDataProviderForPoll,
		IDbDataProviderForTrivia, IDbDataProviderForListManager,
        IDbDataProviderForPushpage, IDbDataProviderForStyle,
        IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification,
        IDbDataProviderForSearch,
		IDbDataProviderForAssignment, IDbDataProviderForPortal,
		IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
		IDbDataProviderForMessage, IDbDataProviderForText, 
		IDbDataProviderForNews, IDbDataProviderForEvents,
		IDbDataProviderForMobile, IDbDataProviderForSchedule,
		IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce,
		IDbDataProviderForDirectory, IDbDataProviderForAttendance, 
		IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate,
		IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook,
		IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType,
		IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus,
		IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment,
		IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget,
		IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
		IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, 
		IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType,
		IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool,
		IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
		IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessment,
		IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
		IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, 
		IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter,
		IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
		IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist,
		IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi,
		IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials,
		IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct,
		IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
	{
        // Records one link for a send: the send id as a Guid, the link's domain, path and SSL
        // flag, and a label and query string. Nothing is returned, so a caller learns of failure
        // only through an exception from ExecuteNonQuery.
        public void PushpageLinkLogSet(Guid SendID, string Domain, string Path, bool Ssl, string Label, string QueryString)
        {
            // The using block disposes the command after the procedure has run. The Enterprise
            // Library Database object opens and closes the connection itself for ExecuteNonQuery.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_link_log_save"))
            {
                // SchoolId comes from the provider, not from the caller, so every link row is tied
                // to the provider's current school.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@send_id", DbType.Guid, SendID);
                _db.AddInParameter(dbCommand, "@domain_name", DbType.String, Domain);
                _db.AddInParameter(dbCommand, "@path_name", DbType.String, Path);
                _db.AddInParameter(dbCommand, "@ssl_ind", DbType.Boolean, Ssl);
                // Only the label and query string go through cNull.CheckNull. Domain and path are
                // bound exactly as given.
                _db.AddInParameter(dbCommand, "@label_desc", DbType.String, cNull.CheckNull(Label));
                _db.AddInParameter(dbCommand, "@query_desc", DbType.String, cNull.CheckNull(QueryString));
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Returns an open reader over the school's opt-out settings. Disposing the command at the
        // end of the using block does not close the reader, so the caller owns it and must close
        // or dispose it to release the connection.
        public IDataReader OptOutSettingsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_opt_out_settings_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // All three setting fields from the IOptOutSetting object are always bound, along with the
        // modifying user. None of them is optional, so the caller supplies a value for each even
        // when it changes only one.
        public void OptOutSettingsUpdate(int loggedInUserId, nBusObjInterfaces.nPushpage.IOptOutSetting optOutSettings)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_opt_out_settings_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@pu_show_unsubscribe_all", DbType.Boolean, optOutSettings.ShowUnsubscribeAll);
                _db.AddInParameter(dbCommand, "@pu_unsubscribe_all_text", DbType.String, optOutSettings.UnsubscribeAllText);
                _db.AddInParameter(dbCommand, "@pu_unsubscribe_selected", DbType.String, optOutSettings.UnsubscribeSelected);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.String, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Reads the distribution groups tied to a send. Here the send id arrives as text and is
        // bound as a string, unlike the Guid in PushpageLinkLogSet. The returned reader stays open
        // and must be closed by the caller.
        public IDataReader PushpageUserDistributionGroupsGet(string SendID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_user_distribution_group_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@send_id", DbType.String, SendID);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Sets one user's unsubscribe flag for a single distribution group within a send. Each
        // call covers one group, so opting out of several groups takes one call per group.
        public void PushpageUserOptOutSave(string SendID, int GroupID, bool PushpageUnsubscribe)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_user_dg_opt_out_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@send_id", DbType.String, SendID);
                // GroupID picks the one group whose flag changes. Both true and false are sent
                // explicitly, so the same call serves to unsubscribe and to resubscribe.
                _db.AddInParameter(dbCommand, "@dg_id", DbType.Int32, GroupID);
                _db.AddInParameter(dbCommand, "@pushpage_unsubscribe", DbType.Boolean, PushpageUnsubscribe);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Returns the candidate recipients for resending a job, narrowed by filter, a search text
        // and show. It shares the school and job id keys with the other two resend reads. The
        // reader stays open after the command is disposed and belongs to the caller.
        public IDataReader PushpageJobResendUsersGet(int jobID, int filter, string search, int show)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_resend_prepare_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@filter", DbType.Int32, filter);
                _db.AddInParameter(dbCommand, "@search", DbType.String, cNull.GetNull(search));
                // show is bound as a single byte, so its value has to fit 0 to 255 even though the
                // method accepts any int.
                _db.AddInParameter(dbCommand, "@show", DbType.Byte, show);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Takes the caller's final recipient selection as an XML string, bound with DbType.Xml.
        // Returns the resulting users for the job as an open reader that the caller must close.
        public IDataReader PushpageJobResendUpdatedUsersGet(int jobID, string userXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_resend_final_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@user_xml", DbType.Xml, userXML);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Takes only the school and job id, with no filter, search or selection. Returns the
        // counts as an open reader that the caller must close.
        public IDataReader PushpageJobResendCountsGet(int jobID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_resend_count_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@job_id", DbType.Int32, jobID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Update the status of the recipents based on their last sent email 
        /// </summary>
        /// <param name="recipientXml">Recipeint records in Xml format</param>
        /// <param name="emailType">Email type</param>

        public void UpdateRecipientStatus(string recipientXml, int emailType)
        {
            // Unlike most methods here, no school id is bound. The procedure receives only the
            // recipient XML, sent as a plain string, and the email type.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_recipient_status_update"))
            {
                _db.AddInParameter(dbCommand, "@recipient_xml", DbType.String, recipientXml);
                _db.AddInParameter(dbCommand, "@email_type", DbType.Int32, emailType);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // A null blackListStatusId leaves the parameter off the command, so the procedure's
        // default applies. For example, null sends no status, while 2 binds @blacklist_status_id =
        // 2. No school id is sent, so this code does not limit the list to the provider's school.
        public IDataReader GetBounceListByBlacklistStatus(int? blackListStatusId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_bounce_get_by_blacklist_status"))
            {
                if (blackListStatusId.HasValue)
                    _db.AddInParameter(dbCommand, "@blacklist_status_id", DbType.Int16, blackListStatusId.Value);
                    
                return _db.ExecuteReader(dbCommand);
            }
        }

        // The school id comes from the caller rather than from SchoolId. The bounce being updated
        // can therefore belong to whichever school the caller names, such as a school read from a
        // row of GetBounceListByBlacklistStatus.
        public void UpdateBounceBlackListStatus(int school_id, int bounceId, int blackListStatusId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pu_bounce_update_blacklist_status"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, school_id);
                _db.AddInParameter(dbCommand, "@bounce_id", DbType.Int32, bounceId);
                _db.AddInParameter(dbCommand, "@blacklist_status_id", DbType.Int32, blackListStatusId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #region P3WPF Specific Methods

        #region Values/Logging
        // Writes one log row and returns its new id from the @cs_log_id output parameter. The log
        // type enum is cast to its int value before binding. The request and response texts are
        // bound as given.
        public int InsertToJALREZOLog(int? school_id, cEnum.CSLogType cs_log_type_id, string api_request, string api_response)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cs_log_save"))
            {
                //optional/nullable parameters
                if (school_id.HasValue)
                    _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, school_id.Value);
                
                // The school parameter above is skipped when null, but the type, request and
                // response are always sent.
                _db.AddInParameter(dbCommand, "@cs_log_type_id", DbType.Int32, (int)cs_log_type_id);
                _db.AddInParameter(dbCommand, "@api_request", DbType.String, api_request);
                _db.AddInParameter(dbCommand, "@api_response", DbType.String, api_response);
                // The output parameter is declared with size 4, the byte width of an Int32. It
                // must be on the command before execution so that the procedure can fill it.
                _db.AddOutParameter(dbCommand, "@cs_log_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // The value is read only after ExecuteNonQuery has returned. If the procedure
                // leaves @cs_log_id unset, it comes back as DBNull, and Convert.ToInt32 throws
                // InvalidCastException instead of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@cs_log_id"));
            }
        } 
        #endregion

        #region Styling
        // Returns an open reader over the school's style templates. The caller must close it.
        public IDataReader StyleSheetsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.style_templates_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the stored data of one template by its id, scoped to the school. The result is an
        // open reader owned by the caller.
        public IDataReader StyleTemplateDataGet(int StyleID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.style_template_extract"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@style_id", DbType.Int32, StyleID);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Creates a template from a short description and seven XML fragments, each bound with
        // DbType.Xml to its own procedure parameter. Returns the new id from @return_id. Argument
        // order matters: all the inputs are strings, so swapping two binds a fragment to the wrong
        // parameter with no compile-time error.
        public int StyleTemplateDataCopy(string ShortDescription, string StyleSchoolXml, string StyleSchoolHtmlXml, string ArgSavedXml, string StyleCategoryXml, string StyleCategorySettingsXml, string StyleClassXml, string StylelSchoolClassXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.style_template_copy"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, ShortDescription);
                _db.AddInParameter(dbCommand, "@app_style_school", DbType.Xml, StyleSchoolXml);
                _db.AddInParameter(dbCommand, "@app_style_school_html", DbType.Xml, StyleSchoolHtmlXml);
                _db.AddInParameter(dbCommand, "@app_arg_saved", DbType.Xml, ArgSavedXml);
                _db.AddInParameter(dbCommand, "@app_style_category", DbType.Xml, StyleCategoryXml);
                _db.AddInParameter(dbCommand, "@app_style_category_settings", DbType.Xml, StyleCategorySettingsXml);
                _db.AddInParameter(dbCommand, "@app_style_class", DbType.Xml, StyleClassXml);
                _db.AddInParameter(dbCommand, "@app_style_school_class", DbType.Xml, StylelSchoolClassXml);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // Read after execution. A DBNull output would make Convert.ToInt32 throw rather
                // than return 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }
        #endregion

        #region Assignments

        #region Datasets
        /// <summary>
        /// Gets the assignments for a particular group
        /// </summary>
        /// <param name="sectionId">Section id to get assignments for</param>
        /// <param name="assignmentTypeXml">An XML parameter describing which assignment types to include in the list</param>
        /// <param name="statusFilterXml">An XML parameter describing which statuses to include in the list</param>
        /// <param name="startDate">Either the start date to return an assignment, or the limit to return an assignment</param>
        /// <param name="endDate">Either the end date to return an assignment, or the limit to return an assignment</param>
        /// <param name="personaId">The persona id of the person requesting the data</param>
        /// <param name="userId">The user id of the group the assignments are being requested for</param>
        /// <param name="viewerId">If the viewer is a parent, the student's id must be passed in</param>
        /// <returns></returns>
        public IDataReader AssignmentsForSectionGet(int sectionId, string assignmentTypeXml, string statusFilterXml, int? dateSort, DateTime? startDate, DateTime? endDate, int? personaId, int userId, int viewerId)
        {
            // School, section, user and viewer are always sent. Every other filter is added only
            // when it has a value, so an absent filter reaches the procedure as its parameter
            // default.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignments_by_course_view"))
            {
                this._db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionId);

                // if the assignment type xml is not empty, pass it into the SP. otherwise, pass it the NULL
                if (!String.IsNullOrEmpty(assignmentTypeXml))
                {
                    this._db.AddInParameter(dbCommand, "@assignment_type_xml", DbType.String, assignmentTypeXml);
                }

                // if the status filter xml is not empty, pass it into the SP. otherwise, pass it the NULL
                if (!String.IsNullOrEmpty(statusFilterXml))
                {
                    this._db.AddInParameter(dbCommand, "@filter_xml", DbType.String, statusFilterXml);
                }

                // An explicit dateSort always wins. With no dateSort and no dates, the sort
                // defaults to 1. With no dateSort but at least one date, @date_sort is left off.
                // For example, dateSort null, startDate set and endDate null sends only
                // @start_date, while all three null sends @date_sort = 1.
                if (dateSort != null)
                {
                    this._db.AddInParameter(dbCommand, "@date_sort", DbType.Int16, dateSort.Value);
                }
                else if (startDate == null && endDate == null)
                {
                    this._db.AddInParameter(dbCommand, "@date_sort", DbType.Int16, 1);
                }

                // add the start date into the start date param
                if (startDate != null)
                {
                    // The start and end dates are checked separately, so either can be sent
                    // without the other.
                    this._db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, startDate.Value);
                }

                // add the end date into the end date param
                if (endDate != null)
                {
                    this._db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, endDate.Value);
                }

                // add the user id into the param
                this._db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                
                // add the viewing user id into the param
                this._db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);

                // if the persona id is available, add it as a param
                if (personaId != null)
                {
                    // Persona id is bound as Int16, so it must fit a 16-bit signed value.
                    this._db.AddInParameter(dbCommand, "@persona_id", DbType.Int16, personaId.Value);
                }

                // The reader outlives the using block. The caller must close it to free the
                // connection.
                return this._db.ExecuteReader(dbCommand);
            }
        }

        // Saves many assignments in one call from the assignment XML and the group XML, each
        // passed through cNull.GetNull. Returns every result set the procedure produces as a
        // DataSet. ExecuteDataSet reads all results before it returns, so, unlike the reader
        // methods, nothing stays open for the caller to close.
        public DataSet AssignmentBulkSave(int loggedInUserId, string assignmentXML, string groupXML)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save_bulk"))
            {
                this._db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(dbCommand, "@xml", DbType.Xml, cNull.GetNull(assignmentXML));
                this._db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, cNull.GetNull(groupXML));
                
                this._db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return this._db.ExecuteDataSet(dbCommand);
            }
        }

        // Loads a section's assignments as a fully read DataSet. viewType is passed straight
        // through as @view, and the procedure decides what each value means.
        public DataSet AssignmentSectionSearch(int sectionID, int viewType)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_view"))
            {
                this._db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(dbCommand, "@section_id", DbType.Int32, sectionID);
                this._db.AddInParameter(dbCommand, "@view", DbType.Int32, viewType);

                return this._db.ExecuteDataSet(dbCommand);
            }
        }
        #endregion

        #region Assignment Edit/Add

        /// <summary>
        /// Gets the specified assignment for edit
        /// </summary>
        /// <param name="assignmentID">Assignment id to get</param>
        /// <returns></returns>
        public IDataReader AssignmentGet(int assignmentID)
        {
            // Returns an open reader over one assignment, scoped to the school. The caller must
            // close it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_item_view"))
            {
                this._db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignmentID);

                return this._db.ExecuteReader(dbCommand);
            }
        }

        // Looks up default times for an association, a school year label and a content item. The
        // sections arrive as an XML string, bound with DbType.Xml, and the result is an open
        // reader owned by the caller.
        public IDataReader AssignmentDefaultTimeGet(int associationId, string schoolYearLabel, int contentId, string sectionList)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_default_times_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(dbCommand, "@section_list", DbType.Xml, sectionList);
                return this._db.ExecuteReader(dbCommand);
            }
        }

        // Writes every field of the IAssignment in one call, with AssignmentID passed as given.
        // Nothing is returned, so a caller that needs a new id cannot get it from this method.
        public void AssignmentSave(quateBex.nBusObjInterfaces.nAcademics.IAssignment assignment, int loggedInUserID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentID);
                _db.AddInParameter(dbCommand, "@assignment_type_id", DbType.Int32, assignment.AssignmentTypeID);
                // The text fields, the groups XML, and the drop box file count and late time go
                // through cNull.GetNull before binding. The boolean flags are bound as they are.
                _db.AddInParameter(dbCommand, "@short_desc", DbType.String, cNull.GetNull(assignment.Brief));
                _db.AddInParameter(dbCommand, "@long_desc", DbType.String, cNull.GetNull(assignment.Detail));
                _db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, cNull.GetNull(assignment.GroupsXML));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(dbCommand, "@inc_grade_book", DbType.Boolean, assignment.IncGradeBook);
                _db.AddInParameter(dbCommand, "@abbr_description", DbType.String, cNull.GetNull(assignment.AbbrDescription));
                // MaxPoints and Factor are the only values here that hand cNull.GetNull an
                // explicit DBNull.Value as a second argument.
                _db.AddInParameter(dbCommand, "@max_points", DbType.Decimal, cNull.GetNull(assignment.MaxPoints,System.DBNull.Value));
                _db.AddInParameter(dbCommand, "@factor", DbType.Decimal, cNull.GetNull(assignment.Factor,System.DBNull.Value));
                _db.AddInParameter(dbCommand, "@extra_credit", DbType.Boolean, assignment.ExtraCredit);
                _db.AddInParameter(dbCommand, "@inc_cum_grade", DbType.Boolean, assignment.IncCumGrade);
                _db.AddInParameter(dbCommand, "@publish_grade", DbType.Boolean, assignment.PublishGrade);
                _db.AddInParameter(dbCommand, "@has_grades", DbType.Boolean, assignment.HasGrades);
                _db.AddInParameter(dbCommand, "@drop_box_ind", DbType.Boolean, assignment.DropBoxInd);
                _db.AddInParameter(dbCommand, "@drop_box_num_files", DbType.Int32, cNull.GetNull(assignment.DropBoxNumFiles));
                _db.AddInParameter(dbCommand, "@drop_box_late_time", DbType.DateTime, cNull.GetNull(assignment.DropBoxLateTime));


                // A failure in the procedure surfaces as an exception from ExecuteNonQuery. There
                // is no return value to check.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #region Assignment2
        /// <summary>
        /// Saves an assignment to sections
        /// </summary>
        /// <param name="assignment">the article to save</param>
        /// <param name="loggedInUserId">Id of the user making the modification</param>
        public void Assignmnet2SectionsAdd(quateBex.nBusObjInterfaces.nAcademics.IAssignment2 assignment, DateTime assigned, DateTime due, int loggedInUserId)
        {
            // Adds an existing assignment to the sections named in SectionAddXml, using assigned
            // and due moments from the caller. Each moment is split: its Date part, midnight of
            // that day, goes to the date parameter, and the full value goes to the time parameter.
            // For example, a due value at 15:30 sends that day at 00:00 as @due_date and keeps
            // 15:30 in @due_time.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_assignment_index_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@assignment_id", DbType.Int32, assignment.AssignmentId);
                _db.AddInParameter(dbCommand, "@groups_xml", DbType.Xml, assignment.SectionAddXml);
                _db.AddInParameter(dbCommand, "@assigned_date", DbType.Date, cNull.GetNull(assigned.Date));
                _db.AddInParameter(dbCommand, "@assigned_time", DbType.DateTime, cNull.GetNull(assigned));
                _db.AddInParameter(dbCommand, "@due_date", DbType.Date, cNull.GetNull(due.Date));
                _db.AddInParameter(dbCommand, "@due_time", DbType.DateTime, cNull.GetNull(due));
                // Both publish flags are constants, 1 and 0, so no caller can change them through
                // this method.
                _db.AddInParameter(dbCommand, "@publish_ind", DbType.Int32, 1);
                _db.AddInParameter(dbCommand, "@publish_on_assigned_ind", DbType.Int32, 0);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion  
        #endregion

        #endregion

        #endregion
    }
}
