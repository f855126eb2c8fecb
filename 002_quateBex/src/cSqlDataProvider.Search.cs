/*
 * Maps calls from the data provider interfaces onto stored procedures for user files and upload
 * jobs, site search and its logging, featured search links, and text-message devices and
 * notification categories. Every method follows one path: it asks the shared _db object for a
 * stored-procedure command, adds typed input parameters, and runs the command once as a non-query,
 * a scalar or a reader. A using block disposes each command when the method returns. Most methods
 * scope their call with the instance's SchoolId, while the crawl, device and device-status methods
 * take a school id from the caller. Methods that return IDataReader hand an open reader to the
 * caller, who must close it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Xml;
using System.Web;

using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nBusObjInterfaces.nSearch;
using clEnum;


namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
        IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship,
        IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor,
        IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia,
        IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal,
        IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText,
        IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance,
        IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV,
        IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus,
        IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic,
        IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer,
        IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex,
        IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter,
        IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {  // Primary class of DA layer

        // Methods (procedures and functions) of the module
        // -------------------------------------------       

        // USER FUNCTIONS

        #region FILE

        //--------------------------------------------------------------------------------
        //user_file_upload_job_save
        public void UserFileUploadJobSave(int jobID, string fileXML, int jobStatus, int lastModifyID)
        {
            // Saves an upload job under this school with its file data, status and modifying user.
            // fileXML is sent as an xml-typed parameter, so SQL Server parses it on arrival, and a
            // string that is not well-formed XML makes the call throw instead of saving anything.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_upload_job_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
                this._db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
                this._db.AddInParameter(cmd, "@job_status", DbType.Int32, jobStatus);
                this._db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
                // Runs without reading any result set or row count, so the caller gets no sign of
                // whether jobID matched an existing row or created one. Only an exception signals
                // failure.
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_upload_job_delete
        public void UserFileUploadJobDelete(int jobID, int lastModifyID)
        {
            // Removes the job named by jobID within this instance's school and records
            // lastModifyID as the user making the change. Nothing is read back, so the outcome for
            // an unknown jobID is left to the procedure.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_upload_job_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
                this._db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_upload_job_history_detail_get
        public IDataReader UserFileUploadGetProcessedJob(int jobID, int fileID, int viewerID)
        {
            // Sends both the job id and the file id, so the procedure can narrow the history to
            // one file inside one job. viewerID identifies who is asking.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_upload_job_history_detail_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
                this._db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
                // ExecuteReader returns a reader that is still open after the using block disposes
                // the command. The caller owns that reader and must close or dispose it so the
                // connection it holds is released. The same holds for every reader-returning
                // method below.
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //vFile
        public IDataReader UserFileProfileChannelGet(bool viewAll, int userID, int viewerID)
        {
            // Passes the owner (userID), the viewer and the viewAll flag together. Any difference
            // in rows between viewers, or between viewAll true and false, is decided by the
            // procedure on the server, not filtered in this method.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.vFile"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@view_all", DbType.Boolean, viewAll);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //vFilePortal
        public IDataReader UserFilePortalChannelGet(string folderList, int numberOfItems, bool viewAll, int viewerID)
        {
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.vFilePortal"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // folderList goes to the server as one string, without being split, parsed or
                // checked here. Its format is whatever the procedure expects.
                this._db.AddInParameter(cmd, "@user_folders", DbType.String, folderList);
                // numberOfItems is passed through unchanged. Zero or negative values are not
                // caught here and reach the procedure as they are.
                this._db.AddInParameter(cmd, "@number_of_items", DbType.Int32, numberOfItems);
                this._db.AddInParameter(cmd, "@view_all", DbType.Boolean, viewAll);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_detail_get
        public IDataReader UserFileGetFilesForUser(int userID, int viewerID)
        {
            // Reads the file list for one user as seen by one viewer, scoped to this school. The
            // rows come back through an open reader that the caller must close.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_detail_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_detail_delete
        public void UserFileDeleteFileDetail(int fileID, int userId, int lastModifyID)
        {
            // Deletes one file record. Both the file id and the owning user id are sent, so the
            // procedure receives the owner alongside the file instead of the file id alone.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_detail_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                this._db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_upload_job_status_save
        public void UserFileUploadJobStatusSave(int jobID, string fileXML, int status, int lastModifyID)
        {
            // Sends exactly the same five parameters as UserFileUploadJobSave, but to a separate
            // procedure. A change to the parameter list of one method does not carry over to the
            // other, so keep each method in step with its own procedure.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_upload_job_status_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@upload_job_id", DbType.Int32, jobID);
                // Like the job save, the file data is typed as xml here, so malformed XML fails at
                // the server before the status is written.
                this._db.AddInParameter(cmd, "@user_file", DbType.Xml, fileXML);
                this._db.AddInParameter(cmd, "@job_status", DbType.Int32, status);
                this._db.AddInParameter(cmd, "@modify_user_id", DbType.Int32, lastModifyID);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //user_file_detail_edit_get
        public IDataReader UserFileGetFileDetail(int fileID, int userID, int viewerID)
        {
            // Reads one file's detail for an edit screen, keyed by file id, owner id and viewer id
            // within this school.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.user_file_detail_edit_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@user_file_id", DbType.Int32, fileID);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, userID);
                this._db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerID);
                return this._db.ExecuteReader(cmd);
            }
        }

        #endregion

        #region SEARCH

        //--------------------------------------------------------------------------------
        //search_advanced
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml)
        {
            // Base overload of three that all call the same search procedure. It sends only
            // school, search text, content type and user. Because it leaves off site_id,
            // application, server_level and this_year_only, the procedure must give those
            // parameters defaults, or SQL Server rejects this overload's call.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // The search criteria are sent as DbType.String, not Xml. Unlike the file-job
                // methods, this call does not make the server check them as XML on the way in.
                this._db.AddInParameter(cmd, "@search", DbType.String, SearchXml);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentType);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return this._db.ExecuteReader(cmd);
            }
        }

        // GET THESE SEARCH RESULTS BY SITE
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteID)
        {
            // Same as the base overload, plus a site id, so results can be narrowed to one site.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@search", DbType.String, SearchXml);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentType);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                // SiteID is nullable and is handed to AddInParameter as it is, without passing
                // through cNull.GetNull the way other optional values in this class do.
                this._db.AddInParameter(cmd, "@site_id", DbType.Int32, SiteID);
                return this._db.ExecuteReader(cmd);
            }
        }

        // GET THESE SEARCH RESULTS BY SITE
        // THIS OVERLOAD METHOD IS THE SAME AS ABOVE BUT WITH ADDITIONAL PARAMETERS FOR ENROLLMENT SEARCHING
        public IDataReader SearchResultsGet(int UserID, int ContentType, string SearchXml, int? SiteID, string application, int ServerLevel, bool ThisYearOnly)
        {
            // Widest overload: it adds application, server level and a this-year-only flag after
            // the site id. This makes eight parameters against the base overload's four, all going
            // to the same procedure.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@search", DbType.String, SearchXml);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentType);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                this._db.AddInParameter(cmd, "@site_id", DbType.Int32, SiteID);
                this._db.AddInParameter(cmd, "@application", DbType.String, application);
                this._db.AddInParameter(cmd, "@server_level", DbType.Int32, ServerLevel);
                this._db.AddInParameter(cmd, "@this_year_only", DbType.Boolean, ThisYearOnly);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_page_get
        public IDataReader SearchCrawlPagesGet(int hourToRun)
        {
            // Reads crawl pages by hour only. No school id is sent, so, unlike most methods here,
            // the rows are not limited to this instance's school by this call.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_page_get"))
            {
                this._db.AddInParameter(cmd, "@run_hour", DbType.Int32, hourToRun);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_page_save
        public void SearchCrawlPageHtmlSet(int SchoolID, int TaskID, string PageTitle, string PageData, int RoleID)
        {
            // Takes the school id as an argument instead of using this.SchoolId, so one instance
            // can store crawled pages for any school whose id it is given.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_page_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolID);
                this._db.AddInParameter(cmd, "@task_id", DbType.Int32, TaskID);
                // The page title reaches the server as @task_name, so the argument name and the
                // procedure's parameter name differ.
                this._db.AddInParameter(cmd, "@task_name", DbType.String, PageTitle);
                this._db.AddInParameter(cmd, "@page_data", DbType.String, PageData);
                this._db.AddInParameter(cmd, "@role_id", DbType.Int32, RoleID);
                this._db.ExecuteNonQuery(cmd);
            }
        }


        //--------------------------------------------------------------------------------
        //search_advanced_suggest
        public IDataReader SuggestWordsGet(string Query, int NumberResults)
        {
            // Fetches up to NumberResults suggestions for the partial Query within this school.
            // The text travels as @suggest and the count as @num_return.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_suggest"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@suggest", DbType.String, Query);
                this._db.AddInParameter(cmd, "@num_return", DbType.Int32, NumberResults);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_log_save
        public void SearchResultsLog(string SearchString, string SearchXML, int ContentID, int NumberResults, string IPAddress, int LastModifyUserID)
        {
            // Logs one search: the raw text, the criteria, the content type, how many results it
            // gave and the requesting IP address, all under this school.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_log_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@search_string", DbType.String, SearchString);
                this._db.AddInParameter(cmd, "@search_xml", DbType.String, SearchXML);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                this._db.AddInParameter(cmd, "@search_results", DbType.Int32, NumberResults);
                this._db.AddInParameter(cmd, "@ip_address", DbType.String, IPAddress);
                // The modifying user is sent only when the id is positive. For a search logged
                // with 0, the call carries six parameters instead of seven, and the procedure must
                // supply its own value for last_modify_user_id.
                if (LastModifyUserID > 0)
                {
                    this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, LastModifyUserID);
                }
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_details_get
        public IDataReader SearchHistoryGet(DateTime StartDate, DateTime EndDate, int ContentID, string searchString, int searchIndicator)
        {
            // Reads logged searches within a date range and content type for this school. The
            // optional search text and an indicator further select which entries come back.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_details_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // Both bounds are typed as Date, so any time-of-day part of StartDate or EndDate
                // is dropped and only the calendar day reaches the procedure.
                this._db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                this._db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                // searchString goes through cNull.GetNull before being added, while the integer
                // filters beside it are sent exactly as given.
                this._db.AddInParameter(cmd, "@search_string", DbType.String, cNull.GetNull(searchString));
                this._db.AddInParameter(cmd, "@search_indicator", DbType.Int32, searchIndicator);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_content_types_get()
        public IDataReader SearchContentTypesGet()
        {
            // Takes no parameters at all, not even the school id. As far as this call goes, the
            // list of content types is the same for every school.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_content_types_get"))
            {
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_grid_details_get
        public IDataReader SearchHistoryGraphGet(DateTime StartDate, DateTime EndDate, int ContentID)
        {
            // Reads the search log over the same date range and content type as SearchHistoryGet,
            // but from a separate procedure. Its Date-typed bounds likewise lose their time of
            // day.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_grid_details_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@start_date", DbType.Date, StartDate);
                this._db.AddInParameter(cmd, "@end_date", DbType.Date, EndDate);
                this._db.AddInParameter(cmd, "@content_id", DbType.Int32, ContentID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_link_search
        public IDataReader FeaturedLinkSearchGet(string SearchXml)
        {
            // Finds featured links matching the given search text within this school. The text is
            // sent as a plain string, as in SearchResultsGet.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_link_search"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@search", DbType.String, SearchXml);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_links_get
        public IDataReader FeaturedLinksGet(int userID, int priority, string keywords)
        {
            // Filters this school's featured links by priority and by keyword. The keyword string
            // goes through cNull.GetNull first, while priority is sent as a plain integer.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_links_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@priority", DbType.Int32, priority);
                this._db.AddInParameter(cmd, "@search_word", DbType.String, cNull.GetNull(keywords));
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_link_priority_update
        public void FeaturedLinksPrioritySave(string priorityXML, int lastModifyUserID)
        {
            // Sets the priorities of several featured links in one call by sending them together
            // as an xml-typed document. A malformed priorityXML fails at the server, and no
            // priorities are changed by this call.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_link_priority_update"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // This parameter name has no leading @, unlike the school and user parameters next
                // to it. The remaining featured-link methods mix both forms the same way.
                this._db.AddInParameter(cmd, "links_priority", DbType.Xml, priorityXML);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserID);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_link_delete
        public void FeaturedLinkDelete(int featuredLinkID, int lastModifyUserID)
        {
            // Deletes one featured link by its id within this instance's school. No result is read
            // back.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_link_delete"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "search_link_id", DbType.Int32, featuredLinkID);
                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_link_get
        public IDataReader FeaturedLinkGet(int userID, int featuredLinkID)
        {
            // Reads a single featured link by its id, scoped to this school.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_link_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@search_link_id", DbType.Int32, featuredLinkID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //search_advanced_featured_link_save
        public void FeaturedLinkSave(IFeaturedLink featuredLink, int lastModifyUserID)
        {
            // Writes a featured link's id, keywords, descriptions, URL and priority in one
            // procedure call, along with the modifying user.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.search_advanced_featured_link_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // The link id goes through cNull.GetNull, while the descriptive fields after it
                // are sent exactly as the IFeaturedLink object holds them.
                this._db.AddInParameter(cmd, "search_link_id", DbType.Int32, cNull.GetNull(featuredLink.FeaturedLinkID));
                // KeywordXML is xml-typed, so the link's keywords must form well-formed XML or the
                // whole save is rejected by the server.
                this._db.AddInParameter(cmd, "search_words", DbType.Xml, featuredLink.KeywordXML);
                this._db.AddInParameter(cmd, "short_description", DbType.String, featuredLink.ShortDescription);
                this._db.AddInParameter(cmd, "description", DbType.String, featuredLink.Description);
                this._db.AddInParameter(cmd, "link_url", DbType.String, featuredLink.Url);
                this._db.AddInParameter(cmd, "priority", DbType.Int32, featuredLink.Priority);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserID);
                this._db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Notification


        //--------------------------------------------------------------------------------
        //pd_user_device
        public IDataReader NotificationDeviceText(int SchoolID, int UserID)
        {
            // Reads a user's device for the given school, with the device type fixed at 1. Only
            // that one type is ever read here, unlike NotificationDeviceStatus, whose type comes
            // from the caller.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolID);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                this._db.AddInParameter(cmd, "@device_type_id", DbType.Int32, (int)eDeviceType.Text);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_country
        public IDataReader NotificationDeviceCountry(int SchoolID)
        {
            // Lists the countries offered for device registration, using a school id supplied by
            // the caller rather than this.SchoolId.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_country"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolID);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_carrier
        public IDataReader NotificationDeviceProvider(int SchoolID, string CountryCode)
        {
            // Lists carriers for one country. CountryCode is sent as a string, as the caller gives
            // it, with no check here.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_carrier"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolID);
                this._db.AddInParameter(cmd, "@country_code", DbType.String, CountryCode);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_save
        public string NotificationDeviceSave(iNotificationDevice Device)
        {
            // Registers or updates a user's device with device type fixed at 1. The optional
            // device id, number and carrier-country id each pass through cNull.GetNull, while the
            // activation code and ids are sent as given.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, Device.school_id);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, Device.user_id);
                this._db.AddInParameter(cmd, "@device_id", DbType.Int32, cNull.GetNull(Device.device_id));
                this._db.AddInParameter(cmd, "@device_type_id", DbType.Int32, (int)eDeviceType.Text);
                this._db.AddInParameter(cmd, "@number", DbType.String, cNull.GetNull(Device.number));
                this._db.AddInParameter(cmd, "@carrier_country_id", DbType.Int32, cNull.GetNull(Device.carrier_country_id));
                this._db.AddInParameter(cmd, "@activate_code", DbType.String, Device.activate_code);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                // ExecuteScalar reads only the first column of the first row the procedure
                // returns. cNull.CheckNull turns that value into the string handed back to the
                // caller, and any further columns or rows are ignored.
                return cNull.CheckNull(this._db.ExecuteScalar(cmd));
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_activate
        public bool NotificationDeviceActivate(iNotificationDevice Device)
        {
            // Activates one device by its id and the activation code the caller supplies. Unlike
            // NotificationDeviceSave, no user id or device type is sent.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_activate"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, Device.school_id);
                this._db.AddInParameter(cmd, "@device_id", DbType.Int32, Device.device_id);
                this._db.AddInParameter(cmd, "@activate_code", DbType.String, Device.activate_code);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                // The procedure's first returned value is converted by cNull.CheckNullBoolean into
                // the bool result the caller uses to tell whether activation took effect.
                return cNull.CheckNullBoolean(this._db.ExecuteScalar(cmd));
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_status
        public int NotificationDeviceStatus(int SchoolID, int UserID, int DeviceType)
        {
            // Reads a single status value for one user and the device type the caller names,
            // scoped to the caller's school id.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_status"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolID);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                this._db.AddInParameter(cmd, "@device_type_id", DbType.String, DeviceType);
                // The scalar result goes through cNull.CheckNullInteger, so the caller always
                // receives an int from this method.
                return cNull.CheckNullInteger(this._db.ExecuteScalar(cmd));
            }
        }

        //--------------------------------------------------------------------------------
        //pd_user_device_status_save
        public void NotificationDeviceStatusSave(iNotificationDevice Device)
        {
            // Turns notifications on or off for a user and device type, not for a single device
            // id. Every device matching that user and type in the given school is targeted by the
            // same call.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_user_device_status_save"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, Device.school_id);
                this._db.AddInParameter(cmd, "@user_id", DbType.Int32, Device.user_id);
                this._db.AddInParameter(cmd, "@device_type_id", DbType.Int32, Device.device_type_id);
                // device_enabled supplies the on/off value as a Boolean, and it is the only field
                // in this call that changes state.
                this._db.AddInParameter(cmd, "@enable", DbType.Boolean, Device.device_enabled);
                this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, Device.last_modify_user_id);

                this._db.ExecuteNonQuery(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //notif_category_view
        public IDataReader NotificationCategoriesGet(int appCategoryID, bool appOnly)
        {
            // Reads notification categories for this school under the given category id. appOnly
            // decides whether app-only categories are included.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.notif_category_view"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@category_id", DbType.Int32, appCategoryID);
                this._db.AddInParameter(cmd, "@include_app_only", DbType.Boolean, appOnly);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //notif_type_view
        public IDataReader NotificationTypesGet()
        {
            // Reads the notification types for this instance's school. No other filter is sent.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.notif_type_view"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //notif_app_action_school_view
        public IDataReader NotificationActionsGet(int categoryID, int typeID, int status, int contextLabelID, int contextValue)
        {
            // Reads notification actions for this school, filtered by category, type and status.
            // Those three filters are sent exactly as given.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.notif_app_action_school_view"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@notif_category_id", DbType.Int32, categoryID);
                this._db.AddInParameter(cmd, "@notif_type_id", DbType.Int32, typeID);
                this._db.AddInParameter(cmd, "@status_ind", DbType.Int32, status);
                // The two context values, unlike the three filters above, go through cNull.GetNull
                // before being added.
                this._db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelID));
                this._db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                return this._db.ExecuteReader(cmd);
            }
        }

        //--------------------------------------------------------------------------------
        //notif_category_get
        public IDataReader NotificationCategoryGet(int categoryID)
        {
            // Reads one notification category by its id within this instance's school. The caller
            // must close the returned reader.
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.notif_category_get"))
            {
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                this._db.AddInParameter(cmd, "@notif_category_id", DbType.Int32, categoryID);
                return this._db.ExecuteReader(cmd);
            }
        }
       

        #endregion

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
    }
}
