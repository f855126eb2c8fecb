/*
 * Runs the school platform's data access for user file uploads, site search, featured search links
 * and text-message notification settings, with each method mapped onto one stored procedure. Each
 * method asks the shared _db object from the base provider for a stored-procedure command, adds
 * named input parameters, and then returns a data reader, runs the command without a result, or
 * reads a single scalar value. Most calls add the provider's SchoolId, so one provider instance
 * works for one school at a time. The exceptions are the notification device save, activate and
 * status-save calls, which take the school from the device object, and two lookups that send no
 * school at all. The methods keep no state between calls and need no particular call order. A
 * reader returned by a method stays open after the command is disposed, and the caller must close
 * it.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Net;
using System.Net.Mail;
using System.Messaging;
using System.Security;
using System.Security.Cryptography;
using System.Xml.Xsl;
using System.Transactions;
using System.Xml;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, nDalInterfaces.IDbDataProvider
                                           , nDalInterfaces.IDbDataProviderForAthletics
                                           , nDalInterfaces.IDbDataProviderForAuthorization
                                           , nDalInterfaces.IDbDataProviderForCalendar
                                           , nDalInterfaces.IDbDataProviderForAddress
                                           , nDalInterfaces.IDbDataProviderForEducation
                                           , nDalInterfaces.IDbDataProviderForEmergencyContact
                                           , nDalInterfaces.IDbDataProviderForMedia
                                           , nDalInterfaces.IDbDataProviderForOccupation
                                           , nDalInterfaces.IDbDataProviderForPhone
                                           , nDalInterfaces.IDbDataProviderForRelationship
                                           , nDalInterfaces.IDbDataProviderForRole
                                           , nDalInterfaces.IDbDataProviderForSchoolInfo
                                           , nDalInterfaces.IDbDataProviderForSecurity
                                           , nDalInterfaces.IDbDataProviderForUser
                                           , nDalInterfaces.IDbDataProviderForVendor
                                           , nDalInterfaces.IDbDataProviderForCM
                                           , nDalInterfaces.IDbDataProviderForCMPhoto
                                           , nDalInterfaces.IDbDataProviderForAudio
                                           , nDalInterfaces.IDbDataProviderForVideo
                                           , nDalInterfaces.IDbDataProviderForPoll
                                           , nDalInterfaces.IDbDataProviderForTrivia
                                           , nDalInterfaces.IDbDataProviderForListManager
                                           , nDalInterfaces.IDbDataProviderForPushpage
                                           , nDalInterfaces.IDbDataProviderForStyle
                                           , nDalInterfaces.IDbDataProviderForUserFiles
                                           , nDalInterfaces.IDbDataProviderForGroups
                                           , nDalInterfaces.IDbDataProviderForNotification
                                           , nDalInterfaces.IDbDataProviderForSearch
                                           , nDalInterfaces.IDbDataProviderForAssignment
                                           , nDalInterfaces.IDbDataProviderForPortal
                                           , nDalInterfaces.IDbDataProviderForPerformanceHistory
                                           , nDalInterfaces.IDbDataProviderForMessagePodium
                                           , nDalInterfaces.IDbDataProviderForMessage
                                           , nDalInterfaces.IDbDataProviderForText
                                           , nDalInterfaces.IDbDataProviderForNews
                                           , nDalInterfaces.IDbDataProviderForEvents
                                           , nDalInterfaces.IDbDataProviderForMobile
                                           , nDalInterfaces.IDbDataProviderForSchedule
                                           , nDalInterfaces.IDbDataProviderForAnnouncement
                                           , nDalInterfaces.IDbDataProviderForFormsCommerce
                                           , nDalInterfaces.IDbDataProviderForDirectory
                                           , nDalInterfaces.IDbDataProviderForAttendance
                                           , nDalInterfaces.IDbDataProviderForLink
                                           , nDalInterfaces.IDbDataProviderForDownload
                                           , nDalInterfaces.IDbDataProviderForImpersonate
                                           , nDalInterfaces.IDbDataProviderForWhConsole
                                           , nDalInterfaces.IDbDataProviderForP3Engine
                                           , nDalInterfaces.IDbDataProviderForGradeBook
                                           , nDalInterfaces.IDbDataProviderForReport
                                           , nDalInterfaces.IDbDataProviderForDV
                                           , nDalInterfaces.IDbDataProviderForAssignmentType
                                           , nDalInterfaces.IDbDataProviderForGrading
                                           , nDalInterfaces.IDbDataProviderForDataDirect
                                           , nDalInterfaces.IDbDataProviderForSyllabus
                                           , nDalInterfaces.IDbDataProviderForGradingRubric
                                           , nDalInterfaces.IDbDataProviderForExpectations
                                           , nDalInterfaces.IDbDataProviderForNewsComment
                                           , nDalInterfaces.IDbDataProviderForTopic
                                           , nDalInterfaces.IDbDataProviderForBroadcast
                                           , nDalInterfaces.IDbDataProviderForOfficialNote
                                           , nDalInterfaces.IDbDataProviderForWidget
                                           , nDalInterfaces.IDbDataProviderForPageEngine
                                           , nDalInterfaces.IDbDataProviderForDiscussion
                                           , nDalInterfaces.IDbDataProviderForAdmissions
                                           , nDalInterfaces.IDbDataProviderForRssReader
                                           , nDalInterfaces.IDbDataProviderForGuidedTour
                                           , nDalInterfaces.IDbDataProviderForOnlineSignup
                                           , nDalInterfaces.IDbDataProviderForOnlineApplication
                                           , nDalInterfaces.IDbDataProviderForList
                                           , nDalInterfaces.IDbDataProviderForFaq
                                           , nDalInterfaces.IDbDataProviderForOffer
                                           , nDalInterfaces.IDbDataProviderForContent
                                           , nDalInterfaces.IDbDataProviderForFormContentType
                                           , nDalInterfaces.IDbDataProviderForAffinity
                                           , nDalInterfaces.IDbDataProviderForAnnualFund
                                           , nDalInterfaces.IDbDataProviderForBusinessIndex
                                           , nDalInterfaces.IDbDataProviderForSchool
                                           , nDalInterfaces.IDbDataProviderForResourceBoard
                                           , nDalInterfaces.IDbDataProviderForEmergencyBulletin
                                           , nDalInterfaces.IDbDataProviderForPlayingField
                                           , nDalInterfaces.IDbDataProviderForMonitorTeam
                                            , nDalInterfaces.IDbDataProviderForEnrollment
                                            , nDalInterfaces.IDbDataProviderForIntermediateLM
                                            , nDalInterfaces.IDbDataProviderForLearningProfile
                                            , nDalInterfaces.IDbDataProviderForAssessment
                                            , nDalInterfaces.IDbDataProviderForEnrollmentContract
                                            , nDalInterfaces.IDbDataProviderForAward
                                            , nDalInterfaces.IDbDataProviderForAdmissionsTest
                                            , nDalInterfaces.IDbDataProviderForScheduleMaker
                                            , nDalInterfaces.IDbDataProviderForDuplicateUsers
                                            , nDalInterfaces.IDbDataProviderForLogging
                                            , nDalInterfaces.IDbDataProviderForBulletinBoard
                                            , nDalInterfaces.IDbDataProviderForAppTester
                                            , nDalInterfaces.IDbDataProviderForAdmChecklist
                                            , nDalInterfaces.IDbDataProviderForInquiry
                                            , nDalInterfaces.IDbDataProviderForPeopleFinder
                                            , nDalInterfaces.IDbDataProviderForAssignmentCenter
                                            , nDalInterfaces.IDbDataProviderForGroupPageAccess
                                            , nDalInterfaces.IDbDataProviderForScoreboardSettings
                                            , nDalInterfaces.IDbDataProviderForTestScores
                                            , nDalInterfaces.IDbDataProviderForInterests
                                            , nDalInterfaces.IDbDataProviderForProspectChecklist
                                            , nDalInterfaces.IDbDataProviderPreferenceSetting
                                            , nDalInterfaces.IDbDataProviderForAdmProcessFile
                                            , nDalInterfaces.IDbDataProviderForEEConnect
                                            , nDalInterfaces.IDbDataProviderForAdmNeedsChecklist
                                            , nDalInterfaces.IDbDataProviderForVenue
                                            , nDalInterfaces.IDbDataProviderForSchoolForm
                                            , nDalInterfaces.IDbDataProviderForMedical
                                            , nDalInterfaces.IDbDataProviderForTransferSchool
                                            , nDalInterfaces.IDbDataProviderForGoogleApi
                                            , nDalInterfaces.IDbDataProviderForPersonnelTypes
                                            , nDalInterfaces.IDbDataProviderForRegister
                                            , nDalInterfaces.IDbDataProviderForDorm
                                            , nDalInterfaces.IDbDataProviderForFinancials
                                            , nDalInterfaces.IDbDataProviderForPaymentServices
                                            , nDalInterfaces.IDbDataProviderForCustomFields
                                            , nDalInterfaces.IDbDataProviderForLti
                                            , nDalInterfaces.IDbDataProviderForConduct
                                            , nDalInterfaces.IDbDataProviderForFilterableViews
                                            , nDalInterfaces.IDbDataProviderForAdvisory
                                            , nDalInterfaces.IDbDataProviderForConnectRE
                                            , nDalInterfaces.IDbDataProviderForBackgroundJobs
                                            , nDalInterfaces.IDbDataProviderForAdmProfileSettings
                                            , nDalInterfaces.IDbDataProviderForSmartTuition
                                            , nDalInterfaces.IDbDataProviderForSsatb
    {
        #region nDalInterfaces.IDbDataProviderForUserFiles Members

        /// <summary>
        /// Deletes the user file upload job.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="lastModifyID">Last modify ID.</param>

        public void UserFileUploadJobDelete(int jobID, int lastModifyID)
        {
            // Uses the Enterprise Library pattern followed by every method here:
            // GetStoredProcCommand builds a command whose CommandType is StoredProcedure, and the
            // using block disposes that command when the method leaves, whether the procedure
            // succeeds or throws.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_upload_job_delete"))
            {
                // The school comes from the inherited SchoolId property rather than from a
                // parameter, so the job ID is always sent together with the school this provider
                // currently serves.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@upload_job_id", DbType.Int32, jobID);
                // The user making the change goes to @modify_user_id. The file-detail delete uses
                // the same name, but the search and notification procedures below expect
                // @last_modify_user_id, so copy the name from the matching procedure when adding a
                // call.
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, lastModifyID);

                // Nothing is caught here, so a database error reaches the caller as an exception
                // after the command has been disposed.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Gets the processed job.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <returns></returns>
        public IDataReader UserFileUploadGetProcessedJob(int jobID, int fileID, int viewerID)
        {
            // Reads one job's history detail. Four values are sent and none is checked here, so
            // zero or negative IDs reach the procedure unchanged.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_upload_job_history_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The file ID and the job ID are both sent. Parameters are bound by name, so their
                // order in this code does not matter to the procedure.
                _db.AddInParameter(dbCommand, "@user_file_id", DbType.Int32, fileID);
                _db.AddInParameter(dbCommand, "@upload_job_id", DbType.Int32, jobID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                // Returning inside the using block disposes only the command. The reader returned
                // by ExecuteReader stays open, and the caller owns it and must close it to release
                // the connection it holds.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// This method gets the profile channel
        /// </summary>
        /// <param name="viewerID">viewer ID</param>
        /// <returns>Profile channel</returns>
        public IDataReader UserFileProfileChannelGet(bool viewAll, int userID, int viewerID)
        {
            // Despite its short name, vFile is run as a stored procedure, because
            // GetStoredProcCommand sets the command type. The file owner's ID and the ID of the
            // person viewing are sent as separate values.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vFile"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The viewAll flag is sent as a bit beside the two user IDs. Any effect it has on
                // which files come back is decided inside the procedure.
                _db.AddInParameter(dbCommand, "@view_all", DbType.Boolean, viewAll);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// This method gets the portal channel
        /// </summary>
        /// <param name="folderList">The folder list.</param>
        /// <param name="numberOfItems">The number of items.</param>
        /// <param name="viewAll">True for user files they can view for all.</param>
        /// <param name="viewerID">The viewer ID.</param>
        /// <returns></returns>
        public IDataReader UserFilePortalChannelGet(string folderList, int numberOfItems, bool viewAll, int viewerID)
        {
            // Builds the portal listing from a folder list and an item count rather than from a
            // single user, and shares the school, view-all and viewer values with the profile call
            // above.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vFilePortal"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The whole folder list travels as one string. Any splitting into separate folders
                // must happen in the procedure, so the caller's format has to match what
                // vFilePortal expects.
                _db.AddInParameter(dbCommand, "@user_folders", DbType.String, folderList);
                // The item count is forwarded as given. Zero or negative counts are not rejected
                // here.
                _db.AddInParameter(dbCommand, "@number_of_items", DbType.Int32, numberOfItems);
                _db.AddInParameter(dbCommand, "@view_all", DbType.Boolean, viewAll);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                // The caller must close this reader once the portal rows have been read.
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// get all user files for the given user.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="viewerID">The viewer ID.</param>
        /// <returns></returns>
        public IDataReader UserFileGetFilesForUser(int userID, int viewerID)
        {
            // Returns a reader over every file detail row the procedure yields for userID, as seen
            // by viewerID. The caller closes it.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbCommand);
            }
        }


        /// <summary>
        /// Deletes the file detail.
        /// </summary>
        /// <param name="fileID">The file ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="lastModifyID">The last modify ID.</param>

        public void UserFileDeleteFileDetail(int fileID, int userId, int lastModifyID)
        {
            // Removes a single file detail. The owner's user ID is sent with the file ID, so both
            // values reach the procedure that performs the delete.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_detail_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_file_id", DbType.Int32, fileID);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                // No row count is read back, so the method cannot tell the caller whether any row
                // was actually removed.
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, lastModifyID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Adds the user file upload job status.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="fileXML">The file XML.</param>
        /// <param name="lastModifyID">Last modify ID.</param>

        public void UserFileUploadJobStatusSave(int jobID, string fileXML, int status, int lastModifyID)
        {
            // Records the status of an upload job together with an XML description of its files,
            // in one call per status change.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_upload_job_status_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // this._db and _db name the same inherited Database object; the prefix makes no
                // difference.
                this._db.AddInParameter(dbCommand, "@upload_job_id", DbType.Int32, jobID);
                // The file description is typed DbType.Xml, so SQL Server has to parse the string
                // as XML. Malformed text fails in the database and surfaces here as an exception.
                this._db.AddInParameter(dbCommand, "@user_file", DbType.Xml, fileXML);
                // The status number is passed through without any check. Its meaning is known only
                // to the procedure and to the callers that pick it.
                this._db.AddInParameter(dbCommand, "@job_status", DbType.Int32, status);
                _db.AddInParameter(dbCommand, "@modify_user_id", DbType.Int32, lastModifyID);

                this._db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Gets the file detail.
        /// </summary>
        /// <param name="fileID">The file ID.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="viewerID">The viewer ID.</param>
        /// <returns></returns>
        public IDataReader UserFileGetFileDetail(int fileID, int userID, int viewerID)
        {
            // Loads the editable detail of one file for the given owner and viewer. The caller
            // must close the returned reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.user_file_detail_edit_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_file_id", DbType.Int32, fileID);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

        #region nDalInterfaces.IDbDataProviderForSearch Members

        /// <summary>
        /// Gets the search results.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <param name="ContentType">Type of the content.</param>
        /// <param name="SearchXml">The search XML.</param>
        /// <returns></returns>
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml)
        {
            // This and the next two overloads all run dbo.search_advanced. Each longer overload
            // adds parameters to the shorter one's set, and a parameter that an overload leaves
            // out is not sent at all.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                // The search criteria are typed as a plain string here, while the upload status
                // and featured-link saves send their XML as DbType.Xml.
                _db.AddInParameter(sqlCmd, "@search", DbType.String, SearchXml);
                // The ContentType argument is bound to @content_id, which is also the name the log
                // and history calls use for the content filter.
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentType);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, UserID);

                // The caller owns this reader and must close it.
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search results.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <param name="ContentType">Type of the content.</param>
        /// <param name="SearchXml">The search XML.</param>
        /// <param name="SiteID">The site ID.</param>
        /// <returns></returns>
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteID)
        {
            // Same call as the three-argument overload, with a site ID added.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@search", DbType.String, SearchXml);
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentType);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, UserID);
                // SiteID is an int? handed to AddInParameter as it is, without the cNull.GetNull
                // call that the featured-link and notification methods put around their optional
                // values.
                _db.AddInParameter(sqlCmd, "@site_id", DbType.Int32, SiteID);

                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search results.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <param name="ContentType">Type of the content.</param>
        /// <param name="SearchXml">The search XML.</param>
        /// <param name="SiteID">The site ID.</param>
        /// <param name="application">The application.</param>
        /// <param name="ServerLevel">The server level. 1 - server, 2 - app content</param>
        /// <param name="ThisYearOnly">if set to <c>true</c> [this year only].</param>
        /// <returns></returns>
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteID, string application, int ServerLevel, bool ThisYearOnly)
        {
            // The fullest overload. It adds the application name, the server level and a
            // current-year flag to the site-scoped search.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@search", DbType.String, SearchXml);
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentType);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(sqlCmd, "@site_id", DbType.Int32, SiteID);
                _db.AddInParameter(sqlCmd, "@application", DbType.String, application);
                // The server level is forwarded without a range check, so any integer reaches the
                // procedure.
                _db.AddInParameter(sqlCmd, "@server_level", DbType.Int32, ServerLevel);
                // The year flag is sent as a bit. Narrowing the results to the current year
                // happens in the procedure.
                _db.AddInParameter(sqlCmd, "@this_year_only", DbType.Boolean, ThisYearOnly);

                // The caller owns this reader and must close it.
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search cron versions of the pages.
        /// </summary>
        /// <param name="hourToRun">The hour to run.</param>
        /// <returns></returns>
        public IDataReader SearchCrawlPagesGet(int hourToRun)
        {
            // This is the only procedure in the search section that receives no school ID. The
            // rows it returns are filtered by the run hour alone, as far as this method is
            // concerned.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_page_get"))
            {
                // The hour is not range-checked here, so any integer the scheduler supplies is
                // sent.
                _db.AddInParameter(sqlCmd, "@run_hour", DbType.Int32, hourToRun);
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Sets the search cron versions of the pages.
        /// </summary>
        /// <param name="TaskID">The task ID.</param>
        /// <param name="PageTitle">The page title.</param>
        /// <param name="PageData">The page data.</param>
        /// <param name="RoleID">The role ID.</param>
        public void SearchCrawlPageHtmlSet(int TaskID, string PageTitle, string PageData, int RoleID)
        {
            // Stores the fetched HTML of one crawl task for the current school, tagged with a role
            // ID.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_page_save"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@task_id", DbType.Int32, TaskID);
                // The page title is bound to @task_name, so the title is what the procedure stores
                // under the task's name column.
                _db.AddInParameter(sqlCmd, "@task_name", DbType.String, PageTitle);
                // The whole page body is sent as DbType.String, so large pages travel in a single
                // parameter value.
                _db.AddInParameter(sqlCmd, "@page_data", DbType.String, PageData);
                _db.AddInParameter(sqlCmd, "@role_id", DbType.Int32, RoleID);

                _db.ExecuteNonQuery(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the suggested words.
        /// </summary>
        /// <param name="Query">The query.</param>
        /// <param name="NumberResults">The number results.</param>
        /// <returns></returns>
        public IDataReader SuggestWordsGet(string Query, int NumberResults)
        {
            // Fetches autocomplete suggestions for a partial query.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_suggest"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@suggest", DbType.String, Query);
                // NumberResults goes to @num_return as a cap and is not validated here.
                _db.AddInParameter(sqlCmd, "@num_return", DbType.Int32, NumberResults);

                // The caller must close this reader once the suggestions have been read.
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Logs the search result.
        /// </summary>
        /// <param name="SearchString">The search string.</param>
        /// <param name="SearchXML">The search XML.</param>
        /// <param name="ContentID">The content ID.</param>
        /// <param name="NumberResults">The number results.</param>
        /// <param name="IPAddress">The IP address.</param>
        /// <param name="LastModifyUserID">Last modify user ID.</param>
        public void SearchResultsLog(string SearchString, string SearchXML, int ContentID, int NumberResults, string IPAddress, int LastModifyUserID)
        {
            // Writes one search-log entry: the search text, its XML form, the content type, the
            // result count and the client address.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_log_save"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@search_string", DbType.String, SearchString);
                _db.AddInParameter(sqlCmd, "@search_xml", DbType.String, SearchXML);
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentID);
                _db.AddInParameter(sqlCmd, "@search_results", DbType.Int32, NumberResults);
                // The IP address travels as a string, so whatever format the caller produces is
                // stored as given.
                _db.AddInParameter(sqlCmd, "@ip_address", DbType.String, IPAddress);
                // The modifying user is sent only when the ID is positive. For example, 57 adds
                // @last_modify_user_id = 57, while 0 or -1 leaves the parameter out entirely, so
                // the procedure runs without any value for it.
                if (LastModifyUserID > 0)
                {
                    _db.AddInParameter(sqlCmd, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                }
                // The log call returns nothing, so a failed insert reaches the caller only as an
                // exception.
                _db.ExecuteNonQuery(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search history.
        /// </summary>
        /// <param name="StartDate">The start date.</param>
        /// <param name="EndDate">The end date.</param>
        /// <param name="ContentID">The content ID.</param>
        /// <param name="searchString">The search string.</param>
        /// <param name="searchIndicator">The search indicator.</param>
        /// <returns></returns>
        public IDataReader SearchHistoryGet(DateTime StartDate, DateTime EndDate, int ContentID, string searchString, int searchIndicator)
        {
            // Reads logged searches for a date range and a content type, optionally narrowed by a
            // search string and an indicator.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_details_get"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                // Both bounds are typed DbType.Date, so only the date part is sent and any time of
                // day on StartDate or EndDate is dropped.
                _db.AddInParameter(sqlCmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(sqlCmd, "@end_date", DbType.Date, EndDate);
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentID);
                // Only the search string is wrapped in cNull.GetNull. The dates, the content ID
                // and the indicator are sent raw.
                _db.AddInParameter(sqlCmd, "@search_string", DbType.String, cNull.GetNull(searchString));
                _db.AddInParameter(sqlCmd, "@search_indicator", DbType.Int32, searchIndicator);

                // The caller owns this reader and must close it.
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search content types.
        /// </summary>
        /// <returns></returns>
        public IDataReader SearchContentTypesGet()
        {
            // Sends no parameters at all, not even the school, so the content-type list it returns
            // does not depend on SchoolId.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_content_types_get"))
            {
                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the search history graph.
        /// </summary>
        /// <param name="StartDate">The start date.</param>
        /// <param name="EndDate">The end date.</param>
        /// <param name="ContentID">The content ID.</param>
        /// <returns></returns>
        public IDataReader SearchHistoryGraphGet(DateTime StartDate, DateTime EndDate, int ContentID)
        {
            // Uses the same date and content inputs as SearchHistoryGet, minus the string and
            // indicator filters, and calls the grid-details procedure to feed a chart.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_grid_details_get"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                // As in SearchHistoryGet, DbType.Date removes any time-of-day part from both range
                // bounds.
                _db.AddInParameter(sqlCmd, "@start_date", DbType.Date, StartDate);
                _db.AddInParameter(sqlCmd, "@end_date", DbType.Date, EndDate);
                _db.AddInParameter(sqlCmd, "@content_id", DbType.Int32, ContentID);

                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// Gets the featured link search.
        /// </summary>
        /// <param name="SearchXml">The search XML.</param>
        /// <returns></returns>
        public IDataReader FeaturedLinkSearchGet(string SearchXml)
        {
            // Matches the search criteria against the featured links. The XML is sent as a plain
            // string, the same way as in SearchResultsGet.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.search_advanced_featured_link_search"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@search", DbType.String, SearchXml);

                return _db.ExecuteReader(sqlCmd);
            }

        }

        /// <summary>
        /// This method retrieves the featured links for the given priority settings and keywords
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="keywords">The keywords.</param>
        /// <returns></returns>
        public IDataReader FeaturedLinksGet(int userID, int priority, string keywords)
        {
            // Lists featured links by priority and keyword. Only the school, the priority and the
            // keywords are sent to the procedure.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_advanced_featured_links_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@priority", DbType.Int32, priority);
                // The keywords go through cNull.GetNull before being sent as @search_word, while
                // the priority is sent raw.
                _db.AddInParameter(dbCommand, "@search_word", DbType.String, cNull.GetNull(keywords));
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// This method saves the featured link priority
        /// </summary>
        /// <param name="priorityXML">The priority XML.</param>
        /// <param name="lastModifyUserID">Last modify user ID.</param>
        public void FeaturedLinksPrioritySave(string priorityXML, int lastModifyUserID)
        {
            // Saves featured-link priorities in bulk for the current school from a single XML
            // value.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_advanced_featured_link_priority_update"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The priority XML is typed DbType.Xml, so a string that is not well-formed XML is
                // rejected by the database.
                _db.AddInParameter(dbCommand, "links_priority", DbType.Xml, priorityXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserID);
                // The method does not report how many links were updated; failures arrive as
                // exceptions.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// This method deletes a featured link
        /// </summary>
        /// <param name="featuredLinkID">The featured link ID.</param>
        /// <param name="lastModifyUserID">Last modify user ID.</param>
        public void FeaturedLinkDelete(int featuredLinkID, int lastModifyUserID)
        {
            // Deletes one featured link, identified by its link ID within the current school.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_advanced_featured_link_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "search_link_id", DbType.Int32, featuredLinkID);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// This method retrieves a featured link
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="featuredLinkID">The featured link ID.</param>
        /// <returns></returns>
        public IDataReader FeaturedLinkGet(int userID, int featuredLinkID)
        {
            // Reads a single featured link by its link ID within the current school. The caller
            // must close the returned reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_advanced_featured_link_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@search_link_id", DbType.Int32, featuredLinkID);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// This method saves the featured link to the system.
        /// </summary>
        /// <param name="featuredLink">The featured link.</param>
        /// <param name="lastModifyUserID">Last modify user ID.</param>
        public void FeaturedLinkSave(quateBex.nBusObjInterfaces.nSearch.IFeaturedLink featuredLink, int lastModifyUserID)
        {
            // One procedure handles every featured-link save. The link's ID is passed through
            // cNull.GetNull, and the keywords, texts, URL and priority come straight from the
            // featuredLink object.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.search_advanced_featured_link_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "search_link_id", DbType.Int32, cNull.GetNull(featuredLink.FeaturedLinkID));
                // The keyword list is typed DbType.Xml, so KeywordXML must hold well-formed XML or
                // the database rejects it.
                _db.AddInParameter(dbCommand, "search_words", DbType.Xml, featuredLink.KeywordXML);
                _db.AddInParameter(dbCommand, "short_description", DbType.String, featuredLink.ShortDescription);
                _db.AddInParameter(dbCommand, "description", DbType.String, featuredLink.Description);
                _db.AddInParameter(dbCommand, "link_url", DbType.String, featuredLink.Url);
                // The priority is sent as the object holds it, with no range check here.
                _db.AddInParameter(dbCommand, "priority", DbType.Int32, featuredLink.Priority);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserID);

                _db.ExecuteNonQuery(dbCommand);
            }

        }

        /// <summary>
        /// Gets the notification device text.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <returns></returns>
        public IDataReader NotificationDeviceText(int UserID)
        {
            // Reads the current user's text-message device. The device type is fixed to
            // eDeviceType.Text whatever the caller wants.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, UserID);
                // The enum value is cast to int because the procedure takes the device type as an
                // integer.
                _db.AddInParameter(sqlCmd, "@device_type_id", DbType.Int32, (int)eDeviceType.Text);

                // The caller must close this reader.
                return _db.ExecuteReader(sqlCmd);
            }
        }

        /// <summary>
        /// Gets the notification device country.
        /// </summary>
        /// <returns></returns>
        public IDataReader NotificationDeviceCountry()
        {
            // Lists the countries available for the device setup screens for the current school.
            // The caller closes the returned reader.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_country"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(sqlCmd);
            }
        }

        /// <summary>
        /// Gets the notification device provider.
        /// </summary>
        /// <param name="CountryCode">The country code.</param>
        /// <returns></returns>
        public IDataReader NotificationDeviceProvider(string CountryCode)
        {
            // Lists the carriers for one country code. The code is passed as a string exactly as
            // given.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_carrier"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@country_code", DbType.String, CountryCode);

                return _db.ExecuteReader(sqlCmd);
            }
        }

        /// <summary>
        /// Saves the notification device.
        /// </summary>
        /// <param name="Device">Device.</param>
        /// <returns></returns>
        public string NotificationDeviceSave(nBusObjInterfaces.nNotification.iNotificationDevice Device)
        {
            // Saves a text device and returns one value read back from the procedure as a string.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_save"))
            {
                // The school and user IDs come from the device object, not from this provider's
                // SchoolId, so a device object filled for another school is saved under that
                // school.
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, Device.school_id);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, Device.user_id);
                // The device ID, the number and the carrier country are wrapped in cNull.GetNull.
                // The activation code and the school, user and modifying-user IDs are sent as the
                // object holds them.
                _db.AddInParameter(sqlCmd, "@device_id", DbType.Int32, cNull.GetNull(Device.device_id));
                // The device type is forced to Text here, so any type the device object carries is
                // ignored by the save.
                _db.AddInParameter(sqlCmd, "@device_type_id", DbType.Int32, (int)eDeviceType.Text);
                _db.AddInParameter(sqlCmd, "@number", DbType.String, cNull.GetNull(Device.number));
                _db.AddInParameter(sqlCmd, "@carrier_country_id", DbType.Int32, cNull.GetNull(Device.carrier_country_id));
                _db.AddInParameter(sqlCmd, "@activate_code", DbType.String, Device.activate_code);
                _db.AddInParameter(sqlCmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                // ExecuteScalar reads the first column of the first row, or null when no row comes
                // back. That value is then passed through cNull.CheckNull to make the string this
                // method returns.
                return cNull.CheckNull(_db.ExecuteScalar(sqlCmd));
            }
        }

        /// <summary>
        /// Notification devices the activate.
        /// </summary>
        /// <param name="Device">Device.</param>
        /// <returns></returns>
        public bool NotificationDeviceActivate(nBusObjInterfaces.nNotification.iNotificationDevice Device)
        {
            // Activates a device by sending its ID and activation code. The procedure's scalar
            // result becomes a bool.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_activate"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, Device.school_id);
                _db.AddInParameter(sqlCmd, "@device_id", DbType.Int32, Device.device_id);
                // The activation code is sent unchanged, so it has to be exactly the code the
                // procedure expects for that device.
                _db.AddInParameter(sqlCmd, "@activate_code", DbType.String, Device.activate_code);
                _db.AddInParameter(sqlCmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                // The scalar result goes through cNull.CheckNullBoolean, so the method returns a
                // bool whatever the procedure sends back.
                return cNull.CheckNullBoolean(_db.ExecuteScalar(sqlCmd));
            }
        }

        /// <summary>
        /// Notification devices the status.
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <param name="DeviceType">Type of the device.</param>
        /// <returns></returns>
        public int NotificationDeviceStatus(int UserID, int DeviceType)
        {
            // Looks up the status of one device type for a user in the current school and returns
            // it as an integer.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_status"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(sqlCmd, "@device_type_id", DbType.String, DeviceType);

                // The first column of the first row goes through cNull.CheckNullInteger to make
                // the int this method returns.
                return cNull.CheckNullInteger(_db.ExecuteScalar(sqlCmd));
            }


        }

        /// <summary>
        /// Notification devices the status save.
        /// </summary>
        /// <param name="Device">Device.</param>
        public void NotificationDeviceStatusSave(nBusObjInterfaces.nNotification.iNotificationDevice Device)
        {
            // Turns a user's device type on or off. Unlike the save method, it takes the device
            // type from the device object rather than fixing it to Text.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.pd_user_device_status_save"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, Device.school_id);
                _db.AddInParameter(sqlCmd, "@user_id", DbType.Int32, Device.user_id);
                _db.AddInParameter(sqlCmd, "@device_type_id", DbType.Int32, Device.device_type_id);
                // The device_enabled value is sent as @enable. Whether a change is written when
                // the status is already the same is up to the procedure.
                _db.AddInParameter(sqlCmd, "@enable", DbType.Boolean, Device.device_enabled);
                _db.AddInParameter(sqlCmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                _db.ExecuteNonQuery(sqlCmd);
            }


        }

        /// <summary>
        /// Gets the notification categories.
        /// </summary>
        /// <param name="appCategoryID">The app category ID.</param>
        /// <param name="appOnly">if set to <c>true</c> [app only].</param>
        /// <returns></returns>
        public IDataReader NotificationCategoriesGet(int appCategoryID, bool appOnly)
        {
            // Reads notification categories for one app category in the current school. The caller
            // closes the returned reader.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.notif_category_view"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@category_id", DbType.Int32, appCategoryID);
                // The appOnly value is sent as @include_app_only, and the procedure decides which
                // app-only categories to include.
                _db.AddInParameter(sqlCmd, "@include_app_only", DbType.Boolean, appOnly);

                return _db.ExecuteReader(sqlCmd);
            }
        }

        /// <summary>
        /// Gets the type of the notification.
        /// </summary>
        /// <returns></returns>
        public IDataReader NotificationTypesGet()
        {
            // Reads the notification types for the current school. The caller must close the
            // returned reader.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.notif_type_view"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(sqlCmd);
            }
        }

        /// <summary>
        /// Gets the notification actions.
        /// </summary>
        /// <param name="categoryID">The category ID.</param>
        /// <param name="typeID">The type ID.</param>
        /// <param name="status">The status.</param>
        /// <param name="contextLabelID">The context label ID.</param>
        /// <param name="contextValue">The context value.</param>
        /// <returns></returns>
        public IDataReader NotificationActionsGet(int categoryID, int typeID, int status, int contextLabelID, int contextValue)
        {
            // Reads notification actions filtered by category, type, status and an optional
            // context.
            using (DbCommand sqlCmd = _db.GetStoredProcCommand("dbo.notif_app_action_school_view"))
            {
                _db.AddInParameter(sqlCmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(sqlCmd, "@notif_category_id", DbType.Int32, categoryID);
                _db.AddInParameter(sqlCmd, "@notif_type_id", DbType.Int32, typeID);
                _db.AddInParameter(sqlCmd, "@status_ind", DbType.Int32, status);
                // The context label and context value are wrapped in cNull.GetNull, while
                // category, type and status are sent raw.
                _db.AddInParameter(sqlCmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                _db.AddInParameter(sqlCmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));

                // The caller owns this reader and must close it when the actions have been read.
                return _db.ExecuteReader(sqlCmd);
            }
        }

        #endregion
    }
}
