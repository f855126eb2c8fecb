/*
 * Wraps each content-manager operation in one stored-procedure call on the shared _db database
 * object. The operations cover affinity groups and members, annual fund items, audio categories,
 * polls, and trivia groups, questions and photos. Each method builds a command from
 * strSchemaPrefix plus a procedure name, adds typed input parameters (usually the provider's
 * SchoolId first), runs the command and disposes it when its using block ends. Reads come back
 * either as an IDataReader, which the caller must close, or as a fully loaded DataSet. Saves that
 * create rows return the key from an output parameter that is read after execution. The methods
 * keep no state between calls beyond SchoolId, the schema prefix and the database handle, so they
 * can be called in any order.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Runtime.Serialization.Formatters.Binary;

using quateBex.nDalInterfaces;
using quateBex.nProvider;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex
{
    /// <summary>
    /// The concrete SqlDb class used to actuall manipulate the Sql database.
    /// </summary>
    public partial class cSqlDataProvider : cSqlDataProviderBase,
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
        // Prefix of the stored procedure names and size of the numeric output parameters used below.
        private const string strSchemaPrefix = "dbo.";
        private const int DEFAULT_NUMERIC_SIZE = 4;

        #region IDbDataProviderForAffinity Members

        // Inserts or updates an affinity group and returns its key. The key that identifies the
        // row is the categoryId argument, not anything held inside category. The resulting key
        // comes back through the @return_id output parameter, which is only readable after
        // ExecuteNonQuery has run.
        public int AffinityCategorySave(int loggedInUserId, int categoryId, IAffinityCategory category)
        {
            // The output value is read and converted before the using block ends. Reading it must
            // stay inside the block, because the command is disposed on exit.
            using (DbCommand cmd = _db.GetStoredProcCommand( strSchemaPrefix + "cm_affinity_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                // @preview_url is always sent as a database null, so no preview address is ever
                // stored through this call.
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // IsPublic is sent as Int16 while PublicGroupInd is sent as Boolean. The two flags
                // travel as separate parameters, and each keeps its own type.
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                // All role restrictions travel together as one XML string, so the whole set goes
                // to the procedure in a single call.
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // The content type is fixed to ContentEnum.Ministry365. AffinityCategoryDelete
                // sends the same value, so a group saved here is addressed under the same content
                // type when it is deleted.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.Ministry365);
                _db.AddOutParameter(cmd, "@return_id", System.Data.DbType.Int32, DEFAULT_NUMERIC_SIZE);
                _db.ExecuteNonQuery(cmd);
                // If the procedure leaves @return_id as a database null, Convert.ToInt32 throws an
                // InvalidCastException instead of returning a key.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes the affinity group with the given key. The group is matched by the current
        // school and the same Ministry365 content id used when saving. Nothing is returned, so the
        // caller cannot tell from this call whether a row existed.
        public void AffinityCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_group_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@affinity_group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.Ministry365);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Reads one affinity group through the vAffinity procedure. The command is disposed when
        // the method returns, but the reader it produced stays open. The caller owns that reader
        // and must close or dispose it to release the connection behind it.
        public IDataReader AffinityGet(int groupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "vAffinity"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Lists the members of one affinity group, keyed by the current school and the group id.
        // Rows come back as an open reader that the caller must close.
        public IDataReader AffinityManageGet(int groupId, int dateFilter)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_members"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@affinity_group_id", DbType.Int32, groupId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves a group's member ordering in one round trip, carried as a single XML string. The
        // call is keyed by group id and the modifying user only; no school id is sent with it.
        public void SaveAffinitySortOrder(int loggedInUserId, int groupId, string listXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_sort_save"))
            {
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@list_xml", DbType.String, listXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Saves the members of a group from one XML string, scoped to the current school. Building
        // the XML is left to the caller, and the procedure parses it. Any number of members
        // therefore goes over in a single call.
        public void SaveAffinityMember(int loggedInUserId, int groupId, string affinityXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_member_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@member_xml", DbType.String, affinityXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        // Saves an affinity member's bio. Unlike the other saves, it returns the rows the
        // procedure selects as a reader rather than reading back an output key, so the caller must
        // close that reader. The group comes from affinity.CategoryId and the member from
        // affinity.Id.
        public IDataReader AffinityBioSave(int loggedInUserId, IAffinity affinity)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, affinity.CategoryId);
                _db.AddInParameter(cmd, "@Affinityid", DbType.Int32, affinity.Id);
                _db.AddInParameter(cmd, "@bio", DbType.String, affinity.Bio);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Deletes one affinity member, identified by its id together with the group id and the
        // current school.
        public void AffinityItemDelete(int loggedInUserId, int id, int groupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_affinity_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@Affinityid", DbType.Int32, id);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        #endregion

        #region IDbDataProviderForAnnualFund Members

        // Reads annual fund items through the vAnnualFund procedure. Note that groupId is sent
        // under the procedure's @id parameter name, not @group_id.
        public IDataReader AnnualFundItemsViewPC(int groupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "vAnnualFund"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, groupId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns one filtered page of annual fund categories. Only the filters the caller
        // actually supplies are added to the command. For example, search "" with rowsPerPage 20
        // and pageNumber null sends @school_id, @user_id and @rows_per_page = 20, and nothing
        // else.
        public IDataReader AnnualFundCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "pm_get_annualfunds"))
            {
                // common to all cm calls
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // @user_id goes with @school_id on every list call in this file, whatever filters
                // follow.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

                // allow null values -> false positives can mess up the filter
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);

                // paging parameters are optional
                if (rowsPerPage != null)
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);

                // Page number and page size are checked independently. Either can be sent without
                // the other, and the procedure decides what a lone one means.
                if (pageNumber != null)
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);

                // Any parameter left out above takes the default the stored procedure declares for
                // it. If the procedure declares no default for an omitted parameter, the call
                // fails.
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion
        #region IDbDataProviderForAudio Members
        // Follows the same optional search and paging pattern as AnnualFundCategoryList, plus a
        // fixed AlbumAudio content id. For example, search "choir" with rowsPerPage null and
        // pageNumber 2 sends @cat_name "choir", @page_number 2 and @content_id, with no
        // @rows_per_page.
        public IDataReader AudioCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "pm_get_pva"))
            {
                // common to all cm calls
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // The user id is sent unconditionally, just like the school id.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

                // allow null values -> false positives can mess up the filter
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);

                // paging parameters are optional
                if (rowsPerPage != null)
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);

                // A null pageNumber leaves @page_number off the command entirely; it does not send
                // a database null.
                if (pageNumber != null)
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);

                // The content id is always added, unlike the optional filters above it.
                // Stored-procedure parameters are bound by name, so adding it after the optional
                // ones does not shift anything.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, cEnum.ContentEnum.AlbumAudio);

                // The returned reader is open, and the caller must close it.
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one audio category through the generic cm_category_view procedure. The AlbumAudio
        // content id, together with the school and category id, selects which category row is
        // read.
        public IDataReader AudioCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_category_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AlbumAudio);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates an audio category through cm_category_save and returns the key from
        // @return_id. That procedure takes photo sizing fields as well, so every one of them is
        // sent here with a fixed value.
        public int AudioCategorySave(int loggedInUserId, int categoryId, IAudioCategory category)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_category_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AlbumAudio);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@long_description_ind", DbType.Int32, category.LongDescriptionInd);
                _db.AddInParameter(cmd, "@feed_ind", DbType.Int32, category.FeedInd);
                // @max_photo is always 0, and all six height and width limits below are always
                // database nulls. None of them can be set through this method.
                _db.AddInParameter(cmd, "@max_photo", DbType.Int32,0);
                _db.AddInParameter(cmd, "@standard_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@standard_max_width", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_height", DbType.Int32,DBNull.Value);
                _db.AddInParameter(cmd, "@zoom_max_width", DbType.Int32,DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_height", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@thumb_max_width", DbType.Int32,DBNull.Value);
                // The title, caption and description flags come from the category and are sent as
                // Int32, like the long-description and feed flags above.
                _db.AddInParameter(cmd, "@photo_title_ind", DbType.Int32,category.TitleInd);
                _db.AddInParameter(cmd, "@photo_caption_ind", DbType.Int32,category.CaptionInd);
                _db.AddInParameter(cmd, "@photo_description_ind", DbType.Int32,category.DescriptionInd);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@preview_url", DbType.String, System.DBNull.Value);
                // PublicGroupInd goes as Boolean and IsPublic as Int16, the same pairing used for
                // affinity groups.
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                _db.AddOutParameter(cmd, "@return_id", System.Data.DbType.Int32, DEFAULT_NUMERIC_SIZE);
                _db.ExecuteNonQuery(cmd);
                // Convert.ToInt32 throws if @return_id comes back as a database null, so a missing
                // key surfaces as an exception rather than a number.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes an audio category under the AlbumAudio content id and records the modifying
        // user. It returns a reader over whatever the procedure selects, so the caller must close
        // it even if the rows are ignored.
        public System.Data.IDataReader AudioCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_album_category_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, (int)cEnum.ContentEnum.AlbumAudio);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #region IDbDataProviderForPoll

        // Returns one page of poll categories, using the same optional search and paging
        // parameters as the other list calls, with the content id fixed to Poll.
        public IDataReader PollCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "pm_get_poll"))
            {
                // common to all cm calls
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // The user id is always sent, while @cat_name below is only added for a non-empty
                // search.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

                // allow null values -> false positives can mess up the filter
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);

                // paging parameters are optional
                if (rowsPerPage != null)
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);

                if (pageNumber != null)
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);

                // The Poll content id is added on every call, after the optional filters.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, cEnum.ContentEnum.Poll);

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads the polls of one group into a DataSet. Every result set the procedure returns is
        // read in full, so nothing stays open for the caller to close. Only groupId and
        // includeQuestions vary. @poll_id and @include_groups are always database nulls, @viewer
        // is always 1 and @onlyShowPublic is always 0.
        public DataSet PollList(int loggedInUserId, int groupId, int includeQuestions)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "vPoll"))
            {
                // common to all cm calls
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@poll_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@viewer", DbType.Int32, 1);
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Int32, 0);
                _db.AddInParameter(cmd, "@include_groups", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@include_questions", DbType.Int32, includeQuestions);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Records one answer to a poll. It returns the pollId it was given, not a key produced by
        // the database, so the return value cannot show whether a row was written.
        // @response_number is always sent as a database null.
        public int PollResponseSave(int loggedInUserId, int pollId, int answerNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_poll_response_save"))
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
        #region IDbDataProviderForTrivia Members

        // Returns one page of trivia groups with the same optional search and paging parameters,
        // and the content id fixed to Trivia.
        public IDataReader TriviaCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "pm_get_trivia"))
            {
                // common to all cm calls
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // As in every list call here, the user id goes with the school id on every call.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

                // allow null values -> false positives can mess up the filter
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);

                // paging parameters are optional
                if (rowsPerPage != null)
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);

                if (pageNumber != null)
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);

                // The Trivia content id is always added, whichever optional filters were supplied.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, cEnum.ContentEnum.Trivia);

                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one trivia group by id within the current school, through cm_trivia_group_view.
        // The returned reader must be closed by the caller.
        public IDataReader TriviaCategoryView(int groupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates a trivia group from plain arguments rather than an interface object.
        // groupId is nullable and is passed through as given. The resulting key is read from
        // @return_id after execution.
        public int TriviaCategorySave(int? groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@description", DbType.String, description);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, usedIn);
                _db.AddInParameter(cmd, "@photoInd", DbType.Boolean, photoInd);                
                // previewUrl is passed as given here, whereas the affinity and audio category
                // saves always send a database null for @preview_url.
                _db.AddInParameter(cmd, "@preview_url", DbType.String, previewUrl);
                _db.AddInParameter(cmd, "@answer_max", DbType.Int32, answerMax);
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, publicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddOutParameter(cmd, "@return_id", System.Data.DbType.Int32, DEFAULT_NUMERIC_SIZE);
                _db.ExecuteNonQuery(cmd);
                // The key is converted inside the using block, before the command is disposed.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes a trivia group through cm_trivia_group_delete_p3, keyed by school and group id,
        // and records the modifying user.
        public void TriviaCategoryDelete(int groupId, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_group_delete_p3"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.String, lastModifyUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Loads a trivia group's items into a DataSet. All result sets are read before returning,
        // so the caller holds no open reader. SchoolId here is the same property the other methods
        // reach through this.
        public DataSet TriviaItemsViewPC(int groupId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "vTrivia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        #endregion
        #region IDbDataProviderForTrivia_Questions Members

        // Inserts or updates a trivia question and returns the key from @return_id. Group
        // membership and the answer list each travel as one XML string, so a question, its groups
        // and its answers are saved in a single call. The user id and the publish and expire dates
        // are nullable and are passed through as given.
        public int TriviaItemSave(int id, string select_groups_xml, string question, string answers_xml, int? last_modify_user_id, DateTime? date_publish, DateTime? date_expire) {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                // select_groups_xml lists the groups the question belongs to. Its format is fixed
                // by the procedure that parses it.
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, select_groups_xml);
                _db.AddInParameter(cmd, "@question", DbType.String, question);
                _db.AddInParameter(cmd, "@answers_xml", DbType.String, answers_xml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(cmd, "@date_publish", DbType.DateTime, date_publish);
                _db.AddInParameter(cmd, "@date_expire", DbType.DateTime, date_expire);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, DEFAULT_NUMERIC_SIZE);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        #endregion
        #region IDbDataProviderForTriviaPhoto Members

        // Saves one trivia photo record and returns the key read from the @id output parameter.
        // @id is a separate parameter from the @pk and @photo_id inputs. This call sends no school
        // id.
        public int TriviaItemPhotoSave(int pk, int photo_id, int image_context_id, string orientation, int sort_order, string large_file_name, string caption, int? large_width, int? large_height)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_photo_save"))
            {
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                _db.AddInParameter(cmd, "@photo_id", DbType.Int32, photo_id);
                _db.AddInParameter(cmd, "@image_context_id", DbType.Int32, image_context_id);
                _db.AddInParameter(cmd, "@orientation", DbType.String, orientation);
                // The C# argument names differ from the procedure's parameter names: sort_order
                // maps to @sortorder and large_file_name to @large_filename. Only the procedure's
                // names have to match.
                _db.AddInParameter(cmd, "@sortorder", DbType.Int32, sort_order);
                _db.AddInParameter(cmd, "@large_filename", DbType.String, large_file_name);
                _db.AddInParameter(cmd, "@caption", DbType.String, caption);
                // The large width and height are nullable ints, passed as given.
                _db.AddInParameter(cmd, "@large_width", DbType.Int32, large_width);
                _db.AddInParameter(cmd, "@large_height", DbType.Int32, large_height);
                _db.AddOutParameter(cmd, "@id", System.Data.DbType.Int32, DEFAULT_NUMERIC_SIZE);
                _db.ExecuteNonQuery(cmd);
                // The key is converted from @id, so a database null there makes Convert.ToInt32
                // throw.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@id"));
            }
        }

        // Deletes trivia photo records identified only by the large file name. No school id or
        // record key is sent.
        public void TriviaItemPhotoDelete(string large_file_name)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand(strSchemaPrefix + "cm_trivia_photo_delete"))
            {
                _db.AddInParameter(cmd, "@large_filename", DbType.String, large_file_name);
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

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
    }
}
