/*
 * Runs the school platform's stored procedures for these features, each through one method that
 * follows the same pattern. Each method builds a command from the shared _db database object,
 * sends the provider's SchoolId as @school_id (all but ContentMaskValuesGet do), adds its other
 * named parameters and then runs the procedure. Reads return either an open IDataReader or, for
 * interest categories, a filled DataSet. Saves return nothing, a scalar from the result set, or a
 * new key read from an output parameter after execution. Absent optional values are handled in two
 * ways: some parameters are left off the command entirely, while others are always sent after
 * passing through cNull helpers. The methods shown touch only _db and SchoolId, so no call order
 * is needed between them.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nProvider;
using quateBex.nDalInterfaces;
using clEnum.nEnums;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPeopleFinder;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nTestScore;
using quateBex.nBusObjInterfaces.nInterests;

namespace quateBex
{
    public partial class cSqlDataProvider :
        cSqlDataProviderBase, IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
        IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone,
        IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo,
        IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM,
        IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo,
        IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager,
        IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
        IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
        IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate,
        IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport,
        IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, 
        IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic,
        IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget, IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, 
        IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, 
        IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer,
        IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, 
        IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool,
        IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField,
        IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM,
        IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers,
        IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester,
        IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder,
        IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores,
        IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices,
        IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct, IDbDataProviderForFilterableViews,
        IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
        #region People Finder

        /// <summary>
        /// Inserts or updates People Finder selection.
        /// </summary>
        /// <param name="selection">IUserSelection instance containing user file text and search parameters</param>
        /// <returns>the file id</returns>
        public int UserSelectionSave(IUserSelection selection)
        {
            int retVal;

            // The using block disposes the command once the scalar has been read, so nothing from
            // this call stays open after it returns.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pf_user_selection_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // With no PfUserSelectionId the parameter is absent from the call altogether
                // rather than passed as NULL, so the procedure gets its own handling of a missing
                // argument.
                if (selection.PfUserSelectionId.HasValue)
                    _db.AddInParameter(cmd, "@pf_user_selection_id", DbType.Int32, selection.PfUserSelectionId);

                _db.AddInParameter(cmd, "@user_id", DbType.Int32, selection.PfUserId);
                _db.AddInParameter(cmd, "@pf_type_id", DbType.Int32, selection.PfTypeId);
                _db.AddInParameter(cmd, "@pf_role_group_id", DbType.Int32, selection.PfRoleGroupId);
                _db.AddInParameter(cmd, "@pf_task_id", DbType.Int32, selection.PfTaskId);
                // SearchString is the only field here that goes through cNull.GetNull; the four
                // ids above are passed exactly as they stand on the selection.
                _db.AddInParameter(cmd, "@search_string", DbType.String, cNull.GetNull(selection.SearchString));

                // The first column of the first row is unboxed straight to Int32, so the procedure
                // must return a non-null integer there; a missing row makes the cast throw
                // NullReferenceException and a DBNull makes it throw InvalidCastException.
                retVal = (Int32)_db.ExecuteScalar(cmd);
            }

            return retVal;
        }
        #endregion

        #region ContentMask

        // Unlike every other method in this class, no @school_id is sent, so this call carries no
        // school scope.
        public IDataReader ContentMaskValuesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_content_mask_values_get"))
            {
                // The reader comes back still open; disposing the command at the end of the using
                // block does not close it, so the caller must dispose the reader to free the
                // connection. The same holds for every IDataReader method below.
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region Group Page Settings
        // Takes the same five arguments as GroupPageOptionsGet and sends them to its own
        // procedure, so the two reads can be made for one group page context.
        public IDataReader GroupPageSettingsGet(string schoolYearLabel, int levelNum,
            int associationId, int? associationPK, int lastModifiedUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                // The association key is optional; when absent the parameter is dropped rather
                // than sent as NULL.
                if (associationPK.HasValue)
                {
                    _db.AddInParameter(cmd, "@association_pk", DbType.Int32, associationPK.Value);
                }
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                return (IDataReader)_db.ExecuteReader(cmd);
            }
        }

        // Sends all six access flags, the start date and the user type on every call, so the
        // procedure receives the complete settings for that aga_id and user type each time, not a
        // partial change.
        public void GroupPageSettingsSave(IGroupPageAccess access)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, access.AppAssociationGroupId);
                _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, access.UserTypeId);
                _db.AddInParameter(cmd, "@list_only", DbType.Boolean, access.ListOnly);
                _db.AddInParameter(cmd, "@bulletin_board", DbType.Boolean, access.BulletinBoardAccess);
                _db.AddInParameter(cmd, "@topics_ind", DbType.Boolean, access.TopicAccess);
                _db.AddInParameter(cmd, "@roster_ind", DbType.Boolean, access.RosterAccess);
                _db.AddInParameter(cmd, "@assignment_ind", DbType.Boolean, access.AssignmentAccess);
                _db.AddInParameter(cmd, "@schedule_ind", DbType.Boolean, access.ScheduleAccess);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, access.StartDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, (int)access.last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Works in two modes chosen by associationId. For example, associationId 5 with label "X"
        // and levelNum 2 sends aga_id NULL, association_id 5, the label and level 2, and ignores
        // AppAssociationGroupId and UserTypeId. With associationId null it sends
        // AppAssociationGroupId and, if present, UserTypeId, and ignores the label and level.
        public void GroupPageSettingsDelete(int AppAssociationGroupId, int? UserTypeId,
            int? associationId, string schoolYearLabel, int? levelNum)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                if (associationId.HasValue)
                {
                    //if deleting just the association, empty out AGA intentionally so 
                    //context sproc (_get) does not find it and delete the main record
                    _db.AddInParameter(cmd, "@aga_id", DbType.Int32, DBNull.Value);
                    _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId.Value);
                    _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                    // levelNum must have a value whenever associationId does; calling .Value on an
                    // empty levelNum throws InvalidOperationException before the procedure runs.
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum.Value);
                }
                else
                {
                    // This branch never sends the association, label or level parameters, so only
                    // the group id and optional user type reach the procedure.
                    _db.AddInParameter(cmd, "@aga_id", DbType.Int32, AppAssociationGroupId);
                    // Without a UserTypeId the parameter is omitted, which leaves the scope of the
                    // delete to the procedure's handling of a missing user type.
                    if(UserTypeId.HasValue)
                    {
                        _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, UserTypeId.Value);
                    }
                }

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads the user types that apply to one group; the id is sent as @aga_id, matching the
        // other group page procedures.
        public IDataReader GroupPageAvailableUserTypesGet(int AppAssociationGroupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, AppAssociationGroupId);

                return (IDataReader)_db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Save method used for additional user types.
        /// Passing null to user_type_id for additional user types to not collide with 
        /// the main type.
        /// 
        /// Leveraging the same proc as the main save, because the data fields we need
        /// are the same.
        /// </summary>
        public void GroupPageSettingsAddUserTypes(IGroupPageAccess access, string userTypeXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, access.AppAssociationGroupId);
                // DBNull is sent explicitly rather than leaving the parameter out, so the
                // procedure always receives a NULL user type on this path.
                _db.AddInParameter(cmd, "@user_type_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@list_only", DbType.Boolean, access.ListOnly);
                _db.AddInParameter(cmd, "@bulletin_board", DbType.Boolean, access.BulletinBoardAccess);
                _db.AddInParameter(cmd, "@topics_ind", DbType.Boolean, access.TopicAccess);
                _db.AddInParameter(cmd, "@roster_ind", DbType.Boolean, access.RosterAccess);
                _db.AddInParameter(cmd, "@assignment_ind", DbType.Boolean, access.AssignmentAccess);
                _db.AddInParameter(cmd, "@schedule_ind", DbType.Boolean, access.ScheduleAccess);
                _db.AddInParameter(cmd, "@start_date", DbType.Date, access.StartDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, (int)access.last_modify_user_id);
                // @user_type_list is the one parameter the main save never sends, and it is what
                // tells the shared procedure which additional types to write; the XML string is
                // passed through unchecked.
                _db.AddInParameter(cmd, "@user_type_list", DbType.Xml, userTypeXml);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Options will basically just contain additional flags for the Group Page
        ///  Currently focusing on feed AND integration options
        ///  Sproc is called specifically to make sure settings row exists
        /// </summary>
        public IDataReader GroupPageOptionsGet(string schoolYearLabel, int levelNum,
            int associationId, int? associationPK, int lastModifiedUserId)
        {
            // Parameters mirror GroupPageSettingsGet one for one, including the optional
            // association key that is dropped when absent.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_options_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                if (associationPK.HasValue)
                    _db.AddInParameter(cmd, "@association_pk", DbType.Int32, associationPK.Value);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                return (IDataReader)_db.ExecuteReader(cmd);
            }
        }

        // Writes both option documents in one procedure call; the feed and integration XML are
        // passed as given, with no parsing here.
        public void GroupPageOptionsSave(int APpAssociationGroupId, string feedXml, string integrationXml, int lastModifiedUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.group_page_settings_options_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@aga_id", DbType.Int32, APpAssociationGroupId);
                _db.AddInParameter(cmd, "@intg_xml", DbType.Xml, integrationXml);
                _db.AddInParameter(cmd, "@feed_xml", DbType.Xml, feedXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Scoreboard Settings
        // Scoreboard settings are per school only, so SchoolId is the sole argument.
        public IDataReader ScoreboardSettingsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.athletic_scoreboard_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return (IDataReader)_db.ExecuteReader(cmd);
            }
        }

        // defaultGrid is sent as the Boolean @default_view, and logoId is passed unchanged.
        public void ScoreboardSettingsSave(bool defaultGrid, int logoId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.athletic_scoreboard_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@default_view", DbType.Boolean, defaultGrid);
                _db.AddInParameter(cmd, "@logo_id", DbType.Int32, logoId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion 

        #region Test Scores
        // Returns the test score rows for one prospect, identified by userID within the current
        // school.
        public IDataReader TestScoresGet(int userID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);

                return _db.ExecuteReader(cmd);
            }
        }

        public int TestScoresSave(int loggedInUser, ITestScore test)
        {
            int retval;

            // The score id, test id, date, attachment, comment, sub-test XML and overall score are
            // all always sent. Only their null handling differs, decided by the cNull helper each
            // one passes through.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, test.UserId);
                // TestScoreId goes through cNull.ConvertNullToZero, while the other optional
                // fields below use GetNull variants.
                _db.AddInParameter(cmd, "@test_score_id", DbType.Int32, cNull.ConvertNullToZero(test.TestScoreId));
                _db.AddInParameter(cmd, "@test_id", DbType.Int32, cNull.GetNull(test.TestId));
                _db.AddInParameter(cmd, "@test_date", DbType.DateTime, cNull.GetNull(test.TestDate));
                _db.AddInParameter(cmd, "@attachment", DbType.String, cNull.GetNull(test.AttachmentFile));
                _db.AddInParameter(cmd, "@comment", DbType.String, cNull.GetNull(test.Comment));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // @attach_edit is hard-wired to true on every save made through this method.
                _db.AddInParameter(cmd, "@attach_edit", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@subtest_xml", DbType.Xml, cNull.GetNull(test.subTestXML));
                // OverallScore is taken through GetNull_Obsolete<double> but declared as
                // DbType.Decimal, so the provider converts the double on the way in.
                _db.AddInParameter(cmd, "@overall_score", DbType.Decimal, cNull.GetNull_Obsolete<double>(test.OverallScore));
                // The output parameter is declared with size 4, the width of an Int32, and is only
                // readable after ExecuteNonQuery has completed.
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                // Convert.ToInt32 on the returned value throws InvalidCastException if the
                // procedure leaves @new_id as DBNull, so the procedure must always set it.
                retval = Convert.ToInt32((object)_db.GetParameterValue(cmd, "@new_id"));
            }
            return retval;
        }

        public void TestScoreDelete(int testScoreId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@test_score_id", DbType.Int32, testScoreId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // @onBoard_ind is fixed at 0 for this delete; callers cannot change it.
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 0);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Interest

        // Returns a DataSet filled before the method returns, so unlike the reader methods it
        // leaves no open connection for the caller to close. Omitting categoryId leaves
        // @category_id off the call, which lets the procedure decide what to return.
        public DataSet InterestCategoryGet(int? categoryId = null)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.fc_inq_interest_category_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @onBoard_ind is fixed at 1 here, the opposite constant from the one
                // TestScoreDelete sends.
                _db.AddInParameter(cmd, "@onBoard_ind", DbType.Int32, 1);

                if (categoryId.HasValue)
                {
                    _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId.Value);
                }

                return (DataSet)_db.ExecuteDataSet(cmd);
            }
        }

        public int InterestCategorySave(IInterestCategory category)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.fc_inq_interest_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // An unset CategoryId leaves @category_id off the call. When it is set, the
                // integer is declared as DbType.String and converted by the provider.
                if (category.CategoryId != null)
                {
                    _db.AddInParameter(cmd, "@category_id", DbType.String, category.CategoryId.Value);
                }

                _db.AddInParameter(cmd, "@category", DbType.String, category.CategoryName);

                // The inactive flag is added only when true, so a false value is never sent; the
                // procedure then sees no @category_inactive at all.
                if (category.Inactive)
                {
                    _db.AddInParameter(cmd, "@category_inactive", DbType.Boolean, cNull.GetNull(category.Inactive));
                }

                // Sort order is likewise sent only when present; a null SortOrder omits the
                // parameter instead of passing NULL.
                if (category.SortOrder != null)
                {
                    _db.AddInParameter(cmd, "@category_sort", DbType.Int32, cNull.GetNull(category.SortOrder.Value));
                }

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, category.last_modify_user_id);

                // The procedure returns the category id through this output parameter. It is read
                // after execution and converted with Convert.ToInt32, which throws if it comes
                // back as DBNull.
                _db.AddOutParameter(cmd, "@return_category_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_category_id"));
            }
        }

        public void InterestCategoryDelete(IInterestCategory category)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.fc_inq_interest_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // Unlike the save, CategoryId is passed directly with no null check or cNull
                // helper.
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, category.CategoryId);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, category.last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Always sends every field, unlike InterestCategorySave, which drops absent ones; the id
        // and sort order pass through cNull.GetNull.
        public int InterestSave(IInterest interest)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.fc_inq_interest_single_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(cmd, "@interest_id", DbType.String, cNull.GetNull(interest.InterestId));
                // CategoryId is declared as DbType.String, as in InterestCategorySave, so the
                // provider converts the value.
                _db.AddInParameter(cmd, "@category_id", DbType.String, interest.CategoryId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, interest.InterestName);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(interest.SortOrder));
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, interest.Inactive);
                _db.AddInParameter(cmd, "@adm_ind", DbType.Boolean, interest.AdmInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, interest.last_modify_user_id);

                // The interest id comes back through this output parameter and is read after
                // ExecuteNonQuery, so a DBNull result throws InvalidCastException at the
                // conversion.
                _db.AddOutParameter(cmd, "@return_interest_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);

                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_interest_id"));
            }
        }

        public void InterestDelete(IInterest interest)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.fc_inq_interest_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                // InterestId is sent as an Int32 directly, without the cNull.GetNull step used by
                // InterestSave.
                _db.AddInParameter(cmd, "@interest_id", DbType.Int32, interest.InterestId);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, interest.last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Saves a new ordering for many interests in one call; sortXML is declared as
        // DbType.String rather than DbType.Xml, so no XML typing is applied on the client side.
        public void InterestSortSave(string sortXML, int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.adm_interest_sort"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@sort_xml", DbType.String, sortXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region Schedule
        // Stores one integer view preference per user and school; the value is passed through
        // unchanged, with no range check here.
        public void ScheduleViewPreferenceSave(int userId, int viewPrefernce)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_schedule_view_preference_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@schedule_view_preference", DbType.Int32, viewPrefernce);


                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Prospect Checklist Files

        // Lists submitted checklist files across the whole school; ProspectChecklistFilesDetailGet
        // narrows to a single prospect instance.
        public IDataReader ProspectChecklistFilesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_submitted_file_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ProspectChecklistFilesDetailGet(int prospectInstanceId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Processes the uploaded files and returns the procedure's result set in the same call.
        // The caller must read and dispose the reader, because the procedure's output comes back
        // through it rather than through a return value.
        public IDataReader ProspectChecklistFilesProcess(int prospectInstanceId, int loggedInUserId, string filesXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_prospect_checklist_upload_process"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                // filesXml is declared as DbType.String rather than Xml, matching
                // InterestSortSave, and is passed through unchecked.
                _db.AddInParameter(cmd, "@files_xml", DbType.String, filesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region Connect EE

        // Returns the stored field mappings for the current school as an open reader;
        // EEConnectMappingsSave writes the same mappings back as one XML document.
        public IDataReader EEConnectMappingsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_mappings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        public void EEConnectMappingsSave(string mappingXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_mappings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The whole mapping set travels as one typed XML parameter, so the procedure
                // receives every mapping in a single call.
                _db.AddInParameter(cmd, "@mapping_xml", DbType.Xml, mappingXML);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // Sends users, addresses, address deletions, contacts and relationships as five XML
        // documents in one procedure call, so the whole sync goes to the database in a single
        // round trip.
        public void EEConnectUserSync(string userXML, string addressXML, string addressDeleteXML, 
            string contactXML, string relationshipXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.connect_EE_user_save"))
            {
                // The timeout is raised to 600 seconds from the ADO.NET default of 30, because one
                // call carries the entire user sync and can run far longer than the other
                // procedures here.
                cmd.CommandTimeout = 600;

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_xml", DbType.Xml, userXML);
                _db.AddInParameter(cmd, "@address_xml", DbType.Xml, addressXML);
                _db.AddInParameter(cmd, "@address_delete", DbType.Xml, addressDeleteXML);
                _db.AddInParameter(cmd, "@contact_xml", DbType.Xml, contactXML);
                _db.AddInParameter(cmd, "@relationship_xml", DbType.Xml, relationshipXML);

                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion


    }
}
