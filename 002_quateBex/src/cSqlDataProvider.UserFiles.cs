/*
 * Runs stored procedures through the shared _db object to read and save assignments, assignment
 * types, the assignment center, users' file folders and files, and bulk upload jobs. Every method
 * follows the same path: it gets a stored procedure command, binds @school_id from the SchoolId
 * property, binds the caller's arguments, and runs the command. It then returns a reader, a
 * DataSet, a scalar test, nothing, or an output id. Readers stay open after their command is
 * disposed, so the caller owns them. Methods share only _db and SchoolId and keep no other state
 * between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;

namespace quateBex {
    /// <summary>
    /// This class provides common data access methods capable of referencing stored procedures and retrieving the results.
    /// </summary>
    public partial class cSqlDataProvider
        : IDbDataProvider,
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
            IDbDataProviderForAssessnent,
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
            IDbDataProviderForTransferSchool {

        /// <summary>
        /// Retrieves the menu for the assignment center socket
        /// </summary>
        /// <param name="userId">viewing user id</param>
        /// <returns></returns>
        public IDataReader AssignmentViewMenuGet( int userId )
        {
            // Binds the same fixed preset type as AssignmentViewGet, so the menu and the single
            // view read presets of one kind; keep both values in step when changing either.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.app_calendar_preset_menu" ) ) {
                // SchoolId is read from the provider instance rather than passed in, so no caller
                // of this or any other method here can choose which school a call runs against.
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@preset_type_id", DbType.Int32, 2 ); //firm assignment preset type
                // The reader is returned from inside the using block. Disposing the command on
                // exit does not close the reader, so the caller must close or dispose it to
                // release the connection.
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// Retrieves a list of calendar & assignment filter sets for a user
        /// </summary>
        /// <param name="userId">user requesting the calendar presets</param>
        /// <param name="presetId">preset id</param>
        /// <returns>idatareader</returns>
        public IDataReader AssignmentViewGet( int userId, int presetId )
        {
            // Takes a presetId such as one listed by AssignmentViewMenuGet, with the same fixed
            // preset type bound below, and returns an open reader the caller must close.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.app_calendar_preset_view" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@preset_id", DbType.Int32, presetId );
                _db.AddInParameter( dbCommand, "@preset_type_id", DbType.Int32, 2 ); //firm assignment preset type
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// Gets the assignment content items.
        /// </summary>
        /// <param name="assignmentId">The assignment id.</param>
        /// <returns>dataset</returns>
        public DataSet AssignmentContentGet( int assignmentId )
        {
            // Returns a DataSet rather than a reader, so every result set is loaded into memory
            // and the connection is finished before the method returns; the caller has nothing to
            // close but may receive several tables.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_content_view" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                // The assignment id is bound as the content procedure's @context_value, not under
                // an assignment-specific parameter name.
                _db.AddInParameter( dbCommand, "@context_value", DbType.Int32, assignmentId );
                // The date filter type is a fixed value here, so callers of this method cannot ask
                // for any other.
                _db.AddInParameter( dbCommand, "@dateFilterType", DbType.Int32, 2 );

                return _db.ExecuteDataSet( dbCommand );
            }
        }

        /// <summary>
        /// Gets the assignmnet attachments.
        /// </summary>
        /// <param name="assignmentId">The assignment id.</param>
        /// <returns>dataset</returns>
        public DataSet AssignmentAttachmentsGet( int assignmentId )
        {
            // Like AssignmentContentGet it fills a DataSet, but it binds the id as @assignment_id
            // and passes no date filter.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_attachments_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_id", DbType.Int32, assignmentId );
                return _db.ExecuteDataSet( dbCommand );
            }
        }

        /// <summary>
        /// Retrieves the assignments for the next X number of days along with how many trailing or are due the same day
        /// </summary>
        /// <param name="userId">viewing user id</param>
        /// <returns>idatareader</returns>
        public IDataReader AssignmentMyDayGet( int userId )
        {
            // userId is bound as @faculty_user_id, so the caller must pass the teacher's id. No
            // day count is sent, so the look-ahead window comes from the procedure alone.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_myday" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@faculty_user_id", DbType.Int32, userId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// Gets the sections the assignment is linked to.
        /// </summary>
        /// <param name="assignmentId">The assignment id.</param>
        /// <returns>idatareader</returns>
        public IDataReader AssignmentSectionLinksGet( int assignmentId )
        {
            // Lists the sections linked to assignmentId; AssignmentSectionsRemove takes section
            // ids back as XML to unlink them.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_get_sections" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_id", DbType.Int32, assignmentId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// Applies the is_active = false indicator to the assignment
        /// </summary>
        /// <param name="assignmentID">The assignment Id.</param>
        /// <param name="modifiedById">id of the modifying user</param>
        public void AssignmentDelete( int assignmentID, int modifiedById )
        {
            // ExecuteNonQuery's row count is discarded, so the caller cannot tell from this method
            // whether any assignment row changed.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_delete" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_id", DbType.Int32, assignmentID );
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        /// <summary>
        /// Remove the section links for the assignment.
        /// </summary>
        /// <param name="assignmentID">The assignment ID.</param>
        /// <param name="sectionXML">an xml string containing the list of section ids</param>
        /// <param name="modifiedById">id of the modifying user</param>
        public void AssignmentSectionsRemove( int assignmentID, string sectionXML, int modifiedById )
        {
            // sectionXML is bound as an Xml parameter, so it must be well-formed XML text holding
            // the section ids to unlink from this one assignment.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_sections_remove" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_id", DbType.Int32, assignmentID );
                _db.AddInParameter( dbCommand, "@section_xml", DbType.Xml, sectionXML );
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, modifiedById );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        /// <summary>
        /// Saves the existing assignment to the section 
        /// </summary>
        /// <param name="indexXml">an xml representatio of the assignment id & section combination</param>
        /// <param name="modifyUserId">id of the modifying user</param>
        /// <returns>idatareader</returns>
        public IDataReader Assignment2AddExisting( string indexXml, int modifyUserId )
        {
            // One XML value carries the assignment and section combinations, so the procedure
            // receives the whole set in a single call. The resulting reader belongs to the caller.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_add_existing_assignment" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@index_xml", DbType.Xml, indexXml );
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, modifyUserId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Saves one user's status for one assignment index row; the status is an int handed
        // straight to the procedure, and nothing here checks its range.
        public void AssignmentStatusUpdate( int assignmentIndexId, int userId, int assignmentStatusId )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_student_status_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_index_id", DbType.Int32, assignmentIndexId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@assignment_status", DbType.Int32, assignmentStatusId );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Sends a batch of assignment index changes as one XML text. Unlike the other XML
        // arguments in this class, it is bound as DbType.String, so the procedure receives it as a
        // string parameter.
        public void AssignmentIndexUpdate( int userId, string xmlString )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_indexes_update" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_index_xml", DbType.String, xmlString );
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, userId );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Saves a single true or false gradebook default for userId; nothing is returned and the
        // non-query row count is dropped.
        public void AssignmentSettingsSave( int userId, bool gradebookInd )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_gradebook_default_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                _db.AddInParameter( dbCommand, "@gradebook_ind", DbType.Boolean, gradebookInd );
                _db.ExecuteNonQuery( dbCommand );
            }
        }


        /// <summary>
        /// Retrieves the active assignment types for the selected section
        /// </summary>
        /// <param name="sectionId">section id</param>
        /// <returns>idatareader</returns>
        public IDataReader AssignmentTypeGetBySection( int sectionId )
        {
            // The section id narrows the type list; AssignmentTypesGet is the school-wide lookup
            // that takes no section.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignments_types_by_section" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@section_id", DbType.Int32, sectionId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// Retrieves a list of active and inactive assignment types
        /// </summary>
        /// <returns>idatareader</returns>
        public IDataReader AssignmentTypesGet()
        {
            // Bound with nothing but the school id, so every caller in the same school receives
            // the same list.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_types" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// View assignment types in the settings console
        /// </summary>
        /// <returns>IDataReader</returns>
        public IDataReader AssignmentTypesView()
        {
            // Uses a different procedure from AssignmentTypesGet although both take only the
            // school id, so the choice between them rests on the rows each caller expects.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignmenttype_view" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        /// <summary>
        /// View assignment type by id
        /// </summary>
        /// <param name="assignmentTypeId"></param>
        /// <returns>IDataReader</returns>
        public IDataReader AssignmentTypeGet( int assignmentTypeId )
        {
            // Reads a single type by id, the counterpart of AssignmentTypeSave, which writes the
            // id, description, code and major flag back.
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignmenttype_item_view" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_type_id", DbType.Int32, assignmentTypeId );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Copies each field of the IAssignmentType onto its own parameter; a new field on the
        // interface needs both a parameter here and support in the procedure before it is stored.
        public void AssignmentTypeSave( IAssignmentType assignmentType )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignmenttype_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_type_id", DbType.Int32, assignmentType.AssignmentTypeId );
                _db.AddInParameter( dbCommand, "@short_description", DbType.String, assignmentType.ShortDescription );
                _db.AddInParameter( dbCommand, "@code", DbType.String, assignmentType.Code );
                _db.AddInParameter( dbCommand, "@major", DbType.Boolean, assignmentType.Major );
                // last_modify_user_id is read with .Value, so it must be set before calling; if it
                // is null, an InvalidOperationException is thrown and the command never executes.
                _db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, assignmentType.last_modify_user_id.Value );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Takes no modifying user id, unlike AssignmentDelete, so the procedure receives only the
        // school and the type id.
        public void AssignmentTypeDelete( int assignmentTypeId )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignmenttype_delete" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@assignment_type_id", DbType.Int32, assignmentTypeId );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // loggedInUserId is the viewer and userId is the user whose assignments are listed. They
        // bind to @viewer_id and @user_id in a different order from the signature, so keep each
        // name paired with its parameter when editing.
        public IDataReader AssignmentCenterGet( int loggedInUserId, int userId, int personaId, DateTime startDate, DateTime endDate, int dateFilter )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.cm_assignment_center_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userId );
                // Both dates are sent as DateTime values exactly as given, and dateFilter goes
                // through unchecked beside them.
                _db.AddInParameter( dbCommand, "@begin_date", DbType.DateTime, startDate );
                _db.AddInParameter( dbCommand, "@end_date", DbType.DateTime, endDate );
                _db.AddInParameter( dbCommand, "@date_filter", DbType.Int32, dateFilter );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, loggedInUserId );
                _db.AddInParameter( dbCommand, "@persona_id", DbType.Int32, personaId );
                // Both XML filters are always bound with no value, so this method never narrows
                // the center by a filter or section list and offers callers no argument to do so.
                _db.AddInParameter( dbCommand, "@filter_xml", DbType.Xml, null );
                _db.AddInParameter( dbCommand, "@section_xml", DbType.Xml, null );

                return _db.ExecuteReader( dbCommand );
            }
        }

        #region UserFilesSection
        // Answers whether the folder name may be used: true when the procedure hands back nothing
        // for it, false when it returns a value.
        public bool UserFileFolderNameValidate( string folderName, int folderID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_folder_validation" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                // folderID goes through cNull.GetNull here, whereas UserFileGetFilesForFolder
                // binds its folder id directly.
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, cNull.GetNull( folderID ) );
                _db.AddInParameter( dbCommand, "@folder_name", DbType.String, folderName );

                // ExecuteScalar reads only the first column of the first row, and that value
                // passes through cNull.CheckNull before the test below.
                var name = cNull.CheckNull( _db.ExecuteScalar( dbCommand ) );
                // Any result with characters in it, such as an existing folder name, makes the
                // method return false; a null or empty result returns true.
                if ( string.IsNullOrEmpty( name ) ) {
                    return true;
                }
                return false;
            }
        }

        // Checks a batch of file names, sent as one XML value, against a folder; the rows reported
        // come from the procedure and the caller must close the reader.
        public IDataReader UserFileFileNameValidate( int folderID, string fileXML )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_validation" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, cNull.GetNull( folderID ) );
                _db.AddInParameter( dbCommand, "@user_file_xml", DbType.Xml, fileXML );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Saves a folder and, through fileXml, its file list in one call. description is bound as
        // @folder_name, so the folder's name comes from that argument.
        public void UserFileSaveFolder( int lastModifyUser, int folderID, int sortOrder, string description, bool active, string fileXml )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_folder_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, cNull.GetNull( folderID ) );
                _db.AddInParameter( dbCommand, "@folder_name", DbType.String, description );
                // sortOrder and folderID both go through cNull.GetNull, while active, the name and
                // the XML are bound as given.
                _db.AddInParameter( dbCommand, "@sort_order", DbType.Int32, cNull.GetNull( sortOrder ) );
                _db.AddInParameter( dbCommand, "@is_active", DbType.Boolean, active );
                _db.AddInParameter( dbCommand, "@file_xml", DbType.Xml, fileXml );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyUser );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Like the other user-file reads, it binds the viewer as well as the school, so results
        // are asked for per viewer.
        public IDataReader UserFileGetAllFolders( int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_folder_get_all" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Takes no file id, so it lists access groups for the viewer across the school;
        // UserFileGetAvailableAccessGroups is the lookup for one file.
        public IDataReader UserFileGetAllAccessGroups( int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_access_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Here folderID is bound as given, not through cNull.GetNull, and the viewer id travels
        // with it.
        public IDataReader UserFileGetFilesForFolder( int folderID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_folder_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, folderID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Deletes one file by id and passes the acting user as @modify_user_id; the non-query row
        // count is discarded.
        public void UserFileDeleteFile( int fileID, int lastModifyID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_delete" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, fileID );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyID );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Removes a folder by id; anything done to files still inside it happens in the procedure,
        // not in this method.
        public void UserFileDeleteFolder( int folderID, int lastModifyID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_folder_delete" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, folderID );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyID );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Lists the possible access roles for one file and viewer. Chosen groups are sent back as
        // accessXml through UserFileSaveFile.
        public IDataReader UserFileGetAvailableAccessGroups( int fileID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_possible_access_role_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, fileID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Reads one file for the viewer; UserFileGetJobsForFile returns that file's upload job
        // history.
        public IDataReader UserFileGetFile( int fileID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, fileID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // fileID, sortOrder and description go through cNull.GetNull, while folderID, fileName and
        // accessXml are bound as given.
        public void UserFileSaveFile( int lastModifyUser, int fileID, int sortOrder, string fileName, string description, string accessXml, int folderID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, folderID );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, cNull.GetNull( fileID ) );
                _db.AddInParameter( dbCommand, "@file_name", DbType.String, fileName );
                _db.AddInParameter( dbCommand, "@sort_order", DbType.Int32, cNull.GetNull( sortOrder ) );
                _db.AddInParameter( dbCommand, "@description", DbType.String, cNull.GetNull( description ) );
                // The file's access groups travel as one XML value, so the whole set is sent with
                // every save of the file.
                _db.AddInParameter( dbCommand, "@access_group", DbType.Xml, accessXml );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyUser );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Applies many sort orders from one XML value, so a reorder is a single round trip instead
        // of one save per file.
        public void UserFileUpdateSortOrders( int lastModifyUser, string sortXML )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_sort_order_save" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyUser );
                _db.AddInParameter( dbCommand, "@sortorder_xml", DbType.Xml, sortXML );
                _db.ExecuteNonQuery( dbCommand );
            }
        }

        // Lists upload jobs recorded for one file; a job id from here can be passed to
        // UserFileUploadJobDetailGet, UserFileUploadJobGet or
        // UserFileUploadJobUsersWithoutFileGet.
        public IDataReader UserFileGetJobsForFile( int fileID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_job_history_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, fileID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Feeds a drop-down list of folders for userID; UserFileGetFileDDLB then lists the files
        // of one chosen folder.
        public IDataReader UserFileGetFolderDDLB( int userID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.ddlb_user_folder" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Needs both a folder id and the user id, binding the folder as given.
        public IDataReader UserFileGetFileDDLB( int folderID, int userID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.ddlb_user_file" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_folder_id", DbType.Int32, folderID );
                _db.AddInParameter( dbCommand, "@user_id", DbType.Int32, userID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Takes the same kind of fileXML and match setting as UserFileUploadJobAdd. Here matchOn
        // is a byte, so only 0 to 255 fit, and the DataSet may hold several result tables.
        public DataSet UserFileUploadValidateUsers( string fileXML, byte matchOn )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_validate_users" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@user_file", DbType.Xml, fileXML );
                _db.AddInParameter( dbCommand, "@match_on", DbType.Byte, matchOn );

                return _db.ExecuteDataSet( dbCommand );
            }
        }

        // Creates an upload job and returns its new id through an output parameter instead of a
        // reader; matchOn is bound as Int32 here.
        public int UserFileUploadJobAdd( int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_job_add" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@modify_user_id", DbType.Int32, lastModifyUser );
                _db.AddInParameter( dbCommand, "@user_file_id", DbType.Int32, fileID );
                _db.AddInParameter( dbCommand, "@data_filename", DbType.String, dataFileName );
                _db.AddInParameter( dbCommand, "@match_on", DbType.Int32, matchOn );
                _db.AddInParameter( dbCommand, "@user_file", DbType.Xml, fileXML );
                // The output parameter's size is 4, the byte width of an Int32, and its value is
                // read only after ExecuteNonQuery has returned.
                _db.AddOutParameter( dbCommand, "@return_id", DbType.Int32, 4 );
                _db.ExecuteNonQuery( dbCommand );

                // If the procedure leaves @return_id unset, its value is DBNull and
                // Convert.ToInt32 throws InvalidCastException rather than returning 0.
                return Convert.ToInt32( _db.GetParameterValue( dbCommand, "@return_id" ) );
            }
        }

        // Reads the detail rows of one job for the viewer; the reader belongs to the caller.
        public IDataReader UserFileUploadJobDetailGet( int jobID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_job_detail_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@upload_job_id", DbType.Int32, jobID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Unlike the detail call, it also sends fileXML, so the procedure receives both the job id
        // and the XML the caller supplies.
        public IDataReader UserFileUploadJobGet( int jobID, string fileXML, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_job_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@upload_job_id", DbType.Int32, jobID );
                _db.AddInParameter( dbCommand, "@user_file", DbType.Xml, fileXML );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }

        // Lists, for one job and viewer, the users the procedure reports as having no file; the
        // caller must close the reader.
        public IDataReader UserFileUploadJobUsersWithoutFileGet( int jobID, int viewerID )
        {
            using ( DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.user_file_upload_job_user_without_file_get" ) ) {
                _db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
                _db.AddInParameter( dbCommand, "@upload_job_id", DbType.Int32, jobID );
                _db.AddInParameter( dbCommand, "@viewer_id", DbType.Int32, viewerID );
                return _db.ExecuteReader( dbCommand );
            }
        }
        #endregion

    // Reads a student's gradebook performance by assignment type for a lead section through
    // si_gradebook_performance_assignment_type. Besides whose results are wanted (studentUserId),
    // the procedure also receives who is viewing (viewerId) and under which persona
    // (viewerPersonaId).
    public IDataReader AssignmentTypePerfomanceGet(int leadSectionId, int studentUserId, int viewerId, int viewerPersonaId)
    {
        using (var cmd = _db.GetStoredProcCommand("dbo.si_gradebook_performance_assignment_type"))
        {
            _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
            _db.AddInParameter(cmd, "@lead_section_id", DbType.Int32, leadSectionId);
            _db.AddInParameter(cmd, "@student_user_id", DbType.Int32, studentUserId);
            _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
            _db.AddInParameter(cmd, "@viewer_persona_id", DbType.Int32, viewerPersonaId);
            return _db.ExecuteReader(cmd);
        }
    }
    }
}
