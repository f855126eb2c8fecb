/*
 * Sends data to stored procedures and reads it back for admission fee rules, admission tests,
 * awards and award types, applicant account-creation settings, schedule blocks and
 * schedule-building jobs. Every method follows one pattern: it builds a stored-procedure command
 * from the shared _db object and adds @school_id from the SchoolId property, so each call is
 * limited to the current school. It then adds its own parameters and runs the command once. Read
 * methods return either an open IDataReader, which the caller must consume and dispose, or a
 * DataSet that is already filled. Save methods report ids through a scalar, an output parameter or
 * an in-out parameter, depending on the procedure. The methods share no state beyond _db and
 * SchoolId and never call each other, so each call is a separate round trip and no transaction
 * spans several of them.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nSchedule;

using clEnum;

using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591


namespace quateBex
{
	public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase,
		IDbDataProvider, 
		IDbDataProviderForAthletics,
		IDbDataProviderForAuthorization,
		IDbDataProviderForCalendar,
		IDbDataProviderForAddress,
		IDbDataProviderForEducation,
		IDbDataProviderForEmergencyContact,
		IDbDataProviderForMedia,
		IDbDataProviderForOccupation,
		IDbDataProviderForPhone,
		IDbDataProviderForRelationship,
		IDbDataProviderForRole,
		IDbDataProviderForSchoolInfo,
		IDbDataProviderForSecurity,
		IDbDataProviderForUser,
		IDbDataProviderForVendor,
		IDbDataProviderForCM,
		IDbDataProviderForCMPhoto,
		IDbDataProviderForAudio,
		IDbDataProviderForVideo,
		IDbDataProviderForPoll,
		IDbDataProviderForTrivia,
		IDbDataProviderForListManager,
		IDbDataProviderForPushpage,
		IDbDataProviderForStyle,
		IDbDataProviderForUserFiles,
		IDbDataProviderForGroups,
		IDbDataProviderForNotification,
		IDbDataProviderForSearch,
		IDbDataProviderForAssignment,
		IDbDataProviderForPortal,
		IDbDataProviderForPerformanceHistory,
		IDbDataProviderForMessagePodium,
		IDbDataProviderForMessage,
		IDbDataProviderForText,
		IDbDataProviderForNews,
		IDbDataProviderForEvents,
		IDbDataProviderForMobile,
		IDbDataProviderForSchedule,
		IDbDataProviderForAnnouncement,
		IDbDataProviderForFormsCommerce,
		IDbDataProviderForDirectory,
		IDbDataProviderForAttendance,
		IDbDataProviderForLink,
		IDbDataProviderForDownload,
		IDbDataProviderForImpersonate,
		IDbDataProviderForWhConsole,
		IDbDataProviderForP3Engine,
		IDbDataProviderForGradeBook,
		IDbDataProviderForReport,
		IDbDataProviderForDV,
		IDbDataProviderForAssignmentType,
		IDbDataProviderForGrading,
		IDbDataProviderForDataDirect,
		IDbDataProviderForSyllabus,
		IDbDataProviderForGradingRubric,
		IDbDataProviderForExpectations,
		IDbDataProviderForNewsComment,
		IDbDataProviderForTopic,
		IDbDataProviderForBroadcast,
		IDbDataProviderForOfficialNote,
		IDbDataProviderForWidget,
		IDbDataProviderForPageEngine,
		IDbDataProviderForDiscussion,
		IDbDataProviderForAdmissions,
		IDbDataProviderForRssReader,
		IDbDataProviderForGuidedTour,
		IDbDataProviderForOnlineSignup,
		IDbDataProviderForOnlineApplication,
		IDbDataProviderForList,
		IDbDataProviderForFaq,
		IDbDataProviderForOffer,
		IDbDataProviderForContent,
		IDbDataProviderForFormContentType,
		IDbDataProviderForAffinity,
		IDbDataProviderForAnnualFund,
		IDbDataProviderForBusinessIndex,
		IDbDataProviderForSchool,
		IDbDataProviderForResourceBoard,
		IDbDataProviderForEmergencyBulletin,
		IDbDataProviderForPlayingField,
		IDbDataProviderForMonitorTeam,
		IDbDataProviderForEnrollment,
		IDbDataProviderForIntermediateLM,
		IDbDataProviderForLearningProfile,
		IDbDataProviderForAssessment,
		IDbDataProviderForEnrollmentContract,
		IDbDataProviderForAward,
		IDbDataProviderForAdmissionsTest,
		IDbDataProviderForScheduleMaker,
		IDbDataProviderForDuplicateUsers,
		IDbDataProviderForLogging,
		IDbDataProviderForBulletinBoard,
		IDbDataProviderForAppTester,
		IDbDataProviderForAdmChecklist,
		IDbDataProviderForInquiry,
		IDbDataProviderForPeopleFinder,
        IDbDataProviderForAssignmentCenter,
        IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings,
        IDbDataProviderForTestScores,
        IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting,
		IDbDataProviderForAdmProcessFile,
		IDbDataProviderForEEConnect,
        IDbDataProviderForAdmNeedsChecklist,
        IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool,
        IDbDataProviderForGoogleApi,
        IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister,
        IDbDataProviderForDorm,
        IDbDataProviderForFinancials,
        IDbDataProviderForPaymentServices,
        IDbDataProviderForCustomFields,
		IDbDataProviderForLti,
        IDbDataProviderForConduct,
        IDbDataProviderForFilterableViews,
        IDbDataProviderForAdvisory,
        IDbDataProviderForConnectRE,
        IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition,
		IDbDataProviderForSsatb
	{
        #region nFormFeeRule/Enrollment Fee Rule
        // Returns the fee rules of one application form as an open reader that the caller owns and
        // must dispose. The command object is disposed when the using block ends, but the reader
        // it produced is handed back still open for reading.
        public IDataReader FormFeeRuleGet(int applicationFormId, bool? includeEligible)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_rule_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                // A null includeEligible is read as false, so passing null and passing false send
                // the same query. The boolean goes into an Int32 parameter, so the procedure
                // receives 1 for true and 0 for false or null.
                _db.AddInParameter(cmd, "@include_eligible_ind", DbType.Int32, includeEligible.GetValueOrDefault(false));

                return _db.ExecuteReader(cmd);
            }
        }
        // Writes all fee rules of one form in a single call: the rules travel together in the
        // rulesXml document, and loggedInUserId is recorded as the last modifier. Nothing is
        // returned, so a caller that needs the stored rules must read them back with
        // FormFeeRuleGet.
        public void FormFeeRuleSave(int applicationFormId, string rulesXml, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_index_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@xml_list", DbType.Xml, rulesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }
        // Deletes fee rules of one form. When feeRuleId has a value it is sent as @oa_fee_rule_id.
        // When it is null, the parameter is left out entirely rather than sent as null, so the
        // procedure alone decides which rules are removed in that case.
        public void FormFeeRuleDelete(int applicationFormId, int? feeRuleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_fee_index_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                if(feeRuleId.HasValue)
                    _db.AddInParameter(cmd, "@oa_fee_rule_id", DbType.Int32, feeRuleId.Value);

                _db.ExecuteNonQuery(cmd);
            }
        }
	#endregion

        #region AdmissionsTests IDataReader AdmissionsTestGet(int? testId)
        // Chooses between two procedures. A test id reads that one test through the single-test
        // procedure, while null reads every test of the school through the list procedure. For
        // example, AdmissionsTestGet(7) sends @test_id 7, and AdmissionsTestGet(null) sends only
        // @school_id. Either way the caller receives an open reader to dispose.
        public IDataReader AdmissionsTestGet(int? testId)
        {
            if (testId.HasValue)
            {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_get"))
                {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);

                    return _db.ExecuteReader(cmd);
                }
            }
            // Reached only when testId is null, because the branch above returns from inside its
            // own using block.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_tests_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region AdmissionsTests int AdmissionsTestSave(IAdmissionsTest test)
        // Inserts or updates one admission test and returns the integer the procedure selects as
        // its single result. The description, sort order and XML list go through cNull.GetNull,
        // while the last modifier is taken from the test object itself rather than from a separate
        // argument.
        public int AdmissionsTestSave(nBusObjInterfaces.nAdmissionsTest.IAdmissionsTest test)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // A null AdmissionsTestId becomes 0 here. For example, a new test with no id is
                // sent as @test_id 0, and a test loaded with id 12 is sent as 12.
                if (test.AdmissionsTestId != null)
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, test.AdmissionsTestId);
                else
                    _db.AddInParameter(cmd, "@test_id", DbType.Int32, 0);

                _db.AddInParameter(cmd, "@short_description", DbType.String, cNull.GetNull(test.Description));
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(test.SortOrder));
                // The XML list is sent as a plain string parameter, unlike the DbType.Xml
                // parameters used for fee rules and roster members, so its text is passed exactly
                // as given.
                _db.AddInParameter(cmd, "@xml_list", DbType.String, cNull.GetNull(test.XMLList));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, test.last_modify_user_id);

                // ExecuteScalar returns the first column of the first row. The unboxing cast
                // requires that value to be a non-null int: a null, or a value of any other
                // numeric type, throws here instead of producing an id.
                int newId = (int)_db.ExecuteScalar(cmd);
                return newId;
            }
        }
        #endregion

        #region AdmissionsTests IDataReader AdmissionsSubTestGet(int testId)
        // Reads a test by id through the same procedure that AdmissionsTestGet uses for a single
        // id, so both methods return the same result shape. Here testId is not nullable, so there
        // is no branch that lists every test.
        public IDataReader AdmissionsSubTestGet(int testId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region AdmissionsTests int AdmissionsTestInUse(int testId)
        // Returns the integer that the in-use procedure selects for one test, so a caller can
        // check it before calling AdmissionsTestDelete. The same unboxing rule as in
        // AdmissionsTestSave applies: the scalar must be a non-null int.
        public int AdmissionsTestInUse(int testId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_in_use"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);

                return (int)_db.ExecuteScalar(cmd);
            }
        }
        #endregion

        #region AdmissionsTests int AdmissionsSubTestInUse(int testId)
        // Performs the same in-use check for a sub-test. The argument is named testId, but it is
        // sent as @subtest_id to a separate procedure, so a sub-test id is what belongs here.
        public int AdmissionsSubTestInUse(int testId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_subtest_in_use"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@subtest_id", DbType.Int32, testId);

                return (int)_db.ExecuteScalar(cmd);
            }
        }
        #endregion

        #region AdmissionsTests void AdmissionsTestDelete(int testId)
        // Removes one test by id for the current school and returns nothing. This method makes no
        // in-use call itself, so any check through AdmissionsTestInUse is up to the caller, made
        // beforehand.
        public void AdmissionsTestDelete(int testId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_test_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, testId);

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion	

        #region nAward

        #region AwardList IDataReader AwardTypeList(int offeringType, string letter)

        /// <summary>
        /// Gets a list of awards and honors based on offeringType, or a letter, such as 'D'.
        /// Get all offering types and all letters:   offeringType = -1, letter = empty string
        /// Get all offering types and some letters:   offeringType = -1, letter = string of characters, separate by spaces, such as 'AE F G SE'
        /// </summary>
        /// <param name="offeringType">Offering type</param>
        /// <param name="letter">Letter of choice. All = empty string.  Else, prefixed word string.  Can be more than one.  e.g. 'A B C  D'</param>
        /// <returns></returns>
        public IDataReader AwardTypeList(int offeringType, string letter)
        {
            // The summary's examples map directly onto the two parameters. An offeringType of -1
            // with letter set to the empty string asks for every type, which is exactly what
            // AwardTypeList_All sends.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_manage_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType); 
                // The letter string is passed as given, with no trimming, splitting or validation.
                // Several letters separated by spaces, such as "AE F G SE", therefore reach the
                // procedure as one value, and it is the procedure that splits them.
                _db.AddInParameter(cmd, "@letter", DbType.String, letter);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region AwardSave
        // Saves one award given to a student for a duration and section, keyed by
        // AwardUserDurationId. The method always returns 0, whatever the procedure did, so its
        // return value carries neither a new id nor a status.
        public int AwardSave(int loggedInUser, nBusObjInterfaces.nAward.IAward award)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_award_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@award_user_duration_id", DbType.Int32, award.AwardUserDurationId);
                _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, award.StudentUserId);
                _db.AddInParameter(cmd, "@award_type_id", DbType.Int32, award.AwardTypeId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, award.DurationId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, award.SectionId);
                // Only DateReceived goes through cNull.GetNull; the ids and LongDescription are
                // sent exactly as the award object holds them.
                _db.AddInParameter(cmd, "@date_received", DbType.DateTime, cNull.GetNull(award.DateReceived));
                _db.AddInParameter(cmd, "@long_description", DbType.String, award.LongDescription);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);

                return 0;
            }

        }
        #endregion

        #region AwardDelete
        // Deletes by AwardUserDurationId alone and always returns 0. The other award fields and
        // loggedInUser are accepted but not sent.
        public int AwardDelete(int loggedInUser, nBusObjInterfaces.nAward.IAward award)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_award_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@award_user_duration_id", DbType.Int32, award.AwardUserDurationId);
                _db.ExecuteNonQuery(cmd);

                return 0;
            }
        }
        #endregion

        #endregion

        #region Award Type


        // Shortcut for AwardTypeList(-1, ""). It calls the same view procedure with the values for
        // all offering types and all letters, so its rows match that call.
        public IDataReader AwardTypeList_All()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_manage_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, -1);
                _db.AddInParameter(cmd, "@letter", DbType.String, "");
                return _db.ExecuteReader(cmd);
            }
        }
        // Lists the offering types enabled for a user in the award and honor category. @role_id is
        // fixed at 0, and the category is taken from AppCategoryEnum.Award_Honor rather than
        // passed in.
        public IDataReader AwardOfferingTypeList(int loggedInUser)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_user_enabled_offering_type_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, 0);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, clEnum.cEnum.AppCategoryEnum.Award_Honor);
                _db.AddInParameter(cmd, "@user_id", DbType.String, loggedInUser);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region  AwardType View/Save/Delete

        #region nAward.AwardType.AwardTypeGet(int awardTypeId)
        // Reads one award type by id. This procedure and AwardTypeSave name the key
        // @ac_award_type_id, while AwardTypeDelete sends @award_type_id, so each name must stay
        // matched to its own procedure.
        public IDataReader AwardTypeGet(int awardTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ac_award_type_id", DbType.Int32, awardTypeId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region nAward.AwardType.AwardTypeSave(IAwardType awardType)
        // Inserts or updates one award type and returns its id through the @new_id output
        // parameter. Note that the type's GroupTypeId is what the procedure receives as
        // @offering_type.
        public int AwardTypeSave(int loggedInUser, nBusObjInterfaces.nAward.IAwardType awardType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, awardType.GroupTypeId);
                _db.AddInParameter(cmd, "@ac_award_type_id", DbType.Int32, cNull.ConvertNullToZero(awardType.AwardTypeId));
                _db.AddInParameter(cmd, "@short_description", DbType.String, awardType.Title);
                _db.AddInParameter(cmd, "@long_description", DbType.String, cNull.GetNull(awardType.Description));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // Declared with size 4, the byte width of an Int32, because the procedure writes
                // an integer id into it.
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                // Read only after ExecuteNonQuery, because ADO.NET fills output parameters only
                // once the command has finished executing.
                return _db.GetParameterValueOrDefault<int>(cmd, "@new_id");
            }
        }
        #endregion

        #region nAward.AwardType.AwardTypeDelete(IAwardType awardType)
        // Deletes one award type by id and always returns 0. loggedInUser is accepted but not
        // sent, unlike AwardTypeSave, which records it as the last modifier.
        public int AwardTypeDelete(int loggedInUser, nBusObjInterfaces.nAward.IAwardType awardType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_award_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@award_type_id", DbType.Int32, awardType.AwardTypeId);

                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }
        #endregion

        #endregion

        #region Create Account School Settings

        // Returns the school's account-creation settings as a filled DataSet. Unlike the reader
        // methods, nothing stays open for the caller, and every result set the procedure returns
        // arrives as its own table.
        public DataSet CreateAcctSettingsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_create_acct_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteDataSet(cmd);
            }
        }

        // Saves the account-creation switch, three display texts and a school-year XML document in
        // one call. The last modifier comes from the settings object rather than from a separate
        // argument.
        public int CreateAcctSettingsSave(nBusObjInterfaces.nOnlineApplication.CreateAccount.ICreateAcctSettings createAcctSettings, string schoolYearXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_create_acct_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@enable_create_acct", DbType.Boolean, createAcctSettings.EnableCreateAcct);
                _db.AddInParameter(cmd, "@login_apply_text", DbType.String, cNull.GetNull(createAcctSettings.LoginApplyText));
                _db.AddInParameter(cmd, "@create_acct_text", DbType.String, cNull.GetNull(createAcctSettings.CreateAcctText));
                _db.AddInParameter(cmd, "@forgot_login_text", DbType.String, cNull.GetNull(createAcctSettings.ForgotLoginText));
                _db.AddInParameter(cmd, "@school_year_xml", DbType.Xml, cNull.GetNull(schoolYearXML));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, createAcctSettings.last_modify_user_id);
                
                _db.ExecuteNonQuery(cmd);
            }

            // The return value is always the current SchoolId, not anything produced by the
            // procedure.
            return SchoolId;
        }
            
        #endregion

        #region Schedule Maker Block

        #region BlockList
        /// <summary>
        /// Get all blocks base on level number displayed in a status grid layout.
        /// </summary>       
        public IDataReader BlockList(int levelNum)
        {
            // Sends only the school and the level, with no offering-type filter, unlike
            // BlockListActive. The result is an open reader for the caller to dispose.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region BlockSave
        // Inserts or updates one block and returns its id. @block_id is an in-out parameter:
        // BlockId goes in, and whatever the procedure leaves in it after execution is read back as
        // the result.
        public int BlockSave(int loggedInUser, nBusObjInterfaces.nSchool.IBlock block)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInOutParameter(cmd, "@block_id", DbType.Int32, block.BlockId);

                _db.AddInParameter(cmd, "@level_num", DbType.Int32, block.LevelNum);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, block.OfferingType);
                _db.AddInParameter(cmd, "@block_description", DbType.String, block.BlockDescription);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, block.SortOrder);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, block.Inactive);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // Only BlockTypeId goes through cNull.GetNull; the other block fields are sent
                // exactly as the block holds them.
                _db.AddInParameter(cmd, "@block_type_id", DbType.Int32, cNull.GetNull(block.BlockTypeId));
                _db.ExecuteNonQuery(cmd);

                // Read after ExecuteNonQuery, because the in-out value is set only when the
                // command finishes. If the procedure never assigns @block_id, the BlockId that was
                // sent in comes back unchanged.
                return _db.GetParameterValueOrDefault<int>(cmd, "@block_id");
            }
        }
        #endregion

        #region BlockDelete
        // Deletes by BlockId and records loggedInUser as the last modifier; all other block fields
        // are ignored.
        public void BlockDelete(int loggedInUser, nBusObjInterfaces.nSchool.IBlock block)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@block_id", DbType.Int32, block.BlockId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser); 
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        // Reorders blocks in one call. Only block.SortXml is sent, as a plain string rather than
        // an XML type, so the block object just carries the sort document and its id and other
        // fields are ignored.
        public void BlockSaveSort(int loggedInUser, nBusObjInterfaces.nSchool.IBlock block)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_blocks_sort_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@sort_xml", DbType.String, block.SortXml);
                _db.AddInParameter(cmd,"@last_modify_user_id", DbType.Int32, loggedInUser); 
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion // Block

        #region BlockListActive
        /// <summary>
        /// Load all active blocks base on level number and offering type to display in a dropdown list.
        /// </summary>       
        public IDataReader BlockListActive(int levelNum, int offeringType)
        {
            // Adds the offering type to the level filter that BlockList uses. The caller receives
            // an open reader and must dispose it.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view_active"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region BlockListScheduleSet
        /// <summary>
        /// Loads block list and compute its assigned course sections
        /// </summary>
        public IDataReader BlockListScheduleSet(int offeringType, int levelNum, int durationId,string schoolYearLabel)
        {
            // schoolYearLabel identifies the year by its text label rather than by an id, and it
            // is sent exactly as given. Parameters are bound by name, so their order here differs
            // from the other block methods without any effect.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_block_view_schedule_set"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion // BlockListScheduleSet

        // Saves the sections assigned to one offering for one duration. sectionList is an XML
        // document sent with DbType.Xml, and masterUserId is recorded as the last modifier.
        public void ScheduleMakerSectionSave(int durationId, int offeringId, string sectionList, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_course_sections_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                _db.AddInParameter(cmd, "@section_list", DbType.Xml, sectionList);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // ScheduleMakerJobSave
        #region ScheduleMakerJobSave
        public void ScheduleMakerJobSave(string schoolYearlabel, int offeringTypeId, int levelNum, int durationId, int masterUserId, string format, string settings, string grades, string departments, string snapshotName)
        {
            // Stores one schedule-building job: the school year label, offering type, level, an
            // optional duration, the format, the settings, the grades and departments, and a
            // snapshot name.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_job_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearlabel);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offeringTypeId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);

                // A durationId of -1 means no duration and is sent as a database null; any other
                // value, such as 3, is sent unchanged. Zero has no special meaning here and goes
                // through as 0.
                if (durationId == -1)
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, DBNull.Value);
                else
                    _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);               
                // Empty and null strings are both sent as null, so the procedure cannot tell an
                // empty format, settings, grades or departments value from a missing one.
                // snapshotName alone is passed without this mapping.
                _db.AddInParameter(cmd, "@schedule_item", DbType.String, String.IsNullOrEmpty(format) ? null : format);
                _db.AddInParameter(cmd, "@schedule_setting", DbType.String, String.IsNullOrEmpty(settings) ? null : settings);
                _db.AddInParameter(cmd, "@grade_id", DbType.String, String.IsNullOrEmpty(grades) ? null : grades);
                _db.AddInParameter(cmd, "@department_id", DbType.String, String.IsNullOrEmpty(departments) ? null : departments);
                _db.AddInParameter(cmd, "@snapshot_name", DbType.String, snapshotName);
             
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion // ScheduleMakerJobSave


        // Returns a filled DataSet of grid detail for one offering and duration, with one table
        // for every result set the procedure returns.
        public DataSet ScheduleMakerFulfilledRequestByBlock(int offeringId, int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_generate_grid_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, offeringId);
                return _db.ExecuteDataSet(cmd);
            }
        }
        // Records that a user viewed the schedule-building results, sending masterUserId as
        // @viewer_id. Nothing is returned.
        public void ScheduleMakerJobViewLogSave(int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_job_view_log_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        
        // Saves the members of one section's roster through the general roster procedure rather
        // than a schedule-building one. membersXml lists the members and is sent as an XML
        // parameter.
        public void ScheduleMakerFulfilledRequestByBlockSave(int sectionId, int lastModifyUserId, string membersXml )
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.manage_roster_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, sectionId);
                _db.AddInParameter(cmd, "@member_xml", DbType.Xml, membersXml);

                // @owner_xml
                _db.AddInParameter(cmd, "@owner_xml", DbType.Xml, DBNull.Value);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads the conflict matrix for one duration as a filled DataSet. numSection is passed to
        // the procedure as given, without any range check.
        public DataSet OfferSectionConflictList(int durationId, int numSection)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedulemaker_conflict_matrix_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(cmd, "@num_section", DbType.Int32, numSection);
                return _db.ExecuteDataSet(cmd);
            }
        }
    }
}
#pragma warning restore 1591
